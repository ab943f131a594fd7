/*
 * Starts the app. Awake loads the text, resource and question tables through their holder
 * singletons and starts a request asking whether sign-up and login are needed. Start makes English
 * the default language in PlayerPrefs when none is stored. The request's outcome sets the static
 * isOnORoff flag and activates Manager, so Manager stays inactive until an answer arrives.
 */
using LitJson;
using UnityEngine;

public class InitData : MonoBehaviour
{
    public GameObject Manager;
    /// <summary>
    /// 获取是否注册登入
    /// </summary>
    public static bool isOnORoff;

    private void Awake()
    {
        // The request is started first, but its result is handled only after it completes, by
        // which time the three tables have been read.
        StartCoroutine(ScanIsTrue());
        TextlanguageDataElementHolder.Instances.readAsset("textLanguage"); //初始化
        DataElementHolder.Instances.readAsset("dataresources");    //初始化资源
        QuestionDataElementHolder.Instances.readAsset("test_questions");   //数据加载

    }
    private void Start()
    {
        Debug.Log("初始语言" + PlayerPrefs.GetString("LanguageFlag"));

        // PlayerPrefs.GetString returns an empty string for a missing key, which the second test
        // catches.
        if (PlayerPrefs.GetString("LanguageFlag") == null || PlayerPrefs.GetString("LanguageFlag") == string.Empty)
        {
            PlayerPrefs.SetString("LanguageFlag", DataTypeManager.Country.English.ToString()); //默认语言为英文
        }
    }

    /// <summary>
    /// 视图加载状态
    /// </summary>
    /// <returns></returns>
    System.Collections.IEnumerator ScanIsTrue()
    {
        WWW www = new WWW("http://scan-service.example:8080/AR/SK101R/getscanstate");
        yield return www;
        // A failed request takes the same path as off: login is skipped, hadLogin is stored as yes
        // and Manager is shown.
        if (www.error != null)
        {
            Debug.LogError(www.error);
            isOnORoff = false;
            Debug.Log("屏蔽注册登入");
            PlayerPrefs.SetString("hadLogin", "yes");
            Manager.SetActive(true);
        }
        else
        {
            JsonData json = JsonMapper.ToObject(www.text);
            // A msg that is neither off nor on changes nothing and leaves Manager inactive.
            if (json["msg"].ToString() == "off")
            {
               
                isOnORoff = false;
                Debug.Log("屏蔽注册登入");
                PlayerPrefs.SetString("hadLogin", "yes");
                Manager.SetActive(true);
            }

            else if (json["msg"].ToString() == "on")
            {
               
                // With on, hadLogin is left as it was, so any value stored earlier still applies.
                isOnORoff = true;
                Manager.SetActive(true);
                Debug.Log("需要注册登入");
            }
            Debug.Log(json["msg"].ToString() + "=============");
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
