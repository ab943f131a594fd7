// Tests of ARScene (jobs 11-14, the AR parts of 20 and 21, the AR rules) through Player's ARScene builder and commands.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Vuforia;
using Xunit;

public class ARSceneTests
{
    // From the menu's test button into ARScene, in the given saved language; past the guide unless a first start.
    static string AR(string language = "English", bool firstStart = false)
    {
        // The language and guide flag are written before the click because the scene is only
        // entered then; "wait 2" lets the load finish before the [scene] line is checked.
        Harness.Start();
        PlayerPrefs.SetString("LanguageFlag", language);
        if (!firstStart)
        {
            // Leaving fistOpenAPP unset is what makes the guide panel appear, as Job12 checks.
            PlayerPrefs.SetInt("fistOpenAPP", 1);
        }
        string o = Harness.Do("click GotoARScene", "wait 2");
        Assert.Contains("[scene] ARScene", o);
        return o;
    }

    /// <summary>
    /// Card targets are root objects named after the card; First throws if the scene has none of
    /// that name.
    /// </summary>
    static Transform Target(string card) => SceneManager.GetActiveScene().GetRootGameObjects().First(g => g.name == card).transform;

    /// <summary>
    /// 1 while a card is tracked and its model sits on the card, 2 while the model is in the
    /// viewer, as the Rule tests assert.
    /// </summary>
    static int Status => ARSceneManager._Instances.ARModelStatus;

    [Fact]
    public void Job11_FoundCardShowsDetailsVoiceAndGame()
    {
        AR();
        string o = Harness.Do("track Lion found", "wait 0.6");
        Assert.Contains("Trackable Lion found", o);
        Assert.Contains("[audio] NativeAudioName play lion_en", o);
        Assert.Contains("[audio] BGMusic pause", o);
        Assert.Contains("text=\"Lion\"", Harness.Show("titleText"));
        Assert.Contains("active=True", Harness.Show("Btn_game"));
        // A tap at the screen centre hits the model on the card and plays its Act animation; the
        // Introduce panel then slides in to x -277, and closing it returns it to x 310.
        Assert.Contains("[anim] Lion/Lion Act", Harness.Do("tap 960 540", "wait 0.6"));
        Assert.Contains("pos=(-277,0)", Harness.Show("Introduce"));
        Assert.Contains("[audio] NativeAudioName play lion_en", Harness.Do("click BtnPlayVoice", "wait 0.2"));
        Harness.Do("click Btn_CloseDetail", "wait 0.5");
        Assert.Contains("pos=(310,0)", Harness.Show("Introduce"));
        // The game button goes through the Loading scene into the card's own game scene, so 3 s
        // are waited for both loads.
        o = Harness.Do("click Btn_game", "wait 3");
        Assert.Contains("[scene] Loading", o);
        Assert.Contains("[scene] Lion", o);
    }

    [Fact]
    public void Job11_FoundCardSpeaksTheSavedLanguage()
    {
        AR("France");
        string o = Harness.Do("track Elephant found", "wait 0.6");
        // The expected title and description come from the French rows themselves, matched by the
        // card's trackable name, rather than from literal strings.
        var row = DataElementHolder.Instances.allModelData_France.First(r => r.m_trackableName == "Elephant");
        Assert.Contains("text=\"" + row.m_modelName + "\"", Harness.Show("titleText"));
        Assert.Contains("text=\"" + row.m_modelDesc + "\"", Harness.Show("DescText"));
        Assert.Contains("[audio] NativeAudioName play elephant_fr", o);

        // An empty saved language still gives the English title and a shown game button, with no
        // error logged.
        AR("");
        o = Harness.Do("track Lion found", "wait 0.6");
        Assert.DoesNotContain("[error]", o);
        Assert.Contains("text=\"Lion\"", Harness.Show("titleText"));
        Assert.Contains("active=True", Harness.Show("Btn_game"));
    }

