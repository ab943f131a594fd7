/*
 * Runs the email registration form: a country dropdown that also picks the UI language, an
 * email/phone method switch, and a two-step check-then-register request to the server. The
 * dropdown index and the LanguageFlag PlayerPrefs string are kept in step, with index 0 to 5
 * mapping to Chinese, English, Italian, Spanish, Germany and France in the order the options are
 * added. A register click validates the email, then RegisterRequest posts to the mail-check
 * endpoint and, only on an ok result, to the register endpoint with the same form. Results show
 * through LoginFail, a self-hiding error popup, or ShowLogin, a success popup that stays up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Text.RegularExpressions;
using DG.Tweening;
using Vuforia;
using UnityEngine.Networking;
using System.Text;
using UnityEngine.SceneManagement;

public class RegisteredPanel : MonoBehaviour {

    public GameObject btn_Select_Email;
    public GameObject btn_Select_Phone;

    public GameObject regist_ByPhone;
    public GameObject regist_ByEmail;

    /// <summary>
    /// Sent as doType in the mail check and, through the reused form, in the register request; the
    /// phone panel sends 1 instead.
    /// </summary>
    private string dotype = "2";

    public Dropdown _controy;
    public InputField _email;
    public InputField _pwd;

    public GameObject RegisterPanel;
    public GameObject RegisterSuccess;

    public GameObject Btn_Back;

    public GameObject mBtn_Register;


    /// <summary>
    /// The six options are kept as fields so UpdateDropDownDataOption can rewrite their text in
    /// place after a language change without rebuilding the list.
    /// </summary>
    Dropdown.OptionData op1 = new Dropdown.OptionData();
    Dropdown.OptionData op2 = new Dropdown.OptionData();
    Dropdown.OptionData op3 = new Dropdown.OptionData();
    Dropdown.OptionData op4 = new Dropdown.OptionData();
    Dropdown.OptionData op5 = new Dropdown.OptionData();
    Dropdown.OptionData op6 = new Dropdown.OptionData();
    private static TweenCallback cs;
    void Start () {
        // Options must exist before the listener and the value below are set, since the value
        // indexes into this list.
        SetDropDownDataOption();

        EventTriggerListener.Get(btn_Select_Email).onClick = Btn_Select_EmailSelect;
        EventTriggerListener.Get(btn_Select_Phone).onClick = Btn_Select_PhoneSelect;

        EventTriggerListener.Get(Btn_Back).onClick = Btn_BackClick;
        EventTriggerListener.Get(mBtn_Register).onClick = Btn_RegisterClick;

        _controy.onValueChanged.AddListener(Btn_Select_Country);

        // Runs while the value is still the default 0, so the caption and method buttons start in
        // the index 0 state.
        UpdateDropDownDataOption();

        //根据PlayerPrefs值 判断 控制默认选项
        if(PlayerPrefs.GetString("LanguageFlag")== DataTypeManager.Country.Chinese.ToString())
        {
            // Unity's Dropdown raises onValueChanged only when the value actually changes, so
            // choosing index 1 to 5 here also runs Btn_Select_Country, while index 0 relies on the
            // refresh above.
            _controy.value = 0;
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.English.ToString())
        {
            _controy.value = 1;
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.Italian.ToString()) 
        {
            _controy.value = 2;
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.Spanish.ToString())
        {
            _controy.value = 3;
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.Germany.ToString())
        {
            _controy.value = 4;
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.France.ToString())
        {
            _controy.value = 5;
        }
        else if (string.IsNullOrEmpty(PlayerPrefs.GetString("LanguageFlag")))
        {
            // An empty flag falls back to English and stores it; any other unmatched string leaves
            // the dropdown at index 0 without rewriting the flag.
            PlayerPrefs.SetString("LanguageFlag", DataTypeManager.Country.English.ToString());
            _controy.value =1;
        }
    }


    /// <summary>
    /// Stores the language for the chosen index, then restarts every active TextlanguageSet and
    /// refreshes the dropdown texts; an index outside 0 to 5 leaves the flag unchanged but still
    /// refreshes.
    /// </summary>
    private void Btn_Select_Country(int check)
    {
        if(check==0)
        {
            PlayerPrefs.SetString("LanguageFlag", DataTypeManager.Country.Chinese.ToString());
        }
        else if(check==1)
        {
            PlayerPrefs.SetString("LanguageFlag", DataTypeManager.Country.English.ToString());
        }
        else if(check==2)
        {
            PlayerPrefs.SetString("LanguageFlag", DataTypeManager.Country.Italian.ToString());
        }
        else if(check==3)
        {
            PlayerPrefs.SetString("LanguageFlag", DataTypeManager.Country.Spanish.ToString());
        }
        else if(check==4)
        {
            PlayerPrefs.SetString("LanguageFlag", DataTypeManager.Country.Germany.ToString());
        }
        else if(check==5)
        {
            PlayerPrefs.SetString("LanguageFlag", DataTypeManager.Country.France.ToString());
        }
        TextlanguageSet[] list = FindObjectsOfType<TextlanguageSet>();

        foreach (TextlanguageSet gm in list)
        {
            // Turning each object off and on again makes it run its disable and enable callbacks
            // with the new flag already stored; FindObjectsOfType returns only active objects, so
            // inactive texts are not touched here.
            gm.gameObject.SetActive(false);
            gm.gameObject.SetActive(true);
        }
     
        UpdateDropDownDataOption();
    }

    void Btn_BackClick(GameObject o)
    {
        RegisterPanel.SetActive(false);
    }

    void Btn_LoginClick(GameObject o)
    {
        o.transform.DOPunchScale(new Vector3(0.4F, 0.4F, 0.4F), 0.1F, 10, 1);
        AsyncLoad.AsyncLoading("MainScene");
        PlayerPrefs.SetString("hadLogin", "yes");
    }

    public void ShowLogin()
    {
        // The success child grows to full size and no callback shrinks or hides it, so the popup
        // stays until something else closes RegisterSuccess.
        RegisterSuccess.SetActive(true);

        Transform Suc = RegisterSuccess.transform.Find("Success_Login");
        Suc.transform.Find("Text").GetComponent<Text>().text = ReadAssetData.Instances.GetDataByTextID("Add09");

        Suc.transform.DOScale(Vector3.one, 0.3F).OnComplete(delegate
        {

        });
    }

    /// <summary>
    /// Shows tip in the Fail child: grows over 0.3 s, holds 1 s, shrinks over 0.3 s, then hides the
    /// whole RegisterSuccess container; since it ends at scale zero, the next call grows from zero
    /// again.
    /// </summary>
    void LoginFail(string tip)
    {
        RegisterSuccess.SetActive(true);


        Transform Fail = RegisterSuccess.transform.Find("Fail");

        Fail.transform.Find("Text").GetComponent<Text>().text = tip;

        Fail.transform.DOScale(Vector3.one, 0.3F).OnComplete(delegate
        {
            Fail.transform.DOScale(Vector3.zero, 0.3f).SetDelay(1).OnComplete(delegate
            {
              RegisterSuccess.SetActive(false);
            });
        });
    }
    void Btn_RegisterClick(GameObject o)
    {
        // All work runs in the punch tween's completion callback, so validation and the request
        // start only after the 0.1 s button animation ends.
        o.transform.DOPunchScale(new Vector3(0.4F, 0.4F, 0.4F), 0.1F, 10, 1).OnComplete(delegate
        {

            // Writes the flag from the current index again before submitting, with the same
            // mapping as Btn_Select_Country.
            if (_controy.value ==0)
            {
                PlayerPrefs.SetString("LanguageFlag", DataTypeManager.Country.Chinese.ToString());
            }
            else if (_controy.value ==1)
            {
                PlayerPrefs.SetString("LanguageFlag", DataTypeManager.Country.English.ToString());
            }
            else if (_controy.value == 2)
            {
                PlayerPrefs.SetString("LanguageFlag", DataTypeManager.Country.Italian.ToString());
            }
            else if (_controy.value == 3)
            {
                PlayerPrefs.SetString("LanguageFlag", DataTypeManager.Country.Spanish.ToString());
            }
            else if (_controy.value == 4)
            {
                PlayerPrefs.SetString("LanguageFlag", DataTypeManager.Country.Germany.ToString());
            }
            else if (_controy.value ==5)
            {
                PlayerPrefs.SetString("LanguageFlag", DataTypeManager.Country.France.ToString());
            }
            
            print(IsEmail(_email.text));
            // An invalid address shows text entry 10 and stops before any request is sent.
            if (!IsEmail(_email.text))
            {
                LoginFail(ReadAssetData.Instances.GetDataByTextID("10"));
                return;
            }
            StartCoroutine(RegisterRequest());
            
        });
    }

    public static bool IsEmail(string str_email)
    {
        return Regex.IsMatch(str_email, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
    }
    IEnumerator RegisterRequest()
    {

        // 创建一个form对象，用于发送数据 ，将所需字段赋值到对象之中
        WWWForm form = new WWWForm();
        form.AddField("doType", dotype);
        form.AddField("regNum", _email.text);
        // Step one asks the server whether the address may be used.
        WWW www = new WWW(URLManager.checkMailURL, form);
        yield return www;

        // A transport error shows text entry 5; the JSON branch runs only when the response has no
        // error.
        if (www.error != null)
        {
            LoginFail(ReadAssetData.Instances.GetDataByTextID("5"));
            Debug.Log(www.error);
        }
        else
        {
            print(www.text);
            JsonData jd = JsonMapper.ToObject(www.text);
            if (jd["result"].ToString().Equals("ok"))
            {
                Debug.LogError(_controy.captionText.text);
                // The same form is reused, so the register request carries doType and regNum from
                // step one plus country and regKey; country is the localized caption text, not the
                // index.
                form.AddField("country", _controy.captionText.text);
                form.AddField("regKey", _pwd.text);
                WWW www1 = new WWW(URLManager.registerURL, form);
                yield return www1;

                print(www1.text);
                if (www1.error != null)
                {
                    Debug.Log(www1.error);
                    LoginFail(ReadAssetData.Instances.GetDataByTextID("5"));
                }
                else
                {
                    JsonData jd2 = JsonMapper.ToObject(www1.text);
                    if (jd2["result"].ToString().Equals("ok"))
                    {
                        _email.text = string.Empty;
                        _pwd.text = string.Empty;
                        // SetValueWithoutNotify resets to index 0 without running
                        // Btn_Select_Country, so the stored language and on-screen texts stay as
                        // they were.
                        _controy.SetValueWithoutNotify(0);
                        StartCoroutine(DelayShowLogin());
                    }
                    else
                    {
                        Debug.Log(jd2["msg"].ToString());
                        LoginFail(ReadAssetData.Instances.GetDataByTextID("35"));
                    }
                }
            }
            else
            {
                // Only the exists and nullValue messages produce a popup, with text entries 9 and
                // 6.
                if (jd["msg"].ToString().Equals("exists"))
                {
                    LoginFail(ReadAssetData.Instances.GetDataByTextID("9"));
                }
                if (jd["msg"].ToString().Equals("nullValue"))
                {
                    LoginFail(ReadAssetData.Instances.GetDataByTextID("6"));
                }
            }
        }
    }
    IEnumerator DelayShowLogin()
    {
        // Waiting zero seconds hands ShowLogin to the coroutine scheduler instead of calling it
        // inside the request coroutine.
        yield return new WaitForSeconds(0);
        ShowLogin();
    }
    /// <summary>
    /// 关闭一切协程
    /// </summary>
    void OnDestroy()
    {
        // This drops any request still waiting on a response, so its continuation cannot reach the
        // UI of the destroyed panel.
        StopAllCoroutines();
    }
    /// <summary>
    /// The email and phone selectors act as a pair: each shows its own checkmark and form and hides
    /// the other's.
    /// </summary>
    void Btn_Select_EmailSelect(GameObject o)
    {
        btn_Select_Phone.transform.Find("Checkmark").gameObject.SetActive(false);
        btn_Select_Email.transform.Find("Checkmark").gameObject.SetActive(true);
        regist_ByEmail.SetActive(true);
        regist_ByPhone.SetActive(false);
    }

    void Btn_Select_PhoneSelect(GameObject o)
    {

        btn_Select_Phone.transform.Find("Checkmark").gameObject.SetActive(true);
        btn_Select_Email.transform.Find("Checkmark").gameObject.SetActive(false);
        regist_ByEmail.SetActive(false);
        regist_ByPhone.SetActive(true);
    }

    bool IsHandset(string str_handset)
    {
        // Accepts an optional leading 0 then 11 digits whose first three fall in the listed
        // prefixes; for example 13812345678 matches through 138, while 13312345678 does not.
        return Regex.IsMatch(str_handset, @"^0{0,1}(13[4-9]|15[7-9]|15[0-2]|18[7-8])[0-9]{8}$");
    }

    /// <summary>
    /// Appends the six options in the fixed order that every index comparison in this class relies
    /// on; a second call would append another six.
    /// </summary>
    private void SetDropDownDataOption()
    {
        op1.text = ReadAssetData.Instances.GetDataByTextID("China");
        _controy.options.Add(op1);
        op2.text = ReadAssetData.Instances.GetDataByTextID("America");
        _controy.options.Add(op2);
        op3.text = ReadAssetData.Instances.GetDataByTextID("Italian");
        _controy.options.Add(op3);
        op4.text = ReadAssetData.Instances.GetDataByTextID("Spain");
        _controy.options.Add(op4);
        op5.text = ReadAssetData.Instances.GetDataByTextID("Germany");
        _controy.options.Add(op5);
        op6.text = ReadAssetData.Instances.GetDataByTextID("France");
        _controy.options.Add(op6);
    }
    private void UpdateDropDownDataOption()
    {
        op1.text = ReadAssetData.Instances.GetDataByTextID("China");
        op2.text = ReadAssetData.Instances.GetDataByTextID("America");
        op3.text = ReadAssetData.Instances.GetDataByTextID("Italian");
        op4.text = ReadAssetData.Instances.GetDataByTextID("Spain");
        op5.text = ReadAssetData.Instances.GetDataByTextID("Germany");
        op6.text = ReadAssetData.Instances.GetDataByTextID("France");

        // The caption label is written by hand from the selected option so it shows the new text.
        _controy.transform.Find("Label").GetComponent<Text>().text = _controy.options[_controy.value].text;

        // Only index 0 offers the email/phone choice; other indexes hide both selectors and force
        // the email form.
        if (_controy.value == 0)
        {
            btn_Select_Email.SetActive(true);
            btn_Select_Phone.SetActive(true);
        }
        else
        {
            btn_Select_Email.SetActive(false);
            btn_Select_Phone.SetActive(false);
            regist_ByEmail.SetActive(true);
            regist_ByPhone.SetActive(false);
        }
    }
}
