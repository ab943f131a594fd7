// Jobs 17 (Giraffe), 18 (Lion), 19 (Crocodile), the game parts of 20 and their rules, through Player's scene builders and commands.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Harness;

public class GiraffeLionCrocodileTests
{
    static GiraffeGameManager G => GiraffeGameManager.Instance;
    static LionGamManager L => LionGamManager.Instance;
    static QuizzesPanel Q => QuizzesPanel._INSTANCE;
    static float X(Transform t) => t.localPosition.x;
    /// <summary>
    /// The last child of G.parent, read after a drop as the block just placed.
    /// </summary>
    static Transform LastBlock => G.parent.GetChild(G.parent.childCount - 1);

    // Once a block hangs from the hand, taps Bone001 when both the hand's x (world = the tower's) and its
    // next step's are within lo..hi (the tap's frame may move it once more), and lets the block land.
    static string Drop(float lo, float hi)
    {
        float prev = G.roomParent.position.x;
        for (int i = 0; i < 1000; i++)
        {
            Harness.Do("wait 0.02");
            // next extrapolates one frame ahead from the last two positions: x 0.10 after 0.08
            // gives 0.12.
            float x = G.roomParent.position.x, next = 2 * x - prev;
            prev = x;
            if (G.roomParent.childCount == 1 && Math.Min(x, next) >= lo && Math.Max(x, next) <= hi)
            {
                return Harness.Do("tap Bone001", "wait 1");
            }
        }
        // 1000 steps of 0.02 s give the hand 20 s to reach the window.
        throw new Exception("the hand never came over " + lo + ".." + hi);
    }

    /// <summary>
    /// Each game's back button goes through Loading to ARScene; the 3 s wait covers both loads.
    /// </summary>
    static string Back(string button)
    {
        string o = Harness.Do("click " + button, "wait 3");
        Assert.Contains("[scene] Loading", o);
        Assert.Contains("[scene] ARScene", o);
        return o;
    }

    [Fact]
    public void Job17_GiraffeStacksMissesKeepsTheBestRestartsAndGoesBack()
    {
        Scene("Giraffe");
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        // OtherBtn sets the target to 99999999, so this run ends only by a miss.
        Harness.Do("click OtherBtn", "wait 0.3");
        Assert.Equal(99999999, G.m_Target);
        // The first block lands anywhere; the second, dropped within 0.006 of the centre, stacks,
        // plays the particle effect and the collision sound, and scores 2m.
        string o = Drop(-1, 1) + Drop(-0.006f, 0.006f);
        Assert.Contains("[fx] TowerView/tower/parent/ps play", o);
        Assert.Contains("[audio] CollisionAudioSource play collision", o);
        Assert.Contains("text=\"2m\"", Harness.Show("m_score"));
        Harness.Do("wait 1");
        // A second later the tower has moved down from 50 by the same step for each of the two
        // blocks.
        Assert.Equal(50 - 2 * 0.03359374f, G.tower.anchoredPosition.y, 4);
        // A drop 0.08 to 0.15 off misses; 3.5 s later the breaking panel shows and the best score
        // of 2 is saved to the historyScore pref.
        Drop(0.08f, 0.15f);
        Harness.Do("wait 3.5");
        Assert.Contains("active=True", Harness.Show("breakingOver"));
        Assert.Contains("text=\"2m\"", Harness.Show("historyScore"));
        Assert.Contains("historyScore=2", Harness.Do("prefs"));

        // A restart with a target of 100 resets the score and leaves a single object tagged tower.
        Harness.Do("click Btn_ReStart", "wait 0.3", "click 100Btn", "wait 0.3");
        Assert.Equal(100, G.m_Target);
        Assert.Contains("text=\"0m\"", Harness.Show("m_score"));
        Assert.Single(GameObject.FindGameObjectsWithTag("tower"));
        Drop(-1, 1);
        // This miss after one block shows gameOver with 1m, while the best stays at 2m.
        Drop(-0.13f, -0.08f);
        Harness.Do("wait 3.5");
        Assert.Contains("active=True", Harness.Show("gameOver"));
        Assert.Contains("text=\"1m\"", Harness.Show("gameOverScore"));
        Assert.Contains("text=\"2m\"", Harness.Show("historyScore"));
        Back("Btn_Back2");
        // Leaving the game restores landscape.
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
    }

