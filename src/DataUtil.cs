/*
 * Reads a named field of a DB_Row as text or parses it to int; int.Parse throws on empty or
 * non-numeric text.
 */
using UnityEngine;

public class DataUtil {

    public static int GetIntData(DB_Row dr, string fieldName)
    {
        string str = dr.GetFieldByName(fieldName);
        return int.Parse(str);
    }

    public static string GetStringData(DB_Row dr, string fieldName)
    {
        return dr.GetFieldByName(fieldName);
    }
}
