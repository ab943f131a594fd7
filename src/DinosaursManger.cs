/*
 * Lazily created single store of Dinosaurs keyed by ID name, filled from a DB table in which each
 * row becomes one Dinosaurs through its Collection method.
 */
using System.Collections.Generic;
using UnityEngine;


public class DinosaursManger
{
    private static DinosaursManger instances;
    public Dictionary<string, Dinosaurs> dinosaursDic = new Dictionary<string, Dinosaurs>();

    public void Clear()
    {
        dinosaursDic = new Dictionary<string, Dinosaurs>();
    }

    public void Fill(string fileName)
    {
        DB dinosaursDB = new DB();
        dinosaursDB.Fill(fileName);

        foreach (DB_Row item in dinosaursDB.DBData)
        {
            Dinosaurs mDinosaurs = new Dinosaurs();
            mDinosaurs.Collection(item);

            // Dictionary.Add throws on a repeated ID name, so calling Fill twice without Clear
            // fails at the first repeat.
            dinosaursDic.Add(mDinosaurs.GetIDName(),mDinosaurs);
        }
        
        
    }
    public Dinosaurs GetByIDName(string IdName)
    {
        // An unknown name throws KeyNotFoundException rather than returning null.
        return dinosaursDic[IdName];
    }

    public static DinosaursManger Instances
    {
        get
        {
            if (instances == null)
            {
                instances = new DinosaursManger();
            }
            return instances;
        }
    }
}
