/*
 * Lets a user choose, through a pair of on/off toggles, whether sign-up and login are required,
 * and posts that choice to a web service. Awake connects the toggles so they set the private state
 * string. It also connects the confirm button through EventTriggerListener so a click starts
 * ChangeState, which sends the string as the form field status. ScanIsTrue reads the setting back
 * as JSON into the static isOnORoff flag.
 */
using LitJson;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Judgment : MonoBehaviour
{
    /// <summary>
    /// 获取是否注册登入
    /// </summary>
    public static bool isOnORoff;
   
    private string _state;  //上传状态
    public Toggle Toggle_on ; //是否登入
    public Toggle Toggle_Off;
    public GameObject SureBtn;

    private void Awake()
    {
        Toggle_on.onValueChanged.AddListener(OnToggleOn);
        Toggle_Off.onValueChanged.AddListener(OnToggleOff);
        EventTriggerListener.Get(SureBtn).onClick = OnSureBtnClick;
        // The starting state mirrors the off toggle, so an unchanged selection can still be
        // submitted.
        _state = Toggle_Off.isOn ? "off" : "on";

    }
    private void OnToggleOn(bool check)
    {
        // Only the toggle that becomes checked writes the state; the partner's uncheck event is
        // ignored, so the order of the two events does not matter.
        if (check)
        {
            _state = "on";
        }
    }
    private void OnToggleOff(bool check)
    {
        if (check)
        {
            _state = "off";
        }
    }

    IEnumerator ChangeState()
    {
        WWWForm form = new WWWForm();                                  //表单上传
        form.AddField("status", _state);
        WWW www = new WWW("http://scan-service.example:8080/AR/SK101R/changestate", form);
        // Yielding the WWW suspends the coroutine until the request finishes; a failure is only
        // logged.
        yield return www;
        if (www.error != null)
        {
            Debug.LogError(www.error);
        }
        else
        {
            Debug.Log(www.text + "=============");
        }
    }
    /// <summary>
    /// 上传是否关闭登入注册
    /// </summary>
    /// <param name="o"></param>
    void OnSureBtnClick(GameObject o)
    {
        StartCoroutine(ChangeState());
    }

    /// <summary>
    /// 视图加载状态
    /// </summary>
    /// <returns></returns>
    IEnumerator ScanIsTrue()
    {
        WWW www = new WWW("http://scan-service.example:8080/AR/SK101R/getscanstate");
        yield return www;
        if (www.error != null)
        {
            Debug.LogError(www.error);
        }
        else
        {
            JsonData json = JsonMapper.ToObject(www.text);
            // Any msg other than off sets isOnORoff to true.
            if (json["msg"].ToString() == "off")
            {
                isOnORoff = false;
                Debug.Log("屏蔽注册登入");
            }
            else
            {
                isOnORoff = true;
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
