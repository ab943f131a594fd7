// MainScene as Player builds it (stand-in for the Unity scene file): menu, sign-in dialogs, settings, tips, on a 1920x1080 canvas.
using UnityEngine;
using UnityEngine.UI;
using static Player.Scenes.Build;

namespace Player.Scenes
{
    /// <summary>
    /// Builds the whole MainScene hierarchy in code. Cross-references between panels are set by
    /// assigning the same GameObject to fields on several components, so a panel that is wired but
    /// never placed under Manager would not appear in the scene.
    /// </summary>
    public static class MainSceneBuilder
    {
        public static void Build()
        {
            // Uses the shared Build helpers; the EventSystem has to exist for any of the buttons,
            // toggles or inputs below to receive clicks.
            EventSystem();
            var canvas = Canvas().transform;
            Go("ReadAssetData", canvas).AddComponent<ReadAssetData>();
            // Kept in a local so that Manager can be handed to it further down.
            var init = Go("InitData", canvas).AddComponent<InitData>();

            var judgment = UI("Judgment", canvas).gameObject.AddComponent<Judgment>();
            judgment.Toggle_on = Toggle("Toggle_on", judgment.transform, -880, -490);
            judgment.Toggle_Off = Toggle("Toggle_Off", judgment.transform, -800, -490);
            // One ToggleGroup on the Judgment object holds both toggles, so turning one on turns
            // the other off.
            judgment.Toggle_on.group = judgment.Toggle_Off.group = judgment.gameObject.AddComponent<ToggleGroup>();
            judgment.SureBtn = Btn("SureBtn", judgment.transform, -680, -490);

            var test = UI("Test", canvas).gameObject.AddComponent<Test>();
            // The lambda captures `test`, so the click calls GotoScene on this Test instance with
            // "ARScene".
            Button("GotoARScene", test.transform, 860, -490).onClick.AddListener(() => test.GotoScene("ARScene"));

            var manager = UI("Manager", canvas).gameObject;
            // Manager is deactivated before any of its scripts are added, so their Awake/Start
            // wait until something activates it; InitData is handed the reference on the next
            // line.
            manager.SetActive(false);
            init.Manager = manager;
            var msm = manager.AddComponent<MainSceneManager>();
            var login = manager.AddComponent<LoginPanel>();
            var forgot = manager.AddComponent<ForgotPasswordPanel>();

            var bg = UI("Background", manager.transform).gameObject.AddComponent<BGSetting>();
            var images = new RectTransform[8];
            // Eight decorative images in four rows of two: even i goes left (x -860), odd i goes
            // right (x 860), and integer division pairs the rows, e.g. i=0,1 → y 400, i=2,3 → 200,
            // i=4,5 → 0, i=6,7 → -200.
            for (int i = 0; i < 8; i++)
            {
                var im = Image("image" + (i + 1), bg.transform, i % 2 == 0 ? -860 : 860, 400 - i / 2 * 200, 120, 120);
                // Turning off raycasting keeps these decorations from swallowing taps meant for
                // the buttons under them.
                im.raycastTarget = false;
                images[i] = im.rectTransform;
            }
            (bg.image1, bg.image2, bg.image3, bg.image4, bg.image5, bg.image6, bg.image7, bg.image8) =
                (images[0], images[1], images[2], images[3], images[4], images[5], images[6], images[7]);
            var title = Text("Title", manager.transform, "AR Cards", 0, 440, 800, 120);
            title.raycastTarget = false;
            title.gameObject.AddComponent<Gradient>();

            // LoginAndRegisterPanel is left active and MainBtnPanel is hidden, so the scene opens
            // on the register/sign-in choice.
            var lar = UI("LoginAndRegisterPanel", manager.transform).gameObject;
            msm.Btn_Register = Btn("Btn_Register", lar.transform, -300, -300);
            msm.BtnSignIn = Btn("BtnSignIn", lar.transform, -100, -300);
            msm.mBtnSetting = Btn("mBtnSetting", lar.transform, 100, -300);
            // Kept as a Button component, unlike its neighbours, which Btn returns as GameObjects.
            msm.BtnSignIn_AR = Button("BtnSignIn_AR", lar.transform, 300, -300);
            var mainBtns = UI("MainBtnPanel", manager.transform).gameObject;
            msm.btn_AR = Btn("btn_AR", mainBtns.transform, 0, -120, 240, 100);
            msm.BtnSetting = Btn("BtnSetting", mainBtns.transform, 300, -120);
            mainBtns.SetActive(false);
            // The tip text starts at scale zero inside an inactive panel, so it is invisible until
            // both are changed.
            var tipPanel = UI("Tip", manager.transform);
            msm.tip = Text("tip", tipPanel, "Sign in first", 0, 200, 400, 80).rectTransform;
            msm.tip.localScale = Vector3.zero;
            tipPanel.gameObject.SetActive(false);

            var legal = UI("LegalInformationPanel", manager.transform).gameObject;
            var svc = legal.AddComponent<ScrollViewControl>();
            svc.s1 = Image("Scroll", legal.transform, 0, 60, 1000, 600).gameObject.AddComponent<ScrollRect>();
            svc.r1 = Image("Scrollbar", legal.transform, 540, 60, 40, 600).gameObject.AddComponent<Scrollbar>();
            // The agree button closes its own panel: the lambda passes `legal` to the LoginPanel
            // component.
            Button("Btn_Agree", legal.transform, 0, -330).onClick.AddListener(() => login.CloseLegalInformationPanel(legal));
            legal.SetActive(false);

            var lang = UI("SelectLanguagePanel", manager.transform).gameObject;
            var slp = lang.AddComponent<SelectLanguagePanel>();
            // Six toggles in one row at y 100, x from -500 to 500 in steps of 200; each carries a
            // Label whose textID is the last argument.
            slp.m_English_Toggle = LangToggle("m_English_Toggle", lang.transform, -500, "America");
            slp.m_China_Toggle = LangToggle("m_China_Toggle", lang.transform, -300, "China");
            slp.m_French_Toggle = LangToggle("m_French_Toggle", lang.transform, -100, "France");
            slp.m_German_Toggle = LangToggle("m_German_Toggle", lang.transform, 100, "Germany");
            slp.Italian_Toggle = LangToggle("Italian_Toggle", lang.transform, 300, "Italian");
            slp.m_Spanish_Toggle = LangToggle("m_Spanish_Toggle", lang.transform, 500, "Spain");
            // One group for all six toggles makes them behave as a single choice.
            var group = lang.AddComponent<ToggleGroup>();
            foreach (var t in new[] { slp.m_English_Toggle, slp.m_China_Toggle, slp.m_French_Toggle, slp.m_German_Toggle, slp.Italian_Toggle, slp.m_Spanish_Toggle })
            {
                t.group = group;
            }
            slp.m_CloseBtn = Btn("m_CloseBtn", lang.transform, 0, -250);
            lang.SetActive(false);

            var loginPanel = UI("LoginPanel", manager.transform).gameObject;
            // The frame is only a backdrop; with raycasting off, taps reach the inputs and buttons
            // drawn over it.
            Image("Frame", loginPanel.transform, 0, 0, 900, 700).raycastTarget = false;
            // Chained assignments give LoginPanel and ForgotPasswordPanel the same panel objects,
            // so a change to either field's target affects both scripts.
            login.MainBtnPanel = forgot.MainBtnPanel = mainBtns;
            login.LoginAndRegisterPanel = forgot.LoginAndRegisterPanel = lar;
            login.LegalInformationPanel = legal;
            login.SelectLanguagePanel = lang;
            // The one login panel is shared by three components under three field names.
            login.mLoginPanel = msm.LoginPanel = forgot.LoginPanel = loginPanel;
            login._email = Input("_email", loginPanel.transform, 0, 150);
            login._pwd = Input("_pwd", loginPanel.transform, 0, 50);
            login.mBtn_Login = Btn("mBtn_Login", loginPanel.transform, -100, -100);
            login.mBtn_Back = Btn("mBtn_Back", loginPanel.transform, 100, -100);
            login.Btn_GorgotPassword = Button("Btn_GorgotPassword", loginPanel.transform, 0, -200);
            loginPanel.SetActive(false);

            var reg = UI("RegisterPanel", manager.transform).gameObject;
            var rp = reg.AddComponent<RegisteredPanel>();
            Image("Frame", reg.transform, 0, 0, 1200, 900).raycastTarget = false;
            rp.RegisterPanel = msm.RegisterPanel = forgot.RegisterPanel = reg;
            // The Dropdown is given a child Text as its caption, so the current choice shows in
            // that label.
            rp._controy = Image("_controy", reg.transform, 0, 330, 300, 60).gameObject.AddComponent<Dropdown>();
            rp._controy.captionText = Text("Label", rp._controy.transform, "", 0, 0, 300, 60);
            rp.btn_Select_Email = Btn("btn_Select_Email", reg.transform, -200, 250);
            rp.btn_Select_Phone = Btn("btn_Select_Phone", reg.transform, 200, 250);
            // Only the email button's checkmark starts visible, matching regist_ByEmail being left
            // active while regist_ByPhone is deactivated below.
            Image("Checkmark", rp.btn_Select_Email.transform, -100, 0, 40, 40);
            Image("Checkmark", rp.btn_Select_Phone.transform, -100, 0, 40, 40).gameObject.SetActive(false);
            rp.Btn_Back = Btn("Btn_Back", reg.transform, 480, 380);
            var byEmail = rp.regist_ByEmail = UI("regist_ByEmail", reg.transform).gameObject;
            rp._email = Input("_email", byEmail.transform, 0, 150);
            rp._pwd = Input("_pwd", byEmail.transform, 0, 50);
            rp.mBtn_Register = Btn("mBtn_Register", byEmail.transform, 0, -150);
            var byPhone = rp.regist_ByPhone = UI("regist_ByPhone", reg.transform).gameObject;
            var bp = byPhone.AddComponent<regist_ByPhonePanel>();
            bp.RegisterPanel = reg;
            bp.phoneNum = Input("phoneNum", byPhone.transform, 0, 150);
            bp._pwd = Input("_pwd", byPhone.transform, 0, 50);
            bp.inputcode = Input("inputcode", byPhone.transform, -150, -50);
            bp.btn_GetCode = Button("btn_GetCode", byPhone.transform, 200, -50).gameObject;
            // Image_Gray and timeleft sit at the same spot as btn_GetCode (200, -50), drawn over
            // it in creation order; the gray image starts hidden.
            bp.Image_Gray = Image("Image_Gray", byPhone.transform, 200, -50, 160, 60).gameObject;
            bp.Image_Gray.SetActive(false);
            // The last argument is stored as a TextlanguageSet textID, not shown as text.
            bp.timeleft = Label("timeleft", byPhone.transform, 200, -50, "36");
            bp.mBtn_Register = Btn("mBtn_Register", byPhone.transform, 0, -200);
            byPhone.SetActive(false);
            reg.SetActive(false);

            var fp = UI("ForgortPwdPanel", manager.transform).gameObject;
            forgot.ForgortPwdPanel = login.ForgortPwdPanel = fp;
            forgot.email = Input("email", fp.transform, 0, 300);
            forgot.BtnSubmit_ToGetCode = Button("BtnSubmit_ToGetCode", fp.transform, 300, 300).gameObject;
            // Same overlay layout as the phone panel, here at (300, 300) over BtnSubmit_ToGetCode.
            forgot.Image_Gray = Image("Image_Gray", fp.transform, 300, 300, 160, 60).gameObject;
            forgot.Image_Gray.SetActive(false);
            forgot.timeleft = Label("timeleft", fp.transform, 300, 300, "36");
            // SetNewPWD is a child of ForgortPwdPanel, so it can only show while that panel is
            // active.
            forgot.SetNewPWD = UI("SetNewPWD", fp.transform).gameObject;
            forgot.scode = Input("scode", forgot.SetNewPWD.transform, 0, 150);
            forgot.newMail = Input("newMail", forgot.SetNewPWD.transform, 0, 50);
            forgot.newPwd = Input("newPwd", forgot.SetNewPWD.transform, 0, -50);
            forgot.BtnSubmit_ToSetNewPWD = Btn("BtnSubmit_ToSetNewPWD", forgot.SetNewPWD.transform, 0, -200);
            forgot.Btn_Back = Btn("Btn_Back", fp.transform, 0, -350);
            fp.SetActive(false);

            // Active at scale 0 (shown by its buttons): its Start applies the saved music switch as the scene opens.
            var set = UI("SettingPanel", manager.transform).gameObject;
            var sp = set.AddComponent<SettingPanel>();
            // The panel stays active and is hidden only by scale zero, so its scripts are not held
            // back by its own active flag.
            set.transform.localScale = Vector3.zero;
            sp.mSettingPanel = msm.SettingPanel = set;
            sp.btn_Close = Btn("btn_Close", set.transform, 300, 250);
            sp.Btn_On_Off_music = Btn("Btn_On_Off_music", set.transform, -150, 0);
            sp.Btn_On_Off_Voice = Btn("Btn_On_Off_Voice", set.transform, 150, 0);
            sp.music_Open = Image("music_Open", sp.Btn_On_Off_music.transform, 0, 60, 40, 40).gameObject;
            sp.voice_Open = Image("voice_Open", sp.Btn_On_Off_Voice.transform, 0, 60, 40, 40).gameObject;

            var tips = UI("Tips", manager.transform).gameObject;
            // One Tips object is shared by four components under four different field names.
            login.TipPanel = forgot.Tips = rp.RegisterSuccess = bp.TipPanel = tips;
            // The three tips are stacked at y 300, 0 and -300, each created at scale zero by Tip.
            login.Success = Tip("Success", tips.transform, 300);
            var sl = Tip("Success_Login", tips.transform, 0);
            // Btn_Login lives inside the Success_Login tip, so it only shows when that tip is
            // scaled up.
            forgot.Btn_Login = Btn("Btn_Login", sl.transform, 0, -60);
            login.Fail = Tip("Fail", tips.transform, -300);
            tips.SetActive(false);

            sp.BGMusicAudioSource = Audio("BGMusic", null, "Audio/BGMusic", true);
            sp.BGMusicAudioSource.loop = true;
        }

