// Jobs 15 (Ostrich), 16 (Elephant) and the game parts of 20 and 21, through Player's scene builders and commands.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Harness;

/// <summary>
/// Drives the Ostrich runner and Elephant balance scenes by loading a scene through Harness.Scene,
/// timing "wait" commands against movement rates, and then reading Unity objects directly
/// (transforms, fill amounts, Animator speed) alongside captured log lines. The helpers assume five
/// lanes at local x -0.2 to 0.2 in 0.1 steps and a starting run speed of 0.8 units per second.
/// SteerToFirst searches seeds for a first floor with a suitable lead item and steers to its lane;
/// PassThenOff then runs through that item and moves aside. Hit calls MeetAlphabet directly to
/// score a letter without steering.
/// </summary>
public class OstrichElephantTests
{
    /// <summary>
    /// Valid only after an Ostrich scene has loaded.
    /// </summary>
    static OstrichRunningSceneManager M => OstrichRunningSceneManager._Instance;
    static Transform Runner => GameObject.Find("Ostrich").transform;
    static Transform Elephant => GameObject.Find("elephant").transform;
    /// <summary>
    /// Invariant culture keeps a dot decimal separator; for example, 1.234 gives "wait 1.23".
    /// </summary>
    static string W(float s) => FormattableString.Invariant($"wait {s:0.00}");
    /// <summary>
    /// Maps local x to lanes 0–4: -0.2 gives round(-2)+2 = 0, and 0.1 gives 3. Lane 2 is the
    /// centre, where the runner starts.
    /// </summary>
    static int Lane(Transform t) => Mathf.RoundToInt(t.localPosition.x * 10) + 2;
    /// <summary>
    /// Only letter items can be wrong; obstacles never are.
    /// </summary>
    static bool Wrong(Transform t) => t.tag == "alphabet" && t.GetComponent<Alphabet>().AlphabetNum != M.randomA_Text.text;

    // A floor's items (letters and obstacles), nearest first.
    static List<Transform> Items(int floor = 1)
    {
        Transform f = M.BackgroundPrefab[floor];
        // Sorted by world z, so index 0 is the nearest item.
        return Enumerable.Range(0, f.childCount).Select(f.GetChild).Where(t => t.tag == "alphabet" || t.tag == "obstacles").OrderBy(t => t.position.z).ToList();
    }

    // A new Ostrich run whose first floor has a lane led by an item that passes the check; the runner
    // steers to that lane by buttons.
    static Transform SteerToFirst(Func<Transform, bool> pick)
    {
        Transform item = null;
        // Starts at the Scene default seed 7 and tries the next seed until some lane's lead item
        // passes the check.
        for (int seed = 7; item == null; seed++)
        {
            Scene("Ostrich", false, seed);
            // Items is sorted by z, so each group's first element is the nearest item in that lane
            // and nothing stands before it.
            item = Items().GroupBy(Lane).Select(g => g.First()).Where(pick).OrderBy(t => t.position.z).FirstOrDefault();
        }
        int lane = Lane(item);
        // One click per lane from the centre; for example, lane 0 takes two left clicks and lane 4
        // two right clicks.
        Harness.Do(Enumerable.Repeat(lane < 2 ? "click m_LeftBtn" : "click m_RightBtn", Math.Abs(lane - 2)).ToArray());
        return item;
    }

    // Runs just past z, then steps off the lanes with A so nothing more is hit.
    static string PassThenOff(float z) => Harness.Do(W((z + 0.08f - Runner.position.z) / 0.8f), "key A 10", "wait 0.6");

    /// <summary>
    /// Health fraction, where 1 is full and 0 ends the run.
    /// </summary>
    static float Fill() => M.image_Blood.fillAmount;

    /// <summary>
    /// A throwaway object carrying the letter, so a score or a penalty needs no steering.
    /// </summary>
    static void Hit(string letter)
    {
        var go = new GameObject("hit");
        go.AddComponent<Alphabet>().AlphabetNum = letter;
        M.MeetAlphabet(go);
    }