    // Issue 11: a block 0.0125+ left of the one below topples the tower though it is within 0.012 of the centre.
    [Fact]
    public void GiraffeStacksOnlyWithin0012OfTheBlockBelowOnEitherSide()
    {
        Scene("Giraffe");
        foreach (int side in new[] { 1, -1 })
        {
            Harness.Do("click OtherBtn", "wait 0.3");
            Drop(-1, 1);
            // The second block is set off to one side, 0.007 to 0.0115 from the centre; the third
            // goes at least 0.0125 from it, back toward the centre but still within 0.011 of it.
            Drop(side > 0 ? 0.007f : -0.0115f, side > 0 ? 0.0115f : -0.007f);
            Assert.Equal(2, G.rightRg.Count);
            float below = X(G.rightRg.Peek().transform);
            Drop(side > 0 ? -0.011f : below + 0.0125f, side > 0 ? below - 0.0125f : 0.011f);
            float x = X(LastBlock);
            // Confirms the case the header names was reached: more than 0.012 from the block
            // below, yet within 0.012 of the centre.
            Assert.True(Math.Abs(x - below) > 0.012f && Math.Abs(x) <= 0.012f, x + " on " + below);
            Assert.Equal(2, G.rightRg.Count);
            // The block is not counted, and every stacked rigidbody is made non-kinematic, so
            // physics takes over the tower.
            Assert.All(G.rightRg, rb => Assert.False(rb.isKinematic));
            Harness.Do("wait 3.5");
            Assert.Contains("active=True", Harness.Show("EndPanel"));
            Harness.Do("click Btn_ReStart", "wait 0.3");
        }
    }

    // The last block of the target is the top piece (no ordinary one is left to come), and it wins.
    [Fact]
    public void GiraffeTopsTheTowerAndShowsTheWinPanelAtTheTarget()
    {
        foreach (int target in new[] { 50, 100 })
        {
            Scene("Giraffe");
            Harness.Do("click " + target + "Btn", "wait 0.3");
            Assert.Equal(target, G.m_Target);
            // target - 2 pushes of the floor plus two real drops bring rightRg to exactly the
            // target: 48 + 2 for 50, 98 + 2 for 100.
            for (int i = 0; i < target - 2; i++)
            {
                G.rightRg.Push(G.floor);
            }
            Drop(-1, 1);
            G.pre = new Transform[0];
            Drop(-0.006f, 0.006f);
            Harness.Do("wait 3.5");
            Assert.Equal(target, G.rightRg.Count);
            Assert.Contains("active=True", Harness.Show("winGameOver"));
            Assert.Contains("text=\"" + target + "m\"", Harness.Show("historyScore"));
            // Winning saves the target itself as the best score.
            Assert.Equal(target, PlayerPrefs.GetInt("historyScore"));
        }
    }

