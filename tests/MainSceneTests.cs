// Jobs 1-10 and the menu's part of 21 (JOBS.md) through Player's MainScene and Loading, plus the rules they rest on.
using System;
using System.Linq;
using System.Net.Http;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Drives Player's menu flows through Harness command lines and checks them through three outputs:
/// the captured log (web calls, audio, scene loads, sms and mail codes), the object dump from
/// "show", and saved preferences from "prefs". Each Start resets the preference folder, so state
/// shared between tests is held by the sign-in server: its accounts and its sign-in switch. NewMail
/// and random phone numbers keep accounts apart, and Job10 restores the switch. Tip resolves text
/// IDs through ReadAssetData, so expected wording follows the current language. Waits are sized to
/// let panel tweens, tips and timers finish before the next step.
/// </summary>
public class MainSceneTests
{
    /// <summary>
    /// Non-greedy match takes the first quoted text value in the dump; when there is none, the
    /// unmatched group gives "".
    /// </summary>
    static string Text(string path) => Regex.Match(Harness.Show(path), "text=\"(.*?)\"").Groups[1].Value;
    /// <summary>
    /// The leading space stops a match inside another key that ends in "active".
    /// </summary>
    static bool Active(string path) => Harness.Show(path).Contains(" active=True");
    /// <summary>
    /// A tip counts as shown only while Tips is active and that child is not collapsed to zero
    /// scale.
    /// </summary>
    static bool Shown(string tip) => Active("Tips") && !Harness.Show("Tips/" + tip).Contains("scale=(0,0,0)");
    /// <summary>
    /// Returns the text after "key=" on the first matching prefs line, or null when the key is
    /// absent; for example, "LanguageFlag=English" gives "English". The required '=' keeps
    /// "hadLogin" from matching a longer key.
    /// </summary>
    static string Pref(string key) => Harness.Do("prefs").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(key + "="))?.Substring(key.Length + 1);
    /// <summary>
    /// Eight GUID hex digits make each address new to the long-lived server, so registration never
    /// collides with another test's account.
    /// </summary>
    static string NewMail() => "u" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@mail.com";
    /// <summary>
    /// Builds a JSON object; numeric values stay bare and the rest are quoted. For example,
    /// ("music_Open=1", "LanguageFlag=English") gives {"music_Open":1,"LanguageFlag":"English"},
    /// and "LanguageFlag=" gives "LanguageFlag":"".
    /// </summary>
    static string Prefs(params string[] kv) => "{" + string.Join(",", kv.Select(p => p.Split('=')).Select(p => $"\"{p[0]}\":" + (int.TryParse(p[1], out _) ? p[1] : $"\"{p[1]}\""))) + "}";

    // A new user: start, agree to the notice, keep the language.
    static void Welcome()
    {
        Harness.Start();
        Harness.Do("wait 0.1", "click Btn_Agree", "click m_CloseBtn", "wait 0.2");
    }

    static void Register(string mail, string pwd)
    {
        // Leaves the register panel on the email form with the result tip on screen, so callers
        // read Tips/Fail or Tips/Success_Login straight after.
        Harness.Do("click Btn_Register", "wait 0.4", "type regist_ByEmail/_email " + mail, "type regist_ByEmail/_pwd " + pwd, "click regist_ByEmail/mBtn_Register", "wait 0.5");
    }

    [Fact]
    public void Job1_StartUp()
    {
        // The scan-state request is logged during Start or the first wait, so both outputs are
        // joined. With the server reachable and no prefs, the notice and sign-in panels show and
        // hadLogin stays unset.
        var log = Harness.Start() + Harness.Do("wait 0.1");
        Assert.Contains("[www] GET http://scan-service.example:8080/AR/SK101R/getscanstate -> 200", log);
        Assert.True(Active("Manager") && Active("LegalInformationPanel") && Active("LoginAndRegisterPanel"));
        Assert.False(Active("MainBtnPanel"));
        Assert.Equal("English", Pref("LanguageFlag"));
        Assert.Null(Pref("hadLogin"));

        // With the scan-state call failing, Player is expected to skip sign-in: hadLogin becomes
        // "yes" and the main menu shows.
        log = Harness.Start(server: false) + Harness.Do("wait 0.1");
        Assert.Contains("[error]", log);
        Assert.Equal("yes", Pref("hadLogin"));
        Assert.True(Active("MainBtnPanel"));
        Assert.False(Active("LegalInformationPanel") || Active("LoginAndRegisterPanel"));
    }

    [Fact]
    public void Job2_LegalNoticeAndLanguage()
    {
        Harness.Start();
        Harness.Do("wait 0.1", "scroll LegalInformationPanel/Scrollbar 0.25");
        // Scrollbar 0.25 is expected to show as 0.75 on the scroll view, so the two values run in
        // opposite directions.
        Assert.Contains("value=0.75", Harness.Show("LegalInformationPanel/Scroll"));
        Harness.Do("click Btn_Agree");
        Assert.False(Active("LegalInformationPanel"));
        Assert.True(Active("SelectLanguagePanel"));
        Assert.Contains("isOn=True", Harness.Show("m_English_Toggle"));
        Harness.Do("toggle m_German_Toggle on", "click m_CloseBtn", "wait 0.2");
        // The stored flag for German is "Germany", so flag values are not always language names.
        Assert.Equal("Germany", Pref("LanguageFlag"));
        Assert.False(Active("SelectLanguagePanel"));
    }

    [Fact]
    public void Job3_LocalisedText()
    {
        Harness.Start(prefs: Prefs("LanguageFlag=Chinese"));
        Harness.Do("wait 0.1", "click Btn_Agree");
        Assert.Equal("德国", Text("m_German_Toggle/Label"));

        // An unknown flag falls back to English labels and is rewritten to "English" in prefs.
        Harness.Start(prefs: Prefs("LanguageFlag=Klingon"));
        Harness.Do("wait 0.1", "click Btn_Agree");
        Assert.Equal("Germany", Text("m_German_Toggle/Label"));
        Assert.Equal("English", Pref("LanguageFlag"));
    }

    [Fact]
    public void Job4_SignIn()
    {
        string mail = NewMail();
        Welcome();
        Register(mail, "pw1");
        // Restarting clears prefs but keeps the account just registered on the server.
        Harness.Start(prefs: Prefs("LanguageFlag=English"));
        Harness.Do("wait 0.1", "click Btn_Agree", "click m_CloseBtn", "wait 0.2", "click BtnSignIn", "wait 0.4");
        // Each case is (email, password, expected tip ID): empty fields give 6, an unknown user
        // gives 7, and a wrong password gives 8. The 1.5 s wait lets the fail tip hide before the
        // next try.
        foreach (var (who, pwd, tip) in new[] { ("", "", "6"), ("nobody@mail.com", "x", "7"), (mail, "bad", "8") })
        {
            Harness.Do("type LoginPanel/_email " + who, "type LoginPanel/_pwd " + pwd, "click mBtn_Login", "wait 0.3");
            Assert.Equal(Tip(tip), Text("Tips/Fail/Text"));
            Harness.Do("wait 1.5");
        }
        // Points requests at a port away from the sign-in server, so the login call fails and tip
        // 5 is expected.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
        Harness.Do("type LoginPanel/_email " + mail, "type LoginPanel/_pwd pw1", "click mBtn_Login", "wait 0.3");
        Assert.Equal(Tip("5"), Text("Tips/Fail/Text"));
        HttpClient.DefaultProxy = new WebProxy(Harness.Server);
        Harness.Do("wait 1.5", "type LoginPanel/_email " + mail, "type LoginPanel/_pwd pw1", "click mBtn_Login", "wait 0.3");
        Assert.True(Shown("Success"));
        Harness.Do("wait 2");
        Assert.True(Active("MainBtnPanel"));
        Assert.False(Active("LoginAndRegisterPanel"));
        Assert.Equal("yes", Pref("hadLogin"));
        Assert.Null(Pref("newPassword"));
    }

    /// <summary>
    /// Looks up text for the current LanguageFlag, so it follows language changes made during a
    /// test.
    /// </summary>
    static string Tip(string id) => ReadAssetData.Instances.GetDataByTextID(id);

    [Fact]
    public void Job5_RegisterByEmail()
    {
        Welcome();
        Harness.Do("click Btn_Register", "wait 0.4");
        // Six countries are listed and USA is preselected; choosing index 0 switches language to
        // Chinese and shows email and phone buttons, while index 1 hides the phone button.
        Assert.Contains("options=China|USA|Italy|Spain|Germany|France", Harness.Show("_controy"));
        Assert.Equal("USA", Text("_controy/Label"));
        Assert.False(Active("btn_Select_Email"));
        Harness.Do("choose _controy 0");
        Assert.Equal("Chinese", Pref("LanguageFlag"));
        Assert.Equal("中国", Text("_controy/Label"));
        Assert.True(Active("btn_Select_Email") && Active("btn_Select_Phone"));
        Harness.Do("choose _controy 1");
        Assert.False(Active("btn_Select_Phone"));

        string mail = NewMail();
        // An invalid address gives tip 10. The first valid registration gives Add09 and English,
        // since USA was the last country chosen. A repeat gives 9.
        Register("not-an-address", "pw");
        Assert.Equal(Tip("10"), Text("Tips/Fail/Text"));
        Harness.Do("wait 1.5");
        Register(mail, "pw");
        Assert.Equal(Tip("Add09"), Text("Tips/Success_Login/Text"));
        Assert.Equal("English", Pref("LanguageFlag"));
        Register(mail, "pw");
        Assert.Equal(Tip("9"), Text("Tips/Fail/Text"));
        // Signing in from the success tip reaches the main menu with Tips hidden.
        Harness.Do("click Btn_Login", "wait 1.6");
        Assert.True(Active("MainBtnPanel"));
        Assert.False(Active("RegisterPanel") || Active("Tips"));
        Assert.Equal("yes", Pref("hadLogin"));
    }

    [Fact]
    public void Job6_RegisterByPhone()
    {
        Welcome();
        // The eight random digits give an eleven-digit number that is new on each run.
        string phone = "139" + Random.Shared.Next(10000000, 99999999);
        var log = Harness.Do("click Btn_Register", "wait 0.4", "choose _controy 0", "click btn_Select_Phone", "wait 0.2",
            "type phoneNum " + phone, "type regist_ByPhone/_pwd pw", "click btn_GetCode", "wait 0.2");
        // The code is read from the server's "[sms] 123456 -> number" log line; it must not also
        // appear in a response's data field.
        string code = Regex.Match(log, @"\[sms\] (\d{6}) -> " + phone).Groups[1].Value;
        Assert.NotEmpty(code);
        Assert.DoesNotContain("\"data\":\"" + code, log);
        Assert.True(Active("regist_ByPhone/Image_Gray") && Shown("Success"));
        Harness.Do("wait 1");
        // One second after the send the label reads 89s, so the countdown starts at 90.
        Assert.Equal("89s", Text("regist_ByPhone/timeleft"));
        // The wrong code is built to differ from the real one: "100000" if the real code is
        // "000000", otherwise "000000". Tip 35 is expected.
        Harness.Do("type inputcode " + (code == "000000" ? "1" : "0") + "00000", "click regist_ByPhone/mBtn_Register", "wait 0.3");
        Assert.Equal(Tip("35"), Text("Tips/Fail/Text"));
        Harness.Do("wait 1.5", "type inputcode " + code, "click regist_ByPhone/mBtn_Register", "wait 0.3");
        Assert.True(Shown("Success_Login"));
        Assert.Equal("注册成功", Text("Tips/Success_Login/Text"));
        // 92 s outlasts the 90 s countdown, so the button is enabled again and its label is reset.
        Harness.Do("wait 92");
        Assert.False(Active("regist_ByPhone/Image_Gray"));
        Assert.Equal("获取验证码", Text("regist_ByPhone/timeleft"));
    }

    [Fact]
    public void Job7_ForgotPassword()
    {
        string mail = NewMail();
        Welcome();
        Register(mail, "old");
        Harness.Start(prefs: Prefs("LanguageFlag=English"));
        Harness.Do("wait 0.1", "click Btn_Agree", "click m_CloseBtn", "wait 0.2", "click BtnSignIn", "wait 0.4", "click Btn_GorgotPassword", "wait 0.1");
        Assert.True(Active("ForgortPwdPanel"));
        Harness.Do("type ForgortPwdPanel/email nobody@mail.com", "click BtnSubmit_ToGetCode", "wait 0.3");
        Assert.Equal(Tip("7"), Text("Tips/Fail/Text"));
        var log = Harness.Do("wait 1.5", "type ForgortPwdPanel/email " + mail, "click BtnSubmit_ToGetCode", "wait 0.3");
        string code = Regex.Match(log, @"\[mail\] (\d{6}) -> " + mail).Groups[1].Value;
        Assert.Equal(Tip("39"), Text("Tips/Success/Text"));
        Assert.True(Active("ForgortPwdPanel/Image_Gray"));
        // A one-digit code can never equal the six-digit code sent, so tip 11 is expected.
        Harness.Do("wait 1.5", "type scode " + (code == "000000" ? "1" : "0"), "type newMail " + mail, "type newPwd new", "click BtnSubmit_ToSetNewPWD", "wait 0.3");
        Assert.Equal(Tip("11"), Text("Tips/Fail/Text"));
        Harness.Do("wait 1.5", "type scode " + code, "type newPwd new", "click BtnSubmit_ToSetNewPWD", "wait 0.3");
        Assert.Equal(Tip("Add09"), Text("Tips/Success_Login/Text"));
        Assert.Equal("90s", Text("ForgortPwdPanel/timeleft"));
        // A phone number in the email field is treated as an unknown account, giving tip 7.
        Harness.Do("wait 1.5", "type ForgortPwdPanel/email 13900000000", "click BtnSubmit_ToGetCode", "wait 0.3");
        Assert.Equal(Tip("7"), Text("Tips/Fail/Text"));
        Harness.Do("wait 1.5", "click ForgortPwdPanel/Btn_Back", "wait 0.2");
        Assert.False(Active("ForgortPwdPanel"));
        Harness.Do("type LoginPanel/_email " + mail, "type LoginPanel/_pwd new", "click mBtn_Login", "wait 0.3");
        Assert.True(Shown("Success"));
    }

    [Fact]
    public void Job8_MainMenuAndLoading()
    {
        Welcome();
        Harness.Do("click BtnSignIn", "wait 0.25");
        // At 0.25 s the login frame is still scaling open, so its x scale lies strictly between 0
        // and 1.
        var scale = Regex.Match(Harness.Show("LoginPanel/Frame"), @"scale=\(([\d.]+),").Groups[1].Value;
        Assert.InRange(float.Parse(scale, System.Globalization.CultureInfo.InvariantCulture), 0.01f, 0.99f);
        Harness.Do("wait 0.2", "click mBtn_Back", "wait 0.2", "click BtnSignIn_AR", "wait 0.1");
        // The AR sign-in tip shows at once and is gone after 2 s.
        Assert.True(Active("Tip"));
        Harness.Do("wait 2");
        Assert.False(Active("Tip"));

        var log = Harness.Do("click GotoARScene", "wait 0.1");
        Assert.Contains("[scene] Loading", log);
        Assert.Equal("Loading", Harness.Do("scene").Trim());
        // 0.1 s into Loading the bar is partly filled; ARScene follows within 2 s.
        var fill = float.Parse(Regex.Match(Harness.Show("sl"), @"fill=([\d.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        Assert.InRange(fill, 0.01f, 0.99f);
        log = Harness.Do("wait 2");
        Assert.Contains("[scene] ARScene", log);
    }

    [Fact]
    public void Job9_SettingsAndSounds()
    {
        var log = Harness.Start(server: false) + Harness.Do("wait 0.1", "click BtnSetting", "wait 0.4");
        Assert.Contains("[audio] BGMusic play", log);
        Assert.Contains("scale=(1,1,", Harness.Show("SettingPanel"));
        log = Harness.Do("click Btn_On_Off_music", "wait 0.2");
        Assert.Contains("[audio] BGMusic stop", log);
        // Stopping music stores music_Open as "1", so "1" marks muted.
        Assert.Equal("1", Pref("music_Open"));
        Assert.True(Active("music_Open"));
        Harness.Do("click Btn_On_Off_Voice");
        // The voice button shrinks on click and is back at full scale 0.2 s later.
        Assert.DoesNotContain("scale=(1,1,1)", Harness.Show("Btn_On_Off_Voice"));
        Harness.Do("wait 0.2");
        Assert.Contains("scale=(1,1,1)", Harness.Show("Btn_On_Off_Voice"));
        Assert.Equal("1", Pref("voice_Open"));
        // With voice off, closing the panel plays no click sound.
        Assert.DoesNotContain("ClickAudioSource play", Harness.Do("click btn_Close", "wait 0.5"));
        Assert.False(Active("SettingPanel"));

        // With both mute prefs preset to "1", background music is stopped from start-up.
        log = Harness.Start(server: false, prefs: Prefs("music_Open=1", "voice_Open=1")) + Harness.Do("wait 0.1");
        Assert.Contains("[audio] BGMusic stop", log);
        Assert.Contains("audio=stopped", Harness.Show("BGMusic"));
    }

    [Fact]
    public void Job10_SignInSwitch()
    {
        // The sign-in switch lives on the shared server, so finally posts status=on even when an
        // assertion fails.
        try
        {
            Harness.Start();
            Assert.Contains("{\"result\":\"ok\"", Harness.Do("wait 0.1", "click SureBtn", "wait 0.2"));
            // Turning the switch off makes the next start sign in directly; turning it back on
            // brings the legal notice back.
            var log = Harness.Do("toggle Toggle_Off on", "click SureBtn", "wait 0.2");
            Assert.Contains("[www] POST http://scan-service.example:8080/AR/SK101R/changestate -> 200", log);
            Harness.Start();
            Harness.Do("wait 0.1");
            Assert.Equal("yes", Pref("hadLogin"));
            Assert.True(Active("MainBtnPanel"));
            Harness.Do("toggle Toggle_on on", "click SureBtn", "wait 0.2");
            Harness.Start();
            Harness.Do("wait 0.1");
            Assert.True(Active("LegalInformationPanel"));
        }
        finally
        {
            var on = new FormUrlEncodedContent(new System.Collections.Generic.Dictionary<string, string> { ["status"] = "on" });
            new HttpClient().PostAsync(Harness.Server + "/AR/SK101R/changestate", on).Wait();
        }
    }

    [Fact]
    public void Job21_MenuEffects()
    {
        Harness.Start(server: false);
        Harness.Do("wait 0.1");
        // After 3 s image1 has moved from x -200 to 139, and image5 sits at y -107.
        Assert.Contains("pos=(-200,", Harness.Show("image1"));
        Harness.Do("wait 3");
        Assert.Contains("pos=(139,", Harness.Show("image1"));
        Assert.Matches(@"pos=\([-\d.]+,-107\)", Harness.Show("image5"));
        var colors = Regex.Match(Harness.Show("Title"), "colors=(\\S+)").Groups[1].Value.Split(',');
        Assert.Contains("#000000FF", colors);
        Assert.Contains("#FFFFFFFF", colors);
    }

    [Fact]
    public void Rule_EmailCheck()
    {
        // The cases accept a bracketed IP domain and two- or three-letter endings, and reject a
        // one-letter ending, a seven-letter ending, a missing part and a space.
        foreach (var ok in new[] { "a@b.com", "first.last@mail.example.org", "x-y_z@sub.domain.de", "n@[10.0.0.1]" })
        {
            Assert.True(RegisteredPanel.IsEmail(ok), ok);
        }
        foreach (var bad in new[] { "", "plain", "a@b", "@b.com", "a@b.c", "a b@c.com", "a@b.toolong" })
        {
            Assert.False(RegisteredPanel.IsEmail(bad), bad);
        }
    }

    [Fact]
    public void Rule_LanguageFallback()
    {
        Harness.Start(server: false, prefs: Prefs("LanguageFlag=Italian"));
        Assert.Equal("Italia", Tip("Italian"));
        Harness.Do("wait 0.1");
        // The flag is set directly, bypassing Start's check. The trackable lookup then returns
        // null and leaves the flag, but the text lookup falls back to English and rewrites the
        // flag.
        UnityEngine.PlayerPrefs.SetString("LanguageFlag", "Klingon");
        Assert.Null(ReadAssetData.Instances.GetDataByTrackableName("Lion"));
        Assert.Equal("Klingon", Pref("LanguageFlag"));
        Assert.Equal("Wrong password.", Tip("8"));
        Assert.Equal("English", Pref("LanguageFlag"));
        // An unknown text ID gives null rather than a fallback.
        Assert.Null(Tip("no-such-id"));
    }

    [Fact]
    public void Rule_PrefsDefaults()
    {
        // An empty flag is replaced by English. Without mute prefs, music plays, neither mute
        // marker shows, and clicks make sound.
        Harness.Start(prefs: Prefs("LanguageFlag="));
        Harness.Do("wait 0.1");
        Assert.Equal("English", Pref("LanguageFlag"));
        Assert.Null(Pref("hadLogin"));
        Assert.Contains("audio=playing", Harness.Show("BGMusic"));
        Assert.False(Active("music_Open") || Active("voice_Open"));
        Assert.Contains("ClickAudioSource play", Harness.Do("click Btn_Agree", "click m_CloseBtn", "wait 0.2"));
    }
}
