/*
 * Lets the player pick one of six languages with toggles and stores the choice under the
 * LanguageFlag key in PlayerPrefs. Start first registers a handler on each toggle, then turns on
 * the toggle that matches the saved flag, falling back to English when nothing is saved. Each
 * handler writes its language only when its toggle turns on. Closing the panel writes English if
 * the flag is still empty, then deactivates the panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectLanguagePanel : MonoBehaviour
{
    public GameObject m_CloseBtn;
    //英语
    public Toggle m_English_Toggle;
    //中文
    public Toggle m_China_Toggle;
    //法语
    public Toggle m_French_Toggle;
    //德语
    public Toggle m_German_Toggle;
    //意大利语
    public Toggle Italian_Toggle;
    //西班牙语
    public Toggle m_Spanish_Toggle;
    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(m_CloseBtn).onClick = CloseBtnClick;
        m_English_Toggle.onValueChanged.AddListener(English_Toggle_Select);
        m_China_Toggle.onValueChanged.AddListener(China_Toggle_Select);
        m_French_Toggle.onValueChanged.AddListener(French_Toggle_Select);
        m_German_Toggle.onValueChanged.AddListener(German_Toggle_Select);
        Italian_Toggle.onValueChanged.AddListener(Italian_Toggle_Select);
        m_Spanish_Toggle.onValueChanged.AddListener(Spanish_Toggle_Select);
        // The stored string is the Country member's name, such as Germany or France, so it matches
        // what the handlers write. Listeners are already attached here, so if the toggle was off,
        // setting isOn fires its handler and the same value is stored again.
        if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.Chinese.ToString())
        {
            m_China_Toggle.isOn = true;
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.English.ToString())
        {
            m_English_Toggle.isOn = true;
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.Italian.ToString())
        {
            Italian_Toggle.isOn = true;
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.Spanish.ToString())
        {
            m_Spanish_Toggle.isOn = true;
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.Germany.ToString())
        {
            m_German_Toggle.isOn = true;
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.France.ToString())
        {
            m_French_Toggle.isOn = true;
        }
        else if (string.IsNullOrEmpty(PlayerPrefs.GetString("LanguageFlag")))
        {
            m_English_Toggle.isOn = true;
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
    private void English_Toggle_Select(bool check)
    {
        // A toggle turning off reports false and writes nothing, so the flag always holds the last
        // language switched on.
        if (check == true)
        {
            PlayerPrefs.SetString("LanguageFlag", DataTypeManager.Country.English.ToString());
        }
    }
    private void China_Toggle_Select(bool check)
    {
        if (check == true)
        {
            PlayerPrefs.SetString("LanguageFlag", DataTypeManager.Country.Chinese.ToString());
        }
    }
    private void French_Toggle_Select(bool check)
    {
        if (check == true)
        {
            PlayerPrefs.SetString("LanguageFlag", DataTypeManager.Country.France.ToString());
        }
    }
    private void German_Toggle_Select(bool check)
    {
        if (check == true)
        {
            PlayerPrefs.SetString("LanguageFlag", DataTypeManager.Country.Germany.ToString());
        }
    }
    private void Italian_Toggle_Select(bool check)
    {
        if (check == true)
        {
            PlayerPrefs.SetString("LanguageFlag", DataTypeManager.Country.Italian.ToString());
        }
    }
    private void Spanish_Toggle_Select(bool check)
    {
        if (check == true)
        {
            PlayerPrefs.SetString("LanguageFlag", DataTypeManager.Country.Spanish.ToString());
        }
    }
    private void CloseBtnClick(GameObject o)
    {
        // GetString returns an empty string for a missing key, so a player who closes the panel
        // without choosing gets English saved.
        if (PlayerPrefs.GetString("LanguageFlag") == string.Empty || PlayerPrefs.GetString("LanguageFlag") == null)
        {
            PlayerPrefs.SetString("LanguageFlag", DataTypeManager.Country.English.ToString());
        }
        // The panel is only deactivated, so its toggles and listeners remain for the next time it
        // is shown.
        this.gameObject.SetActive(false);
    }
}
