using UnityEngine;

public class DataUtil {

    public static int GetIntData(DB_Row dr, string filedName)
    {
        string str = dr.GetFieldByName(filedName);
        // int.Parse throws FormatException on empty or non-numeric cells.
        return int.Parse(str);
    }

    public static string GetStringData(DB_Row dr, string filedName)
    {
        return dr.GetFieldByName(filedName);
    }
}