        /// <summary>
        /// A shorthand for Button that returns its GameObject, with a 160x60 default size.
        /// </summary>
        static GameObject Btn(string name, Transform parent, float x, float y, float w = 160, float h = 60)
        {
            return Button(name, parent, x, y, w, h).gameObject;
        }

        /// <summary>
        /// Makes a non-clickable 160x60 text with empty content, whose TextlanguageSet carries `id`
        /// as its textID.
        /// </summary>
        static Text Label(string name, Transform parent, float x, float y, string id)
        {
            var t = Text(name, parent, "", x, y, 160, 60);
            t.raycastTarget = false;
            t.gameObject.AddComponent<TextlanguageSet>().textID = id;
            return t;
        }

        /// <summary>
        /// Places a toggle at y 100 with its language label 60 units below it.
        /// </summary>
        static Toggle LangToggle(string name, Transform parent, float x, string id)
        {
            var t = Toggle(name, parent, x, 100);
            Label("Label", t.transform, 0, -60, id);
            return t;
        }

        /// <summary>
        /// A 700x200 image with a text line near its top, created at scale zero so it stays hidden
        /// until scaled up.
        /// </summary>
        static GameObject Tip(string name, Transform parent, float y)
        {
            var go = Image(name, parent, 0, y, 700, 200).gameObject;
            Text("Text", go.transform, "", 0, 40, 680, 80).raycastTarget = false;
            go.transform.localScale = Vector3.zero;
            return go;
        }
    }
}
