/*
 * Writes tab-separated tables into Resources/txt beside the test binary and checks how
 * DinosaursManger and DB load them. Fields are taken by header name and rows are looked up by ID,
 * while an unknown field name or a repeated ID throws.
 */
using System;
using System.IO;
using Xunit;

public class DataTableTests
{
    static string Table(string name, params string[] rows)
    {
        string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "txt");
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, name + ".txt"), "ID\tmodelID\tModelName\tDESC\tVID\r\n" + string.Join("\r\n", rows) + "\r\n");
        return name;
    }

    [Fact]
    public void RowsFillByHeaderAndAreFoundByID()
    {
        DinosaursManger.Instances.Clear();
        DinosaursManger.Instances.Fill(Table("DataTableTests_rows", "Lion \tm4\tLion\tKing of the savanna\tv4", "Crocodile\tm5\tCrocodile\tLives in rivers\tv5"));
        Dinosaurs lion = DinosaursManger.Instances.GetByIDName("Lion");
        // The ID keeps its trailing space in IDName, yet a lookup of "Lion" still finds the row.
        Assert.Equal(new[] { "Lion ", "Lion", "King of the savanna", "v4", "m4" }, new[] { lion.IDName, lion.Name, lion.Facts, lion.VID, lion.TargetID });
        Assert.Equal("Lives in rivers", DinosaursManger.Instances.GetByIDName("Crocodile").Facts);
    }

    [Fact]
    public void UnknownHeaderAndDuplicateIDThrow()
    {
        DB db = new DB();
        db.Fill(Table("DataTableTests_err", "Lion\tm4\tLion\tRoars\tv4"));
        // Rows number from 1, so index 0 has Num 1.
        Assert.Equal(1, db.GetDbRowByIndex(0).Num);
        TextWriter old = Console.Out;
        StringWriter log = new StringWriter();
        // Console output is captured so the [error] line logged before the throw can be checked,
        // and it is restored in finally.
        Console.SetOut(log);
        try
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => db.GetDbRowByIndex(0).GetFieldByName("Colour"));
        }
        finally
        {
            Console.SetOut(old);
        }
        Assert.Contains("[error]", log.ToString());
        DinosaursManger.Instances.Clear();
        Assert.Throws<ArgumentException>(() => DinosaursManger.Instances.Fill(Table("DataTableTests_dup", "Lion\tm4\tLion\tRoars\tv4", "Lion\tm9\tLion\tAgain\tv9")));
    }
}