    [Fact]
    public void Job18_LionEatsWhatFallsInReachTimesOutRestartsAndGoesBack()
    {
        // Seed 18 fixes which food falls and where, so the counts below repeat.
        Scene("Lion", seed: 18);
        Harness.Do("down m_LeftBtn", "wait 0.1", "up m_LeftBtn");
        // Holding an arrow for 0.1 s moves the lion 1.2 either way.
        Assert.Equal(-1.2f, X(L.m_Lion), 3);
        Harness.Do("down m_RightBtn", "wait 0.1", "up m_RightBtn");
        Assert.Equal(0, X(L.m_Lion), 3);
        var live = new Dictionary<GameObject, (string name, float d)>();
        var eaten = new List<string>();
        int most = 0, blackAt = -1;
        string o = "";
        // 1250 frames of 0.02 s cover 25 s of play.
        for (int i = 0; i < 1250; i++)
        {
            o += Harness.Do("wait 0.02");
            foreach (var f in live.Where(f => f.Key == null).ToList())
            {
                live.Remove(f.Key);
                // A food that vanished within 1.5 of the mouth counts as eaten; one farther away
                // is treated as missed.
                if (f.Value.d < 1.5f)
                {
                    eaten.Add(f.Value.name);
                    if (f.Value.name == "bomb")
                    {
                        Assert.False(L.canMove);
                        // Eating the bomb freezes the lion, and 15 frames (0.3 s) later its
                        // material is lion_black.
                        blackAt = i + 15;
                    }
                }
            }
            if (i == blackAt)
            {
                Assert.Equal("lion_black", L.m_Lion.GetComponentInChildren<SkinnedMeshRenderer>().material.name);
            }
            foreach (Transform f in Enumerable.Range(0, L.foodParent.childCount).Select(L.foodParent.GetChild))
            {
                // The distance is refreshed each frame, so the last value seen before a food
                // disappears decides whether it was eaten or missed.
                live[f.gameObject] = (f.name, Vector2.Distance(f.position, L.lion_Mouth.position));
            }
            most = Math.Max(most, L.foodParent.childCount);
        }
        Assert.InRange(most, 3, 6);
        Assert.Contains("bomb", eaten);
        Assert.Contains(eaten, n => n == "food_01" || n == "food_02");
        // Only food_03 and food_04 score, one point each.
        Assert.Equal(eaten.Count(n => n == "food_03" || n == "food_04"), L.score);
        Assert.True(L.score > 0);
        Assert.Contains("[anim] Lion/lion eat", o);
        Assert.Contains("[fx] Main Camera/effectVegetables play", o);
        Assert.Contains("[fx] Main Camera/EffectBomb play", o);
        foreach (var (fx, kinds) in new[] { ("effectMeat", "food_03 food_04"), ("effectVegetables", "food_01 food_02"), ("EffectBomb", "bomb") })
        {
            // Each effect plays once per eaten food of its kinds, counted by splitting the log on
            // its play line.
            Assert.Equal(eaten.Count(kinds.Split(' ').Contains), o.Split(fx + " play").Length - 1);
        }

        // After 38 s more the timer reads 0, the fail panel is open at full size and the remaining
        // food is cleared.
        Harness.Do("wait 38");
        Assert.Contains("text=\"0\"", Harness.Show("m_time"));
        Assert.Contains("active=True", Harness.Show("FailPanel"));
        Assert.Contains("scale=(1,1,0)", Harness.Show("FailPanel/Frame"));
        Assert.Equal(0, L.foodParent.childCount);
        Harness.Do("click Btn_ReStart", "wait 1.5");
        Assert.Contains("active=False", Harness.Show("FailPanel"));
        // A restart puts downTime between 58 and 59 after the 1.5 s wait, zeroes the score and
        // starts dropping food again.
        Assert.InRange(L.downTime, 58, 59);
        Assert.Equal(0, L.score);
        Assert.True(L.foodParent.childCount > 0);
        Back("Btn_Back");
    }

    [Fact]
    public void LionStaysWithinItsBoundsByArrowsAndByTilt()
    {
        Scene("Lion");
        Harness.Do("down m_LeftBtn", "wait 0.8", "up m_LeftBtn");
        // A 0.8 s hold reaches each bound: left stops between -3.7 and -3.5, right between 3.0 and
        // 3.2.
        Assert.InRange(X(L.m_Lion), -3.7f, -3.5f);
        Harness.Do("down m_RightBtn", "wait 0.8", "up m_RightBtn");
        Assert.InRange(X(L.m_Lion), 3.0f, 3.2f);
        // With the second argument true the arrow buttons are hidden and the lion moves by tilt.
        Scene("Lion", true);
        Assert.Contains("active=False", Harness.Show("m_LeftBtn"));
        // A tilt of 0.05 leaves the lion at 0, while -0.6 and 0.6 drive it to the bounds.
        Harness.Do("tilt 0.05 0 0", "wait 0.2");
        Assert.Equal(0, X(L.m_Lion));
        Harness.Do("tilt -0.6 0 0", "wait 0.4");
        Assert.InRange(X(L.m_Lion), -4.0f, -3.5f);
        Harness.Do("tilt 0.6 0 0", "wait 0.4", "tilt 0 0 0");
        Assert.InRange(X(L.m_Lion), 3.0f, 3.5f);
    }

