/*
 * Drives the login screen: restores the last identifier from PlayerPrefs, binds the login, back
 * and forgot-password buttons, and on start either skips to the main button panel when "hadLogin"
 * is "yes" or shows the legal information panel. A login posts the identifier and password with
 * doType "2" when the text contains "@" and "1" otherwise. The JSON reply leads either to a
 * success tip that then closes the login panels or to a failure tip chosen from the msg field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using System;
using DG.Tweening;
using Vuforia;
///登录面板逻辑
public class LoginPanel : MonoBehaviour
{
    //主要按钮面板
    public GameObject MainBtnPanel;
    //登录面板按钮
    public GameObject mBtn_Login;
    //返回按钮
    public GameObject mBtn_Back;
    //忘记密码按钮
    public Button Btn_GorgotPassword;
    //登录面板
    public GameObject mLoginPanel;
    //忘记密码面板
    public GameObject ForgortPwdPanel;
    //密码输入框
    public InputField _pwd;
    //邮箱输入框
    public InputField _email;
    //提示面板当登录成功或失败是做提示
    public GameObject TipPanel;
    //登录成功
    public GameObject Success;
    //登录失败
    public GameObject Fail;
    //登录注册界面
    public GameObject LoginAndRegisterPanel;
    //法律信息面板
    public GameObject LegalInformationPanel;
    //语言选择界面
    public GameObject SelectLanguagePanel;

    string text;

    static string dotype = "2";
    // Use this for initialization
    void Start()
    {
        // GetString returns an empty string when the key was never saved; LoginRequest writes it
        // before every attempt.
        _email.text = PlayerPrefs.GetString("loginEmail");
        // 登录按钮绑定事件
        EventTriggerListener.Get(mBtn_Login).onClick = Btn_LoginClick;

        //返回按钮绑定事件
        EventTriggerListener.Get(mBtn_Back).onClick = Btn_BackClick;

        //忘记密码按钮监听
        Btn_GorgotPassword.onClick.AddListener(delegate () { Btn_ForgotPasswordClick(Btn_GorgotPassword.gameObject); });

        if (PlayerPrefs.GetString("hadLogin") == "yes")
        {
            LoginAndRegisterPanel.SetActive(false);
            LegalInformationPanel.SetActive(false);
            MainBtnPanel.SetActive(true);
        }
        else
        {
            LegalInformationPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Hides whichever object the caller passes, then opens language selection.
    /// </summary>
    public void CloseLegalInformationPanel(GameObject o)
    {
        Debug.Log(o);
        o.SetActive(false);
        SelectLanguagePanel.SetActive(true);
    }

    ///返回按钮点击事件
    void Btn_BackClick(GameObject o)
    {
        mLoginPanel.SetActive(false);
    }

    ///登陆按钮点击事件
    void Btn_LoginClick(GameObject o)
    {
        StartCoroutine(LoginRequest());
    }
    ///忘记密码按钮点击事件
    void Btn_ForgotPasswordClick(GameObject o)
    {
        mLoginPanel.SetActive(false);
        ForgortPwdPanel.SetActive(true);
    }

    /// <summary>
    /// 登录网络命令
    /// </summary>
    IEnumerator LoginRequest()
    {
        // Saved before the request is sent, so the identifier of a failed attempt is also restored
        // on the next Start.
        PlayerPrefs.SetString("loginEmail", _email.text);
        WWWForm form = new WWWForm();

        // Same rule as the reset panel: "@" means email (doType "2"), anything else is treated as
        // a mobile number (doType "1").
        if (_email.text.Contains("@"))
        {
            form.AddField("doType", "2");
        }
        else
        {
            form.AddField("doType", "1");
        }
        form.AddField("regNum", _email.text);
        form.AddField("regKey", _pwd.text);
        using (WWW www = new WWW("http://api.example:8080/AR/SK101R/login", form))
        {
            yield return www;

            if (www.error != null)
            {
                LoginFail(ReadAssetData.Instances.GetDataByTextID("5"));
                Debug.Log(www.error);
            }

            else
            {
                JsonData json = JsonMapper.ToObject(www.text);

                if (json["result"].ToString().Equals("ok"))
                {
                    // Fields are cleared only on success; a failed login keeps them for a retry.
                    _pwd.text = string.Empty;
                    _email.text = string.Empty;

                    PlayerPrefs.SetString("hadLogin", "yes");
                    LoginSuccess();
                }
                else
                {
                    // Each known msg maps to its own text ID; an unrecognised msg shows no tip.
                    if (json["msg"].ToString().Equals("nullValue"))
                    {
                        LoginFail(ReadAssetData.Instances.GetDataByTextID("6"));
                    }
                    if (json["msg"].ToString().Equals("accountmiss"))
                    {
                        LoginFail(ReadAssetData.Instances.GetDataByTextID("7"));
                    }

                    if (json["msg"].ToString().Equals("pwderror"))
                    {
                        LoginFail(ReadAssetData.Instances.GetDataByTextID("8"));
                    }
                }

            }
        }

    }

    /// <summary>
    /// Stops a pending login request together with the component.
    /// </summary>
    void OnDestroy()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Panels switch only after the tip finishes: 0.3s in, 1s hold, 0.3s out, then the login panels
    /// are hidden and MainBtnPanel shown. The message here is a fixed string rather than a text ID.
    /// </summary>
    void LoginSuccess()
    {
        TipPanel.SetActive(true);
        Success.transform.Find("Text").GetComponent<Text>().text = "登录成功";
        Success.transform.DOScale(Vector3.one, 0.3f).OnComplete(() =>
        {
            Success.transform.DOScale(Vector3.zero, 0.3f).SetDelay(1f).OnComplete(() =>
            {
                TipPanel.SetActive(false);
                mLoginPanel.SetActive(false);
                LoginAndRegisterPanel.SetActive(false);
                MainBtnPanel.SetActive(true);
            });
        });
    }

    /// <summary>
    /// Same 0.3s in, 1s hold, 0.3s out timing as the success tip, but afterwards only TipPanel is
    /// hidden and the login panel stays open.
    /// </summary>
    void LoginFail(string tip)
    {
        TipPanel.SetActive(true);
        Fail.transform.Find("Text").GetComponent<Text>().text = tip;
        Fail.transform.DOScale(Vector3.one, 0.3f).OnComplete(() =>
        {
            Fail.transform.DOScale(Vector3.zero, 0.3f).SetDelay(1f).OnComplete(() =>
            {
                TipPanel.SetActive(false);
            });
        });
    }
}