    [Fact]
    public void Ostrich_TargetLetterScores()
    {
        var item = SteerToFirst(t => t.tag == "alphabet" && !Wrong(t));
        string o = PassThenOff(item.position.z);
        // The log lines for a target-letter hit and its particle effect are expected.
        Assert.Contains("碰到目标字母", o);
        Assert.Contains("m_Particl_Right play", o);
        Assert.Contains("text=\"1\"", Harness.Show("score_Text"));
        Assert.Equal(M.randomA_Text.text, M.randomA_Text.transform.GetChild(0).name);
        // The target display and floor 0's nearest item are both expected to be the target letter.
        Assert.Equal(M.randomA_Text.text, Items(0)[0].name);
    }

    [Fact]
    public void Ostrich_WrongLetterCostsAQuarter()
    {
        var item = SteerToFirst(Wrong);
        string o = PassThenOff(item.position.z);
        Assert.Contains("碰到目标错误字母3", o);
        Assert.Contains("m_Particl_Wrong play", o);
        // One wrong letter leaves 0.75 of health.
        Assert.Equal(0.75f, Fill(), 3);
        Assert.Contains("active=False", Harness.Show("FailPanel"));
    }

    [Fact]
    public void Ostrich_ObstacleEndsRun_RestartAndBack()
    {
        var item = SteerToFirst(t => t.tag == "obstacles");
        // Scoring a point first makes the restart's reset of the score to "0" observable.
        Hit(M.randomA_Text.text);
        string o = PassThenOff(item.position.z) + Harness.Do("wait 3");
        Assert.Contains("碰到障碍物 \n", o.Replace("\r", ""));
        Assert.Contains("[anim] Ostrich middle", o);
        Assert.Equal(0f, Fill(), 3);
        Assert.Contains("Frame active=True pos=(0,0) scale=(1,1,0)", Harness.Show("FailPanel/Frame"));
        float z = Runner.position.z;
        Harness.Do("wait 1");
        // After the obstacle the runner stays still.
        Assert.Equal(z, Runner.position.z);
        o = Harness.Do("click m_Btn_ReStart", "wait 0.5");
        Assert.Equal("0", M.score_Text.text);
        Assert.Contains("[anim] Ostrich run", o);
        Assert.Contains("active=False", Harness.Show("FailPanel"));
        Assert.Equal(1f, Fill(), 3);
        // After restart it runs again: 0.5 s at 0.8 per second is about 0.4.
        Assert.InRange(Runner.position.z - z, 0.3f, 0.45f);
        o = Harness.Do("click m_Btn_Back", "wait 3");
        Assert.Contains("[scene] Loading", o);
        Assert.Contains("[scene] ARScene", o);
    }

    [Fact]
    public void Ostrich_LanesByButtonAndKey_Jump()
    {
        Scene("Ostrich");
        Harness.Do("click m_LeftBtn", "wait 0.3");
        // One left step moves to -0.1, and D pressed twice moves two lanes right to 0.1.
        Assert.Equal(-0.1f, Runner.localPosition.x, 3);
        Harness.Do("key D 2");
        Assert.Equal(0.1f, Runner.localPosition.x, 3);
        Assert.Contains("[anim] Ostrich jump", Harness.Do("key Space"));
        Assert.Contains("[audio] ClickAudioSource play", Harness.Do("click m_JumpBtn"));
        Assert.Contains("anim=jump", Harness.Show("Ostrich"));
    }

    [Fact]
    public void Ostrich_FloorsComeRoundWithTheTarget()
    {
        Scene("Ostrich");
        // Ten A presses move the runner to the left edge, clear of items, while the floors
        // advance.
        Harness.Do("key A 10", "wait 1.2");
        Transform f0 = M.BackgroundPrefab[0], f1 = M.BackgroundPrefab[1];
        Assert.Equal(new Vector3(0, 0, 8), f0.localPosition);
        Assert.Equal(9, Items(0).Count);
        Assert.Equal(M.randomA_Text.text, Items(0)[0].name);
        Harness.Do("wait 5.5");
        Assert.Equal(new Vector3(0, 0, 12), f1.localPosition);
        Assert.Equal(new Vector3(0, 0, 8), f0.localPosition);
    }