    [Fact]
    public void Job11_LostCardGoesToTheViewerAndBackToMenu()
    {
        AR();
        Harness.Do("track Lion found", "wait 0.6");
        Assert.Contains("Trackable Lion lost", Harness.Do("track Lion lost", "wait 0.6"));
        // On loss the model moves off the card target into the viewer camera's ModelParent.
        Assert.Contains("children=Lion", Harness.Show("ModelParent"));
        Assert.Equal(0, Target("Lion").childCount);
        Assert.Contains("[anim] Camera_ShowModel/ModelParent/Lion Act", Harness.Do("tap 960 540", "wait 0.2"));
        // A drag of 30, -30 in three steps leaves the viewer at fov 90 and turns the model to yaw
        // 324.
        Harness.Do("touch 960 540", "move 30 -30 3", "release");
        Assert.Contains("fov=90", Harness.Show("Camera_ShowModel"));
        Assert.Contains("rot=(0,324,0)", Harness.Show("ModelParent/Lion/Model"));
        // Two fingers moved together by 60 shift ModelParent/Lion away from the origin.
        Harness.Do("touch2 900 540 1020 540", "move 60 0 3", "release");
        Assert.DoesNotContain("pos=(0,0,0)", Harness.Show("ModelParent/Lion"));
        Assert.Contains("[scene] MainScene", Harness.Do("click BtnBack", "wait 3"));
    }

    [Fact]
    public void Job12_GuideAtFirstStartOnlyWithSwipesAndButton()
    {
        AR(firstStart: true);
        Assert.Contains("active=True", Harness.Show("mGuidePanel"));
        // The flag is saved as soon as the guide shows, so a later entry skips the guide, as the
        // end of this test checks.
        Assert.Contains("fistOpenAPP=1", Harness.Do("prefs"));
        // A leftward swipe of 400 moves the pages one place (page1 to x -2000, page2 to 0) and the
        // lit dot follows; swiping back lights dot1 again.
        Harness.Do("swipe -400 0", "wait 0.4");
        Assert.Contains("pos=(-2000,0)", Harness.Show("page1"));
        Assert.Contains("pos=(0,0)", Harness.Show("page2"));
        Assert.Contains("sprite=dot_on", Harness.Show("dot2"));
        Assert.Contains("sprite=dot_off", Harness.Show("dot1"));
        Harness.Do("swipe 400 0", "wait 0.4");
        Assert.Contains("sprite=dot_on", Harness.Show("dot1"));
        // Btn_Guid hides the open guide and, pressed again, reopens it; after 0.8 s its scale has
        // reached (1,1,1).
        Harness.Do("click Btn_Guid", "wait 0.6");
        Assert.Contains("active=False", Harness.Show("mGuidePanel"));
        Harness.Do("click Btn_Guid", "wait 0.8");
        Assert.Contains("active=True", Harness.Show("mGuidePanel"));
        Assert.Contains("scale=(1,1,1)", Harness.Show("mGuidePanel"));
        Harness.Do("click BtnBack", "wait 3", "click GotoARScene", "wait 2");
        Assert.Contains("active=False", Harness.Show("mGuidePanel"));
    }

