/*
 * Holds the server endpoint addresses as compile-time constants, read by the registration panels
 * when they build their requests. The email check and register endpoints share one path prefix,
 * while the phone check, code and register endpoints sit under a different path.
 */
using UnityEngine;

public class  URLManager{
    public const string JudgmentURL = "http://registration.example:8080/AR/SK101R/getscanstate";
    public const string ChangeStateURL = "http://registration.example:8080/AR/SK101R/changestate";

    //登录
    public const string loginInURL = "http://registration.example:8080/AR/SK101R/login";

    //邮箱验证
    public const string checkMailURL = "http://registration.example:8080/AR/SK101R/checkmail";
    //邮箱注册
    public const string registerURL = "http://registration.example:8080/AR/SK101R/register";

    /// <summary>
    /// 手机验证
    /// </summary>
    public const string phoneCheckURL = "http://registration.example:8080/SK101R/card/checkmail";
    /// <summary>
    /// 获取手机验证码
    /// </summary>
    public const string phoneCodeURL = "http://registration.example:8080/SK101R/card/getphonecode";
    /// <summary>
    /// 手机注册
    /// </summary>
    public const string phoneRegisterURL= "http://registration.example:8080/SK101R/card/register";
}
