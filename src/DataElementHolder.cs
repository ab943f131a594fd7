/*
 * Holds model rows for six languages in a ScriptableObject shared through a static instance.
 * AllModelData is one row of text fields for a model, and DataElementHolder keeps one list of rows
 * per language. readAsset or ReadAssetExcel replaces the shared instance, and callers then read
 * the lists through Instances.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AllModelData
{
    public string m_trackableName;
    public string m_modelID;
    public string m_modelName;
    public string m_modelDesc;
    public string m_modelIdleSound;
    public string m_modelRunSound;
    public string m_modelPronunciation;
    public string m_modelPronunciation_en;
    public string m_modelType;
    public string m_NaruralHabit;
    public string m_Environment;
    public AllModelData()
    {
    }
    /// <summary>
    /// 赋值
    /// </summary>
    /// <param name="_animal"></param>
    public void SetValue(AllModelData _animal)
    {
        // Copies all eleven fields one by one; a null argument throws.
        m_trackableName = _animal.m_trackableName;
        m_modelID = _animal.m_modelID;
        m_modelName = _animal.m_modelName;
        m_modelDesc = _animal.m_modelDesc;
        m_modelIdleSound = _animal.m_modelIdleSound;
        m_modelRunSound = _animal.m_modelRunSound;
        m_modelPronunciation = _animal.m_modelPronunciation;
        m_modelPronunciation_en = _animal.m_modelPronunciation_en;
        m_modelType = _animal.m_modelType;
        m_NaruralHabit = _animal.m_NaruralHabit;
        m_Environment = _animal.m_Environment;
    }
}

public class DataElementHolder : ScriptableObject
{
    public List<AllModelData> allModelData_ch;
    public List<AllModelData> allModelData_en;
    public List<AllModelData> allModelData_Italian;
    public List<AllModelData> allModelData_Spanish;
    public List<AllModelData> allModelData_Germany;
    public List<AllModelData> allModelData_France;

    /// <summary>
    /// This is static, so readAsset and ReadAssetExcel, though instance methods, replace the one
    /// holder that every caller sees.
    /// </summary>
    private static DataElementHolder instances;

    public static DataElementHolder Instances
    {
        get
        {
            // Until readAsset or ReadAssetExcel has run, this returns a fresh holder with no
            // loaded data.
            if (instances == null)
            {
                instances = new DataElementHolder();
            }
            return instances;
        }
    }
    public void readAsset(string name)
    {
        // The name is looked up under a GameData folder in Resources.
        Object asset = Resources.Load<Object>("GameData/" + name);
        // A failed load leaves instances null, so the next Instances read creates an empty holder.
        // An asset of another type throws InvalidCastException.
        instances = (DataElementHolder)asset;
    }
    public void ReadAssetExcel(Object asset)
    {
        instances = (DataElementHolder)asset;
        foreach (AllModelData item in instances.allModelData_ch)
        {
        }
    }
}