    [Fact]
    public void Ostrich_SkyScrolls()
    {
        Scene("Ostrich");
        float z = GameObject.Find("Sky").transform.localPosition.z;
        Harness.Do("wait 2");
        // The sky moves back 0.05 per second, so 2 s gives -0.1.
        Assert.Equal(z - 0.1f, GameObject.Find("Sky").transform.localPosition.z, 3);
    }

    [Fact]
    public void Ostrich_HealthAfterEachWrongLetter()
    {
        Scene("Ostrich");
        Harness.Do("key A 10");
        for (int i = 1; i <= 4; i++)
        {
            Assert.Contains("active=False", Harness.Show("FailPanel"));
            Hit("?");
            Harness.Do("wait 0.6");
            // Each wrong hit removes 0.25: 0.75, 0.5, 0.25, then 0, when the fail panel opens.
            Assert.Equal(1 - 0.25f * i, Fill(), 3);
        }
        Assert.Contains("FailPanel active=True", Harness.Show("FailPanel"));
        Assert.Contains("[scene] Loading", Harness.Do("wait 2", "click m_FailBtn_Back", "wait 0.2"));
    }

    [Fact]
    public void Ostrich_LaneBounds()
    {
        Scene("Ostrich");
        // Lanes clamp at ±0.2 however many extra clicks arrive.
        Harness.Do("click m_LeftBtn", "click m_LeftBtn", "click m_LeftBtn", "wait 0.3");
        Assert.Equal(-0.2f, Runner.localPosition.x, 3);
        Harness.Do("click m_RightBtn", "click m_RightBtn", "click m_RightBtn", "click m_RightBtn", "click m_RightBtn", "wait 0.3");
        Assert.Equal(0.2f, Runner.localPosition.x, 3);
    }

    [Fact]
    public void Ostrich_SpeedStepsAfter60And120Seconds()
    {
        Scene("Ostrich");
        Harness.Do("key A 10");
        var anim = GameObject.Find("Ostrich").GetComponent<Animator>();
        // At game time 1 s, 61 s and 121 s the distance per second is 0.8, 1.1 and 1.5, and the
        // Animator speed is 1, 1.5 and 2.
        foreach (var (at, speed, animSpeed) in new[] { (1, 0.8f, 1f), (61, 1.1f, 1.5f), (121, 1.5f, 2f) })
        {
            // Waits until that game time is reached.
            Harness.Do(W(at - Time.time));
            Hit(M.randomA_Text.text);
            float z = Runner.position.z;
            Harness.Do("wait 1");
            Assert.Equal(speed, Runner.position.z - z, 2);
            Assert.Equal(animSpeed, anim.speed);
        }
    }

    [Fact]
    public void Elephant_CountdownWanderTimerFallRetryBack()
    {
        Scene("Elephant");
        // The countdown shows 3, 2, 1, then go, one step per second, with the elephant starting at
        // z 0.2.
        Assert.Contains("sprite=time_3", Harness.Do("wait 0.3", "show timeImage"));
        foreach (var s in new[] { "time_2", "time_1", "time_go" })
        {
            Assert.Contains("sprite=" + s, Harness.Do("wait 1", "show timeImage"));
        }
        Assert.Equal(0.2f, Elephant.localPosition.z, 3);
        string o = Harness.Do("wait 2.5");
        // Newlines are normalised so the plain "forward" line is told apart from "forwardDown"
        // whatever the line ending.
        Assert.Contains("[anim] Rig/elephant forward\n", o.Replace("\r", ""));
        Assert.Contains("[anim] Rig/elephant forwardDown", o);
        Assert.True(Elephant.localPosition.z > 0.4f);
        Assert.Contains("text=\"1\"", Harness.Show("m_time"));
        Assert.Contains("FailPanel active=True", Harness.Show("FailPanel"));
        // Retry resets the fail panel, the timer, the countdown and the position.
        Harness.Do("click startPlayBtn");
        Assert.Contains("active=False", Harness.Show("FailPanel"));
        Assert.Contains("text=\"0\"", Harness.Show("m_time"));
        Assert.Contains("sprite=time_3", Harness.Show("timeImage"));
        Assert.Equal(0.2f, Elephant.localPosition.z, 3);
        Assert.Contains("forwardDown", Harness.Do("wait 5.5"));
        Assert.Contains("FailPanel active=True", Harness.Show("FailPanel"));
        Assert.Contains("[scene] Loading", Harness.Do("click Btn_Back", "wait 0.2"));
    }

