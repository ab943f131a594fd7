/*
 * Loads a tab-separated text table from Resources/txt. The first line is kept as column headers
 * and each later line becomes a DB_Row. Rows look up fields by header name through GetIndexByName,
 * so header order must match the column order of the data lines.
 */
using System.Collections.Generic;
using UnityEngine;

public class DB
{
    public List<string> Headers = new List<string>();
    public List<DB_Row> DBData = new List<DB_Row>();

    public void Fill(string fileName)
    {
        Debug.Log("Language/" + fileName);
        string str = Resources.Load<TextAsset>("txt/" + fileName).text;
        // Lines split on \r\n only, so a file with bare \n endings loads as one header line; Trim
        // keeps trailing blank lines from becoming empty rows.
        string[] strArr = str.Trim().Split(new string[] { "\r\n" }, System.StringSplitOptions.None);
        Debug.Log(strArr[0]);
        string headerStr = strArr[0];
        string[] headerArr = headerStr.Split('\t');

        foreach (string h in headerArr)
        {
            Headers.Add(h);
        }

        for (int i = 1; i < strArr.Length; i++)
        {
            // Num is the line index in the file, so the first data row has Num 1 but sits at
            // DBData index 0.
            DB_Row dr = new DB_Row(this, i);

            string rowStr = strArr[i];
            string[] rowDataArr = rowStr.Split('\t');
            foreach (string s in rowDataArr)
            {
                dr.RowData.Add(s);
            }

            DBData.Add(dr);
        }
    }

    public DB_Row GetDbRowByIndex(int id)
    {
        // id is the 0-based DBData position, not DB_Row.Num; an index out of range throws.
        return DBData[id];
    }

    public int GetIndexByName(string name)
    {
        for (int i = 0; i < Headers.Count; i++)
        // 找到 当前Header 所对应的 index
        {
            if (Headers[i].Equals(name))
            {
                return i;
            }
        }
        Debug.LogError("没有当前行");
        // A caller that passes this -1 on to RowData gets an ArgumentOutOfRangeException.
        return -1;
    }
}
