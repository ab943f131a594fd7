/// <summary>
/// A record that fills itself from one table row and is keyed by its ID name.
/// </summary>
public interface IData
{
    void Collection(DB_Row dr);
    string GetIDName();
}