    [Fact]
    public void Elephant_ArrowsKeepItWithin0To04()
    {
        Scene("Elephant");
        Harness.Do("down m_RightBtn", "wait 6");
        // Holding right for 6 s stops near 0.4 without falling.
        Assert.InRange(Elephant.localPosition.z, 0.39f, 0.404f);
        Harness.Do("up m_RightBtn", "down m_LeftBtn", "wait 3");
        // Holding left for 3 s stops near 0 without falling; releasing then lets it wander and
        // fall.
        Assert.InRange(Elephant.localPosition.z, -0.004f, 0f);
        Assert.Contains("active=False", Harness.Show("FailPanel"));
        Assert.Contains("Down", Harness.Do("up m_LeftBtn", "wait 3"));
        Assert.Contains("FailPanel active=True", Harness.Show("FailPanel"));
        Assert.Contains("[scene] Loading", Harness.Do("click Btn_Back2", "wait 0.2"));
    }

    [Fact]
    public void Elephant_AfterRetryTimerRisesOneASecond()
    {
        Scene("Elephant");
        Assert.Contains("forwardDown", Harness.Do("wait 5.5"));
        Harness.Do("click startPlayBtn", "down m_LeftBtn", "wait 4.5");
        int t = int.Parse(M_time());
        Harness.Do("wait 3");
        // After retry the timer rises by 1 each second, so 3 s adds 3.
        Assert.Equal(t + 3, int.Parse(M_time()));
    }

    static string M_time() => GameObject.Find("m_time").GetComponent<UnityEngine.UI.Text>().text;

    [Fact]
    public void Elephant_GyroInstructionsThenTilt()
    {
        Scene("Elephant", true);
        // Gyro mode hides the arrow buttons, and the countdown stays collapsed until the
        // instructions are dismissed.
        Assert.Contains("active=False", Harness.Show("m_LeftBtn"));
        Harness.Do("wait 2");
        Assert.Contains("scale=(0,0,0)", Harness.Show("timeImage"));
        Harness.Do("click m_InstroduceBtn", "tilt -0.5 0 0", "wait 0.2");
        Assert.Contains("active=False", Harness.Show("m_InstroduceBtn"));
        float z = GameObject.Find("Rig").transform.position.z;
        string o = Harness.Do("wait 5");
        // A -0.5 tilt moves the rig back more than 0.2 in 5 s, and it falls backward.
        Assert.True(GameObject.Find("Rig").transform.position.z < z - 0.2f);
        Assert.Contains("[anim] Rig/elephant backDown", o);
        Assert.Contains("FailPanel active=True", Harness.Show("FailPanel"));
    }

    [Fact]
    public void Elephant_CameraTurnsAndZoomsWithOneFinger()
    {
        Scene("Elephant");
        // A one-finger drag of 40 px across in four moves and 30 px down in three moves is
        // expected to leave rotation (10,80,0) and field of view 30.
        Harness.Do("touch 960 300", "move 40 0 4", "move 0 30 3", "release");
        string s = Harness.Show("Main Camera");
        Assert.Contains("rot=(10,80,0)", s);
        Assert.Contains("fov=30", s);
    }
}
