/*
 * Looks up model data and UI text in the language named by the LanguageFlag preference. The
 * component registers itself as the static instance in Awake, so Instances stays null until such a
 * component has woken. GetDataByTrackableName scans the per-language model list in
 * DataElementHolder. GetDataByTextID scans the single text list in TextlanguageDataElementHolder
 * and takes the column for the language.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReadAssetData : MonoBehaviour
{
    private static ReadAssetData instances;
    /// <summary>
    /// Returns whatever Awake last stored; no instance is created here.
    /// </summary>
    public static ReadAssetData Instances
    {
        get
        {
            return instances;
        }
    }
    private void Awake()
    {
        // Each Awake overwrites the reference, so if there are two of these components, the last
        // one to wake wins.
        instances = this;
    }
    private void Update()
    {
    }
    /// <summary>
    /// 根据模型名获取对应数据信息
    /// </summary>
    /// <param name="trackableName"></param>
    /// <returns></returns>
    public AllModelData GetDataByTrackableName(string trackableName)
    {

        // The flag must equal a Country name exactly, such as "English". Any other flag, including
        // an unset key, falls through to the error branch.
        if (PlayerPrefs.GetString ("LanguageFlag")== DataTypeManager.Country.Chinese.ToString())
        {
            foreach (var item in DataElementHolder.Instances.allModelData_ch)
            {
                if (trackableName == item.m_trackableName)
                {
                    // A linear scan; if trackable names repeat, the first row in the list wins.
                    return item;
                }
            }
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.English.ToString())
        {
            foreach (var item in DataElementHolder.Instances.allModelData_en)
            {
                if (trackableName == item.m_trackableName)
                {
                    return item;
                }
            }
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.Italian.ToString())
        {
            foreach (var item in DataElementHolder.Instances.allModelData_Italian)
            {
                if (trackableName == item.m_trackableName)
                {
                    return item;
                }
            }
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.Spanish.ToString())
        {
            foreach (var item in DataElementHolder.Instances.allModelData_Spanish)
            {
                if (trackableName == item.m_trackableName)
                {
                    return item;
                }
            }
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.Germany.ToString())
        {
            foreach (var item in DataElementHolder.Instances.allModelData_Germany)
            {
                if (trackableName == item.m_trackableName)
                {
                    return item;
                }
            }
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.France.ToString())
        {
            foreach (var item in DataElementHolder.Instances.allModelData_France)
            {
                if (trackableName == item.m_trackableName)
                {
                    return item;
                }
            }
        }
        else
        {
            Debug.LogError("找不到语言");
        }
        // Reached when the language is unknown or no row matches, and callers get null in both
        // cases.
        return null;

    }
    /// <summary>
    /// 根据标签获取对应数据信息
    /// </summary>
    /// <param name="textName"></param>
    /// <returns></returns>
    public  string GetDataByTextID(string textName)
    {

        // Chooses the language the same way as above, but every language reads the one
        // textlanguageData list, and only the returned column differs.
        if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.Chinese.ToString())
        {
            foreach (var item in TextlanguageDataElementHolder.Instances.textlanguageData)
            {
                if (textName == item.ID)
                {
                    return item.language_CH;
                }
            }
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.English.ToString())
        {
            foreach (var item in TextlanguageDataElementHolder.Instances.textlanguageData)
            {
                if (textName == item.ID)
                {
                    return item.language_EN;
                }
            }
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.Italian.ToString())
        {
            foreach (var item in TextlanguageDataElementHolder.Instances.textlanguageData)
            {
                if (textName == item.ID)
                {
                    return item.language_IT;
                }
            }
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.Spanish.ToString())
        {
            foreach (var item in TextlanguageDataElementHolder.Instances.textlanguageData)
            {
                if (textName == item.ID)
                {
                    return item.language_SP;
                }
            }
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.Germany.ToString())
        {
            foreach (var item in TextlanguageDataElementHolder.Instances.textlanguageData)
            {
                if (textName == item.ID)
                {
                    return item.language_DE;
                }
            }
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.France.ToString())
        {
            foreach (var item in TextlanguageDataElementHolder.Instances.textlanguageData)
            {
                if (textName == item.ID)
                {
                    return item.language_FR;
                }
                }
        }
        else
        {
                // Unlike GetDataByTrackableName, an unknown flag is rewritten to English and
                // stored. Example: with no flag stored, the first call stores English and returns
                // the English text. Later GetDataByTrackableName calls then read allModelData_en
                // instead of logging an error, until the flag changes.
                PlayerPrefs.SetString("LanguageFlag", DataTypeManager.Country.English.ToString());
            foreach (var item in TextlanguageDataElementHolder.Instances.textlanguageData)
            {
                if (textName == item.ID)
                {
                    return item.language_EN;
                }
            }
        }
        // Null when no row has this ID in the chosen language branch.
        return null;

    }
}
