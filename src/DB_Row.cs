/*
 * Holds one data line of a DB table as strings in column order, with a link back to its table so
 * fields can be read by header name.
 */
using System.Collections.Generic;
using UnityEngine;

public class DB_Row
{
    public int Num;
    public DB OwnerDB;
    public List<string> RowData;

    public DB_Row(DB ownerDb, int num)
    {
        Num = num;
        OwnerDB = ownerDb;
        RowData = new List<string>();
    }

    public string GetFieldByIndex(int index)
    {
        return RowData[index];
    }

    public string GetFieldByName(string name)
    {
        // A header that is not found yields -1, and the index read then throws.
        int index = OwnerDB.GetIndexByName(name);
        return GetFieldByIndex(index);
    }
}