    [Fact]
    public void Job13_FactoryTargetsCameraSwitchAndFocus()
    {
        string o = AR();
        // Entering AR logs the factory setup, installs the Vuforia factory and starts continuous
        // autofocus.
        Assert.Contains("Setting BehaviourComponentFactory", o);
        Assert.IsType<VuforiaBehaviourComponentFactory>(BehaviourComponentFactory.Instance);
        Assert.All(new[] { "Ostrich", "Elephant", "Giraffe", "Lion", "Crocodile" }, c => Assert.NotNull(Target(c).GetComponent<ImageTargetBehaviour>()));
        Assert.Contains("[camera] focus FOCUS_MODE_CONTINUOUSAUTO", o);
        o = Harness.Do("click Btn_SwitchCamera", "wait 0.3");
        // Switching stops, deinits, inits and starts the camera in this order, and turns ARCamera
        // 180 about z for the front camera; carriage returns are dropped so the newline-joined
        // lines match on any platform.
        Assert.Contains("[camera] stop\n[camera] deinit\n[camera] init CAMERA_FRONT\n[camera] start", o.Replace("\r", ""));
        Assert.Contains("rot=(0,0,180)", Harness.Show("ARCamera"));
        o = Harness.Do("click Btn_SwitchCamera", "wait 0.3");
        Assert.Contains("[camera] init CAMERA_BACK", o);
        Assert.Contains("rot=(0,0,0)", Harness.Show("ARCamera"));
        // A touch on open screen refocuses, but one that starts on the photo button does not.
        Assert.Contains("[camera] focus FOCUS_MODE_CONTINUOUSAUTO", Harness.Do("touch 960 540", "release"));
        Assert.DoesNotContain("[camera] focus", Harness.Do("touch btn_TakePhoto", "release"));
    }