    [Fact]
    public void Job19_CrocodileQuizRemovesTheRubbishOnTheRightAnswer()
    {
        // Seed 19 fixes the question, so the right choice and a wrong one can be found from the
        // shown numbers.
        Scene("Crocodile", seed: 19);
        // Tapping rubbish1 plays its click effect and raises bottomUI to y 140, and the parent
        // image of bottomUI then catches raycasts.
        string o = Harness.Do("tap rubbish1", "wait 2.2");
        Assert.Contains("[fx] Crocodile/rubbish1/effectClick(Clone) play", o);
        Assert.Contains("pos=(0,140)", Harness.Show("bottomUI"));
        Assert.True(Q.bottomUI.parent.GetComponent<UnityEngine.UI.Image>().raycastTarget);
        int a = int.Parse(Q.firstElement.text), b = int.Parse(Q.twoElement.text);
        // When suanFa[0] is shown the question adds; otherwise it subtracts.
        string right = (Q.suanFa[0].activeSelf ? a + b : a - b).ToString();
        var texts = new[] { Q.A, Q.B, Q.C };
        // A choice button's name is Choice plus the letter of its text box; bad takes the first
        // box that does not hold the right answer.
        string good = "Choice" + "ABC"[Array.FindIndex(texts, t => t.text == right)];
        string bad = "Choice" + "ABC"[Array.FindIndex(texts, t => t.text != right)];

        // While the quiz is open another rubbish can't be picked, so hitModel stays rubbish1.
        Assert.DoesNotContain("rubbish2", Harness.Do("tap rubbish2", "wait 0.1"));
        Assert.Equal("rubbish1", ClickModelTooth.hitModel.name);
        Assert.Contains("[audio] wrongAudio play wrong", Harness.Do("click " + bad, "wait 0.8"));
        Assert.Contains("scale=(1,1,0)", Harness.Show(bad + "/wrong"));
        // The right answer plays its sound and the over effect, shows the answer, destroys
        // rubbish1 and lowers bottomUI to -160 with raycasts off.
        o = Harness.Do("click " + good, "wait 2.5");
        Assert.Contains("[audio] rightAudio play right", o);
        Assert.Contains("[fx] Crocodile/rubbish1/effectOver(Clone) play", o);
        Assert.Equal(right, Q.m_Answer.text);
        Assert.True(GameObject.Find("rubbish1") == null);
        Assert.Contains("pos=(0,-160)", Harness.Show("bottomUI"));
        Assert.False(Q.bottomUI.parent.GetComponent<UnityEngine.UI.Image>().raycastTarget);

        // A drag of -90 turns the crocodile to yaw 90, and a pinch of 100 scales it to 1.5.
        Harness.Do("touch 960 950", "move -90 0 3", "release");
        Assert.Equal(90, GameObject.Find("Crocodile").transform.eulerAngles.y, 2);
        Harness.Do("touch2 760 950 1160 950", "pinch 100 5", "release");
        Assert.Equal(1.5f, GameObject.Find("Crocodile").transform.localScale.x, 3);
        Back("btn_back");
    }

    [Fact]
    public void QuizOffersThreeDistinctAnswersOneOfThemRight()
    {
        Scene("Crocodile", seed: 3);
        var ops = new HashSet<bool>();
        for (int i = 0; i < 20; i++)
        {
            Q.NextQuestion();
            Harness.Do("wait 1.6");
            int a = int.Parse(Q.firstElement.text), b = int.Parse(Q.twoElement.text);
            ops.Add(Q.suanFa[0].activeSelf);
            int right = Q.suanFa[0].activeSelf ? a + b : a - b;
            int[] answers = new[] { Q.A, Q.B, Q.C }.Select(t => int.Parse(t.text)).ToArray();
            // Three distinct choices, exactly one of them right, and never a negative result.
            Assert.Equal(3, answers.Distinct().Count());
            Assert.Single(answers, v => v == right);
            Assert.True(right >= 0);
        }
        // Over 20 seeded questions, both adding and subtracting appear.
        Assert.Equal(2, ops.Count);
    }

    [Fact]
    public void Job20_GyroMovesTheLionCameraAndPinchesScaleTheCrocodileWithinBounds()
    {
        Scene("Lion");
        Transform cam = Camera.main.transform;
        // A tilt of 0.05 leaves the camera at z -10; -0.5 moves it to -10.5, and 0.3 held for 0.1
        // s moves it to -8.7.
        Harness.Do("tilt 0 0.05 0", "wait 0.2");
        Assert.Equal(-10, cam.position.z);
        Harness.Do("tilt 0 -0.5 0", "tilt 0 0 0");
        Assert.Equal(-10.5f, cam.position.z, 3);
        Harness.Do("tilt 0 0.3 0", "wait 0.1", "tilt 0 0 0");
        Assert.Equal(-8.7f, cam.position.z, 3);

        Scene("Crocodile");
        Transform croc = GameObject.Find("Crocodile").transform;
        // A pinch of 1000 stops the scale at 1.5, and one of -1200 stops it at 0.5.
        Harness.Do("touch2 760 950 1160 950", "pinch 1000 5");
        Assert.Equal(1.5f, croc.localScale.x, 3);
        Harness.Do("pinch -1200 5", "release");
        Assert.Equal(0.5f, croc.localScale.x, 3);
    }
}
