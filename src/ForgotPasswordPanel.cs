/*
 * Runs a two-step password reset for an account identified by either an email address or a mobile
 * number, choosing between them by whether the email field contains "@". The get-code button posts
 * the identifier to an existence check and, only when that returns result "ok", posts the same
 * form plus a language field to a send-code endpoint, then starts a 90-second countdown. The
 * set-password button posts the code, the newMail text and the new password to a change endpoint.
 * Every outcome is reported through the shared Tips object, whose child transforms are scaled in
 * and out with DOTween. The countdown handle is shared, so a successful reset can stop the
 * countdown that ShowCodeSent started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using DG.Tweening;
//忘记密码逻辑
public class ForgotPasswordPanel : MonoBehaviour
{
    //忘记密码面板
    public GameObject ForgortPwdPanel;
    //登录面板
    public GameObject LoginPanel;
    //注册面板
    public GameObject RegisterPanel;
    //设置新密码界面
    public GameObject SetNewPWD;
    //获取验证码按钮
    public GameObject BtnSubmit_ToGetCode;
    //设置新密码按钮
    public GameObject BtnSubmit_ToSetNewPWD;
    //邮箱输入框
    public InputField email;
    //验证码输入框
    public InputField scode;
    //新邮箱
    public InputField newMail;
    //新密码
    public InputField newPwd;
    public GameObject Image_Gray;
    public Text timeleft;
    /// <summary>
    /// Handle of the running TheCountdown coroutine, kept so SetSuccess can stop it; null until the
    /// first code is sent.
    /// </summary>
    Coroutine countdown;
    //返回按钮
    public GameObject Btn_Back;
    //提示
    public GameObject Tips;
    public GameObject Btn_Login;
    //登录注册面板
    public GameObject LoginAndRegisterPanel;
    public GameObject MainBtnPanel;
    //发送验证码的URL
    string existsMailURL = "http://api.example:8080/AR/SK101R/existsmail";
    string sendMailURL = "http://api.example:8080/AR/SK101R/sendmail";
    string changeKeyURL = "http://api.example:8080/AR/SK101R/changekey";
    /// <summary>
    /// The mobile endpoints mirror the mail ones; which set is used depends only on the "@" test
    /// against the email field.
    /// </summary>
    string existsMobileURL = "http://api.example:8080/AR/SK101R/existsmobile";
    string sendMobileURL = "http://api.example:8080/AR/SK101R/sendmobile";
    string updateKeyURL = "http://api.example:8080/AR/SK101R/updatekey";
    // Use this for initialization
    void Start()
    {

        //给返回按钮绑定事件
        EventTriggerListener.Get(Btn_Back).onClick = Btn_BackClick;
        //获取验证码按钮绑定事件
        EventTriggerListener.Get(BtnSubmit_ToGetCode).onClick = BtnSubmit_ToGetCodeClick;
        //设置新密码按钮绑定事件
        EventTriggerListener.Get(BtnSubmit_ToSetNewPWD).onClick = BtnSetNewPWDClick;

        // Btn_LoginClick shrinks the same Success_Login child that SetSuccess shows, so this
        // button is what closes the reset-success tip and leaves the flow.
        EventTriggerListener.Get(Btn_Login).onClick = Btn_LoginClick;

    }

    public void Check()
    {

    }
    //返回按钮点击事件
    void Btn_BackClick(GameObject o)
    {
        // ClearInputs empties only the code and new-password fields; email and newMail keep their
        // text when the panel is reopened.
        ClearInputs();
        ForgortPwdPanel.SetActive(false);
        LoginPanel.SetActive(true);
    }
    //点击获取验证码获取验证码
    void BtnSubmit_ToGetCodeClick(GameObject o)
    {
        // Any text containing "@" counts as an email; everything else, an empty field included,
        // goes down the mobile path.
        if (email.text.Contains("@"))
        {
            StartCoroutine(CheckEmailAndSendCode());
        }
        else
        {
            StartCoroutine(CheckMobileAndSendCode());
        }
    }
    ///登录并保存登录状态
    void Btn_LoginClick(GameObject o)
    {
        // LoginPanel.Start reads this key on the next launch and goes straight to the main button
        // panel when it is "yes".
        PlayerPrefs.SetString("hadLogin", "yes");
        Transform Success_Login = Tips.transform.Find("Success_Login");
        // After a 1s hold the tip shrinks over 0.3s, and only when that tween completes are the
        // login-related panels hidden and the main panel shown.
        Success_Login.transform.DOScale(Vector3.zero, 0.3f).SetDelay(1f).OnComplete(() =>
        {
            Tips.SetActive(false);
            ForgortPwdPanel.SetActive(false);
            RegisterPanel.SetActive(false);
            LoginAndRegisterPanel.SetActive(false);
            MainBtnPanel.SetActive(true);
        });
    }

    //开始倒计时并提示验证码已发送
    public void ShowCodeSent()
    {
        // The new handle replaces whatever handle was stored before.
        countdown = StartCoroutine(TheCountdown());
        // The tip text is chosen by the same "@" test, text ID "39" for the email path and "34"
        // for the mobile path.
        if (email.text.Contains("@"))
        {
            SetSuccess2(ReadAssetData.Instances.GetDataByTextID("39"));
        }
        else
        {
            SetSuccess2(ReadAssetData.Instances.GetDataByTextID("34"));
        }
    }
    /// <summary>
    /// Email variant of the reset. An empty code fails locally with text ID "11" and sends nothing;
    /// otherwise scode, mail (taken from newMail) and newkey go to changeKeyURL. On result "ok" the
    /// persistent success tip is shown; on any other result, msg "codeerror" maps to text ID "11"
    /// and every other msg to "12". Inputs are cleared on every outcome except a network error.
    /// </summary>
    IEnumerator SetPwds()
    {
        if (string.IsNullOrEmpty(scode.text))
        {
            ClearInputs();
            LoginFail(ReadAssetData.Instances.GetDataByTextID("11"));
            print("验证码错误");
        }
        else
        {
            WWWForm form = new WWWForm();
            form.AddField("scode", scode.text);
            form.AddField("mail", newMail.text);
            form.AddField("newkey", newPwd.text);
            using (WWW wwws = new WWW(changeKeyURL, form))
            {
                yield return wwws;

                // A transport or HTTP error skips JSON parsing and shows text ID "5", leaving the
                // inputs as typed.
                if (wwws.error != null)
                {
                    print(wwws.error);
                    LoginFail(ReadAssetData.Instances.GetDataByTextID("5"));
                }
                else
                {
                    JsonData json = JsonMapper.ToObject(wwws.text);

                    if (json["result"].ToString().Equals("ok"))
                    {
                        ClearInputs();
                        SetSuccess(ReadAssetData.Instances.GetDataByTextID("Add09"));
                        print("设置成功");
                    }
                    else
                    {
                        ClearInputs();
                        LoginFail(ReadAssetData.Instances.GetDataByTextID(json["msg"].ToString().Equals("codeerror") ? "11" : "12"));
                        print("设置失败");
                    }
                }
            }
        }

        

    }
    /// <summary>
    /// Same flow as SetPwds, but posts to updateKeyURL and sends the newMail text under the field
    /// name "mobile".
    /// </summary>
    IEnumerator SetMobilePwds()
    {
        if (string.IsNullOrEmpty(scode.text))
        {
            ClearInputs();
            LoginFail(ReadAssetData.Instances.GetDataByTextID("11"));
            print("验证码错误");
        }
        else
        {
            WWWForm form = new WWWForm();
            form.AddField("scode", scode.text);
            form.AddField("mobile", newMail.text);
            form.AddField("newkey", newPwd.text);
            using (WWW wwws = new WWW(updateKeyURL, form))
            {
                yield return wwws;

                if (wwws.error != null)
                {
                    print(wwws.error);
                    LoginFail(ReadAssetData.Instances.GetDataByTextID("5"));
                }
                else
                {
                    JsonData json = JsonMapper.ToObject(wwws.text);

                    if (json["result"].ToString().Equals("ok"))
                    {
                        ClearInputs();
                        SetSuccess(ReadAssetData.Instances.GetDataByTextID("Add09"));
                        print("设置成功");
                    }
                    else
                    {
                        ClearInputs();
                        LoginFail(ReadAssetData.Instances.GetDataByTextID(json["msg"].ToString().Equals("codeerror") ? "11" : "12"));
                        print("设置失败");
                    }
                }
            }
        }
        

    }
    /// <summary>
    /// Only the code and new-password fields are emptied; email and newMail are left for the next
    /// attempt.
    /// </summary>
    public void ClearInputs()
    {
        scode.text = string.Empty;
        newPwd.text = string.Empty;
    }
    //设置新密码并发送网络命令
    void BtnSetNewPWDClick(GameObject o)
    {

        //调用网站向服务器发送数据码
        if (email.text.Contains("@"))
        {
            // The "@" test is made on the email field, not on newMail, so it decides which
            // endpoint receives the reset.
            StartCoroutine(SetPwds());
        }
        else
        {
            StartCoroutine(SetMobilePwds());
        }
    }
    ///<summary>
    /// 查询Email是否已注册，如果已经注册则给邮箱发送验证码
    ///</summary>
    IEnumerator CheckEmailAndSendCode()
    {
        // This form object is reused for the send request, so sendMailURL receives mail plus the
        // language field added later.
        WWWForm form = new WWWForm();
        form.AddField("mail", email.text);
        using (WWW www = new WWW(existsMailURL, form))
        {
            yield return www;

            if (www.error != null)
            {
                LoginFail(ReadAssetData.Instances.GetDataByTextID("5"));
            }
            else
            {
                JsonData json = JsonMapper.ToObject(www.text);

                if (json["result"].ToString().Equals("ok"))
                {
                    // SystemLanguage.ToString() gives the enum name; only the exact name "Chinese"
                    // maps to "cn" and every other name sends "en".
                    string cult = Application.systemLanguage.ToString();
                    print(cult);
                    if (cult.Equals("Chinese"))
                    {
                        cult = "cn";
                    }
                    else
                    {
                        cult = "en";
                    }
                    form.AddField("language", cult);
                    using (WWW www1 = new WWW(sendMailURL, form))
                    {
                        yield return www1;

                        if (www1.error != null)
                        {
                            print(www1.error);
                            LoginFail(ReadAssetData.Instances.GetDataByTextID("5"));
                        }
                        else
                        {
                            JsonData json2 = JsonMapper.ToObject(www1.text);
                            if (json2["result"].ToString().Equals("ok"))
                            {
                                ClearInputs();
                                // Reached only when both requests returned "ok", so the countdown
                                // and "code sent" tip start only after the server reports sending.
                                ShowCodeSent();
                                
                            }
                            else
                            {
                                ClearInputs();
                                LoginFail(ReadAssetData.Instances.GetDataByTextID("13"));
                            }
                        }

                    }
                }
                else
                {
                    // When the existence check is not "ok", data "notexists" shows text ID "7" and
                    // "nullValue" shows "10"; any other data value shows no tip at all.
                    if (json["data"].ToString().Equals("notexists"))
                    {
                        ClearInputs();
                        LoginFail(ReadAssetData.Instances.GetDataByTextID("7"));
                    }
                    if (json["data"].ToString().Equals("nullValue"))
                    {
                        ClearInputs();
                        LoginFail(ReadAssetData.Instances.GetDataByTextID("10"));
                    }
                }

            }
        }
    }

    /// <summary>
    /// Mobile counterpart of CheckEmailAndSendCode: posts the email field's text under "mobile" to
    /// existsMobileURL, then the same form plus language to sendMobileURL, with the same result
    /// handling and text IDs.
    /// </summary>
    IEnumerator CheckMobileAndSendCode()
    {
        WWWForm form = new WWWForm();
        form.AddField("mobile", email.text);
        using (WWW www = new WWW(existsMobileURL, form))
        {
            yield return www;

            if (www.error != null)
            {
                LoginFail(ReadAssetData.Instances.GetDataByTextID("5"));
            }
            else
            {
                JsonData json = JsonMapper.ToObject(www.text);

                if (json["result"].ToString().Equals("ok"))
                {
                    string cult = Application.systemLanguage.ToString();
                    print(cult);
                    if (cult.Equals("Chinese"))
                    {
                        cult = "cn";
                    }
                    else
                    {
                        cult = "en";
                    }
                    form.AddField("language", cult);
                    using (WWW www1 = new WWW(sendMobileURL, form))
                    {
                        yield return www1;

                        if (www1.error != null)
                        {
                            print(www1.error);
                            LoginFail(ReadAssetData.Instances.GetDataByTextID("5"));
                        }
                        else
                        {
                            JsonData json2 = JsonMapper.ToObject(www1.text);
                            if (json2["result"].ToString().Equals("ok"))
                            {
                                ClearInputs();
                                ShowCodeSent();
                            }
                            else
                            {
                                ClearInputs();
                                LoginFail(ReadAssetData.Instances.GetDataByTextID("13"));
                            }
                        }

                    }
                }
                else
                {
                    if (json["data"].ToString().Equals("notexists"))
                    {
                        ClearInputs();
                        LoginFail(ReadAssetData.Instances.GetDataByTextID("7"));
                    }
                    if (json["data"].ToString().Equals("nullValue"))
                    {
                        ClearInputs();
                        LoginFail(ReadAssetData.Instances.GetDataByTextID("10"));
                    }
                }

            }
        }
    }
    /// <summary>
    /// Stops pending request coroutines and the countdown together with the component, so none of
    /// them resumes to touch the panel's UI afterwards.
    /// </summary>
    void OnDestroy()
    {
        StopAllCoroutines();
    }

    void Update()
    {

    }

    /// <summary>
    /// Shows the Fail child of Tips with the given text: scales it up over 0.3s, holds 1s, shrinks
    /// it over 0.3s, then hides Tips, about 1.6s in all.
    /// </summary>
    void LoginFail(string tip)
    {
        Tips.SetActive(true);
        Transform Fail = Tips.transform.Find("Fail");
        Fail.transform.Find("Text").GetComponent<Text>().text = tip;
        Fail.transform.DOScale(Vector3.one, 0.3f).OnComplete(() =>
        {
            Fail.transform.DOScale(Vector3.zero, 0.3f).SetDelay(1f).OnComplete(() =>
            {
                Tips.SetActive(false);
            });
        });
    }
    /// <summary>
    /// Reset-success path: hides the gray overlay, stops the countdown if one was ever started and
    /// puts the label back to "90s". Unlike the other tips it only scales in and never hides Tips;
    /// Btn_LoginClick dismisses it.
    /// </summary>
    public void SetSuccess(string tip)
    {
        Image_Gray.SetActive(false);
        if (countdown != null)
            StopCoroutine(countdown);
        timeleft.text = "90s";
        Tips.SetActive(true);
        Transform Success = Tips.transform.Find("Success_Login");
        Success.transform.Find("Text").GetComponent<Text>().text = tip;
        Success.transform.DOScale(Vector3.one, 0.3f).OnComplete(() =>
        {
        });
    }

    /// <summary>
    /// Same timing as LoginFail but on the Success child: 0.3s in, 1s hold, 0.3s out, then Tips is
    /// hidden.
    /// </summary>
    public void SetSuccess2(string tip)
    {
        Tips.SetActive(true);
        Transform Success = Tips.transform.Find("Success");
        Success.transform.Find("Text").GetComponent<Text>().text = tip;
        Success.transform.DOScale(Vector3.one, 0.3f).OnComplete(() =>
        {
            Success.transform.DOScale(Vector3.zero, 0.3f).SetDelay(1f).OnComplete(() =>
            {
                Tips.SetActive(false);
            });
        });


    }

    /// <summary>
    /// Counts down once per second from 90 while Image_Gray is shown; the first tick displays
    /// "89s". Because the loop runs while timeLeft &gt;= 0, the last pass sets "-1s", but text ID
    /// "36" replaces it in the same frame, so the last visible count is "0s" and the overlay hides
    /// about 91 seconds after start.
    /// </summary>
    IEnumerator TheCountdown()
    {
        float timeLeft = 90f;
        Image_Gray.SetActive(true);
        while (timeLeft >= 0f)
        {
            yield return new WaitForSeconds(1);
            timeLeft--;
            timeleft.text = timeLeft + "s";
        }
        Image_Gray.SetActive(false);
        timeleft.text = ReadAssetData.Instances.GetDataByTextID("36");
    }
}
