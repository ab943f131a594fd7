using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// One interface text row: an ID plus one string per language, chosen by GetDataByTextID.
/// </summary>
[System.Serializable]
public class TextlanguageData
{
    public string ID;
    /// <summary>
    /// 中文
    /// </summary>
    public string language_CH;
    /// <summary>
    /// 英文
    /// </summary>
    public string language_EN;
    /// <summary>
    /// 意大利语
    /// </summary>
    public string language_IT;
    /// <summary>
    /// 西班牙语
    /// </summary>
    public string language_SP;
    /// <summary>
    /// 德语
    /// </summary>
    public string language_DE;
    /// <summary>
    /// 法语
    /// </summary>
    public string language_FR;

    public TextlanguageData()
    {
    }
    /// <summary>
    /// 赋值
    /// </summary>
    /// <param name="_textlanguage"></param>
    public void SetValue(TextlanguageData _textlanguage)
    {
        // Copies every column. A null argument throws.
        ID = _textlanguage.ID;
        language_CH = _textlanguage.language_CH;
        language_EN = _textlanguage.language_EN;
        language_IT = _textlanguage.language_IT;
        language_SP = _textlanguage.language_SP;
        language_DE = _textlanguage.language_DE;
        language_FR = _textlanguage.language_FR;
    }
}

/// <summary>
/// A single list serves all languages. The language only picks which column is read.
/// </summary>
public class TextlanguageDataElementHolder : ScriptableObject
{
    public List<TextlanguageData> textlanguageData;
    private static TextlanguageDataElementHolder instances;

    public static TextlanguageDataElementHolder Instances
    {
        get
        {
            if (instances == null)
            {
                // Until readAsset or ReadAssetExcel has run, this returns a fresh holder with no
                // text rows.
                instances = new TextlanguageDataElementHolder();
            }
            return instances;
        }
    }
    public void readAsset(string name)
    {
        Debug.Log("读取标签信息");
        // Loads "GameData/<name>". A missing asset leaves the instance null, and the next
        // Instances call builds an empty holder.
        Object asset = Resources.Load<Object>("GameData/" + name);
        instances = (TextlanguageDataElementHolder)asset;
    }
    public void ReadAssetExcel(Object asset)
    {
        // Throws on the cast if the asset is of another type.
        instances = (TextlanguageDataElementHolder)asset;
    }
}
