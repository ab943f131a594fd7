/*
 * Drives phone-number registration in two stages. Getting a code first posts the number to the
 * phone check endpoint and, only on an ok result, asks for a code to be sent, then starts a
 * 90-second countdown and shows a sent popup. Registering needs a non-empty code and posts number,
 * password and code in one request. Popups come from three children of TipPanel: Success and Fail
 * hide themselves after about 1.6 s, while Success_Login stays up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using LitJson;
using DG.Tweening;
public class regist_ByPhonePanel : MonoBehaviour {

    public InputField phoneNum;
    public InputField _pwd;
    public GameObject TipPanel;
    public GameObject RegisterPanel;
    public GameObject mBtn_Register;

    /// <summary>
    /// Sent as doType in the phone check; SignUp writes the same value directly.
    /// </summary>
    private string dotype="1";
    public GameObject btn_GetCode;
    public InputField inputcode;
    public GameObject Image_Gray;
    public Text timeleft;
    private static TweenCallback cv;
   
    void Start () {
        EventTriggerListener.Get(mBtn_Register).onClick = Btn_RegisterClick;
        EventTriggerListener.Get(btn_GetCode).onClick = Btn_GetCodeClick;
    }

    void Btn_BackClick(GameObject o)
    {
        this.gameObject.SetActive(false);
    }

    void Btn_LoginClick(GameObject o)
    {
        // The button punches twice; the scene load and the hadLogin flag start with the second
        // punch, once the first has finished.
        o.transform.DOPunchScale(new Vector3(0.4F, 0.4F, 0.4F), 0.1F, 10, 1).OnComplete(
            delegate {
               
                o.transform.DOPunchScale(new Vector3(0.4F, 0.4F, 0.4F), 0.1F, 10, 1);
                AsyncLoad.AsyncLoading("MainScene");
                PlayerPrefs.SetString("hadLogin", "yes");
            });
    }

    public void ShowLogin()
    {

        TipPanel.SetActive(true);
        Transform Suc = TipPanel.transform.Find("Success_Login");

        Suc.transform.Find("Text").GetComponent<Text>().text = "注册成功";

        Suc.transform.DOScale(Vector3.one, 0.3F).OnComplete(delegate
        {

        });
    }

    public void SentSuccess()
    {

        TipPanel.SetActive(true);
        Transform Success = TipPanel.transform.Find("Success");

        Success.transform.Find("Text").GetComponent<Text>().text = "验证码已经发送到手机";

        // Grow 0.3 s, hold 1 s, shrink 0.3 s, then hide TipPanel; LoginFail uses the same timing.
        Success.transform.DOScale(Vector3.one, 0.3F).OnComplete(delegate
        {
            Success.transform.DOScale(Vector3.zero, 0.3f).SetDelay(1).OnComplete(delegate
            {
                TipPanel.SetActive(false);
            });
        });
    }

    void LoginFail(string tip)
    {
        Debug.LogError(tip);
        TipPanel.SetActive(true);

        Transform Fail = TipPanel.transform.Find("Fail");

        Fail.transform.Find("Text").GetComponent<Text>().text = tip;

        Fail.transform.DOScale(Vector3.one, 0.3F).OnComplete(delegate
        {
            Fail.transform.DOScale(Vector3.zero, 0.3f).SetDelay(1).OnComplete(delegate
            {
             TipPanel.SetActive(false);
            });
        });
    }

    void Btn_GetCodeClick(GameObject o)
    {
        StartCoroutine(GetCodeRequest());

    }

    void Btn_RegisterClick(GameObject o)
    {
        // Only an empty code is rejected here; whether it is correct is left to the server.
        if (string.IsNullOrEmpty(inputcode.text))
        {
            LoginFail("验证码错误");
            return;
        }
        StartCoroutine(SignUp());
    }
    IEnumerator SignUp()
    {
       
      

        Debug.LogError(phoneNum.text);
        WWWForm form2 = new WWWForm();
        form2.AddField("doType", "1");
        // Country is sent as a fixed value, not taken from any dropdown.
        form2.AddField("country", "中国");
        form2.AddField("regNum", phoneNum.text);
        form2.AddField("regKey", _pwd.text);
        form2.AddField("scode", inputcode.text);

        print(form2.ToString());

        WWW www = new WWW(URLManager.phoneRegisterURL,form2);
        yield return www;

        if (www.error != null)
        {
            LoginFail(ReadAssetData.Instances.GetDataByTextID("5"));
            Debug.Log(www.error);
        }
        else
        {
            print(www.text);
            //解析Json
            JsonData jd2 = JsonMapper.ToObject(www.text);
            if (jd2["result"].ToString().Equals("ok"))
            {
                // On success the password and code are cleared but the number is kept.
                _pwd.text = string.Empty;
                inputcode.text = string.Empty;
                StartCoroutine(DelayShowLogin());
            }
            else
            {
                LoginFail(ReadAssetData.Instances.GetDataByTextID("35"));
            }
            
        }
    }
    public static bool IsEmail(string str_email)
    {
        return Regex.IsMatch(str_email, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
    }
    IEnumerator GetCodeRequest()
    {

        // 创建一个form对象，用于发送数据 ，将所需字段赋值到对象之中
        WWWForm form = new WWWForm();
        form.AddField("doType", dotype);
        form.AddField("regNum", phoneNum.text);
        WWW www = new WWW(URLManager.phoneCheckURL, form);
        yield return www;

        if (www.error != null)
        {
            LoginFail("请检查你的网络是否正常");
            Debug.Log(www.error);
        }
        else
        {
            print(www.text);
            JsonData jd = JsonMapper.ToObject(www.text);
            if (jd["result"].ToString().Equals("ok"))
            {
                // Step two runs only when the check returns ok, and uses a fresh form whose only
                // field is mobile.
                WWWForm form1 = new WWWForm();
                form1.AddField("mobile", phoneNum.text);
                WWW www1 = new WWW(URLManager.phoneCodeURL, form1);
                yield return www1;

                print(www1.text);
                if (www1.error != null)
                {
                    Debug.Log(www1.error);
                    LoginFail(ReadAssetData.Instances.GetDataByTextID("41"));
                }
                else
                {
                    JsonData data = JsonMapper.ToObject(www1.text);
                    if (data["result"].ToString().Equals("ok"))
                    {
                       // The countdown and the popup start only after the server confirms the code
                       // request.
                       StartCoroutine(TheCountdown(90F));
                        SentSuccess();
                    }
                    else
                    {
                        Debug.Log(data["data"].ToString());
                        LoginFail("手机号码错误");
                    }
                }
            }
            else
            {
                // Only exists and nullValue produce a popup here; any other message shows nothing.
                if (jd["msg"].ToString().Equals("exists"))
                {
                    LoginFail("手机号已经被注册");
                }
                if (jd["msg"].ToString().Equals("nullValue"))
                {
                    LoginFail("手机号不能为空");
                }
            }

        }
    }
    IEnumerator DelayShowLogin()
    {
        yield return new WaitForSeconds(0);
        ShowLogin();
    }
    /// <summary>
    /// 关闭一切协程
    /// </summary>
    void OnDestroy()
    {
        StopAllCoroutines();
    }


    /// <summary>
    /// Shows Image_Gray while counting and, each second, lowers the count and writes it with an s
    /// suffix; starting from 90 the label reads 89s after the first second. When the loop ends the
    /// gray image is hidden and the label gets text entry 36.
    /// </summary>
    IEnumerator TheCountdown(float timeLeft)//倒计时
    {
        Image_Gray.SetActive(true);
        while (timeLeft >= 0)
        {

            yield return new WaitForSeconds(1);

            timeLeft--;
            timeleft.text = timeLeft + "s";
        }
        Image_Gray.SetActive(false);

        timeleft.text = ReadAssetData.Instances.GetDataByTextID("36");
    }
}