    [Fact]
    public void Job14_PhotoPreviewShareAndReset()
    {
        AR();
        string file = Application.persistentDataPath + "/ARCard.jpg";
        foreach (var (button, platform) in new[] { ("mWechat", "WeChat"), ("mWechatMonet", "WeChatMoments"), ("mFaceBook", "Facebook") })
        {
            // The preview closes after each share, so each platform needs a fresh photo.
            Harness.Do("click btn_TakePhoto", "wait 0.3");
            // Each shot writes ARCard.jpg in persistentDataPath and also a copy under ARBlocks.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(file).Take(2));
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "ARBlocks", "ARBlocks.jpg")));
            Assert.Contains("active=True", Harness.Show("takePhotoAndShare"));
            Assert.Contains("active=True", Harness.Show("btns"));
            // A share button logs the platform and the saved file's path, then closes the preview.
            Assert.Contains("[share] " + platform + " " + file, Harness.Do("click " + button, "wait 0.3"));
            Assert.Contains("active=False", Harness.Show("takePhotoAndShare"));
        }
        // Btn_ReSet closes the preview without sharing.
        Harness.Do("click btn_TakePhoto", "wait 0.3", "click Btn_ReSet", "wait 0.3");
        Assert.Contains("active=False", Harness.Show("takePhotoAndShare"));
    }

    [Fact]
    public void Job20_CardModelsTurnAndScaleByTouch()
    {
        AR();
        // A drag while Lion is on the card turns its Model child; a pinch of 100 then scales that
        // child to 1.5.
        Harness.Do("track Lion found", "wait 0.6", "touch 960 540", "move 20 10 2", "release");
        Assert.DoesNotContain("rot=(0,0,0)", Harness.Show("Lion/Lion/Model"));
        Harness.Do("touch2 860 540 1060 540", "pinch 100 2", "release");
        Assert.Contains("scale=(1.5,1.5,1.5)", Harness.Show("Lion/Lion/Model"));
        foreach (string card in new[] { "Ostrich", "Crocodile" })
        {
            // For Ostrich and Crocodile the card-level model stays at scale 1.2 and unturned,
            // while the drag of 10 turns only its Model child, to yaw 348.
            Harness.Do("track " + card + " found", "wait 0.6", "touch 960 540", "move 10 10 2", "release");
            Assert.Contains("scale=(1.2,1.2,1.2) rot=(0,0,0)", Harness.Show(card + "/" + card));
            Assert.Contains("rot=(0,348,0)", Harness.Show(card + "/" + card + "/Model"));
        }
    }

    [Fact]
    public void Job21_CompleteAndRestScanPulse()
    {
        AR();
        Transform complete = GameObject.Find("Complete").transform, rest = GameObject.Find("RestScan").transform;
        var c = new List<float>();
        var r = new List<float>();
        // 16 samples taken 0.1 s apart span 1.6 s of both pulses.
        for (int i = 0; i < 16; i++)
        {
            Harness.Do("wait 0.1");
            c.Add(complete.localScale.x);
            r.Add(rest.localScale.x);
        }
        Assert.All(c, s => Assert.InRange(s, 1f, 1.2f));
        Assert.All(r, s => Assert.InRange(s, 0.5f, 0.6f));
        // The ranges alone would pass for still objects; these bounds show that Complete grew past
        // 1.1 and that RestScan swung both above 0.56 and below 0.54.
        Assert.True(c.Max() > 1.1f && r.Max() > 0.56f && r.Min() < 0.54f);
    }

    [Fact]
    public void Rule_TrackedDetectedExtendedAreFoundOtherStatusesLost()
    {
        AR();
        var lion = Target("Lion");
        var viewer = GameObject.Find("Camera_ShowModel/ModelParent").transform;
        var s = TrackableBehaviour.Status.DETECTED;
        // Found and lost statuses alternate, so every step changes the outcome and a missed update
        // fails the next check.
        foreach (var (status, found) in new[] { (s, true), (TrackableBehaviour.Status.UNKNOWN, false), (TrackableBehaviour.Status.EXTENDED_TRACKED, true),
            (TrackableBehaviour.Status.UNDEFINED, false), (TrackableBehaviour.Status.TRACKED, true), (TrackableBehaviour.Status.NOT_FOUND, false) })
        {
            lion.GetComponent<TrackableBehaviour>().SetStatus(status);
            Harness.Do("wait 0.1");
            // One child on the card or one in the viewer, never both, with ARModelStatus at 1 or 2
            // to match.
            Assert.Equal(found ? 1 : 0, lion.childCount);
            Assert.Equal(found ? 0 : 1, viewer.childCount);
            Assert.Equal(found ? 1 : 2, Status);
        }
    }

    [Fact]
    public void Rule_ModelStatusPicksTheCameraATapUses()
    {
        AR();
        Harness.Do("track Lion found", "wait 0.6");
        Assert.Equal(1, Status);
        Assert.Contains("[anim] Lion/Lion Act", Harness.Do("tap 960 540"));
        Harness.Do("track Lion lost", "wait 0.6");
        Assert.Equal(2, Status);
        Assert.Contains("[anim] Camera_ShowModel/ModelParent/Lion Act", Harness.Do("tap 960 540"));
        // Btn_backToAR sets the status back to 1 while no card is tracked, so a tap finds no model
        // to animate.
        Harness.Do("click Btn_backToAR", "wait 0.3");
        Assert.Equal(1, Status);
        Assert.DoesNotContain("[anim]", Harness.Do("tap 960 540", "wait 0.1"));
    }

    [Fact]
    public void Rule_CardWithNoRowInSavedLanguageFailsAndOthersStillWork()
    {
        AR("Italian");
        var rows = DataElementHolder.Instances.allModelData_Italian;
        var row = rows.First(x => x.m_trackableName == "Crocodile");
        // The row is taken out of the shared Italian list and put back in finally, so later tests
        // see the full data even if an assertion fails.
        rows.Remove(row);
        try
        {
            // The missing row surfaces as a logged NullReferenceException before the found
            // message, leaving the title blank and the game button hidden.
            string o = Harness.Do("track Crocodile found", "wait 0.6");
            Assert.Contains("[error]", o);
            Assert.Contains("NullReference", o);
            Assert.DoesNotContain("Trackable Crocodile found", o);
            Assert.Contains("active=False", Harness.Show("Btn_game"));
            Assert.Contains("text=\"\"", Harness.Show("titleText"));
            // The failure does not stop other cards: Lion still gets its Italian title.
            Harness.Do("track Lion found", "wait 0.6");
            Assert.Contains("text=\"Leone\"", Harness.Show("titleText"));
        }
        finally
        {
            rows.Add(row);
        }
    }
}
