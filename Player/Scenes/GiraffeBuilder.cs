// Player's builder of the Giraffe game scene (stands in for the Unity scene file "Giraffe").
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using B = Player.Scenes.Build;

namespace Player.Scenes
{
    // Geometry (world units = the tower's units; a block is the code's 0.03359374 cube, so stacking
    // and the tower's step agree): the hand swings local x -800..800 under HandArea, scaled K, placed
    // so that the code's start x -106 is world x 0, the tower's centre; the swing spans world x
    // -0.14..0.18 and a frame moves it at most 0.0021, so passing the centre leaves frames within 0.012
    // while a drop near a swing end misses. roomParent (scale 1/K) holds the block at world y 0.117;
    // the tower (its own y 50, the value the code brings it back to) keeps the stack's top at y 0 by
    // stepping down a block per landing, so each drop falls 0.1 under the builder's gravity of 1
    // (about 0.45 s). Bone001 sits above the block, clear of it and of the UI, for taps.
    public static class GiraffeBuilder
    {
        const float K = 0.0002f, HandY = 0.1368f;

        public static void Build()
        {
            Physics.gravity = new Vector3(0, -1f, 0);
            var es = B.EventSystem().GetComponent<EventSystem>();
            GameObject canvasGo = B.Canvas();
            Transform canvas = canvasGo.transform;
            var m = B.Go("GiraffeGameManager").AddComponent<GiraffeGameManager>();
            m.eventSystem = es;
            m.graphicRaycaster = canvasGo.GetComponent<GraphicRaycaster>();
            B.Camera("Main Camera", null, new Vector3(0.02f, 0.05f, -0.5f), Vector3.zero, true);
            m.BGMusicAudioSource = B.Audio("BGMusic", null, "Audio/BGMusic");
            m.BGMusicAudioSource.loop = true;
            m.CollisionAudioSource = B.Audio("CollisionAudioSource", null, "Games/Giraffe/collision");

            Transform area = B.Go("HandArea").transform;
            area.localPosition = new Vector3(106 * K, HandY - 1428 * K, 0);
            area.localScale = Vector3.one * K;
            RectTransform hand = B.UI("hand", area, -106, 1428);
            m.hand = hand;
            Transform eagle = B.Go("Eagle", hand).transform;
            eagle.gameObject.AddComponent<Animator>();
            eagle.localPosition = new Vector3(0, 300, 0);
            B.Box("Bone001", eagle, Vector3.zero, new Vector3(250, 200, 250));
            m.roomParent = B.Go("roomParent", hand).transform;
            m.roomParent.localScale = Vector3.one / K;

            Transform view = B.Go("TowerView").transform;
            view.localPosition = new Vector3(0, -50, 0);
            m.tower = B.UI("tower", view, 0, 50);
            BoxCollider floor = B.Box("floor", m.tower, new Vector3(0, -0.05f, 0), new Vector3(1, 0.1f, 0.2f));
            m.floor = floor.gameObject.AddComponent<Rigidbody>();
            m.floor.isKinematic = true;
            m.floor.useGravity = false;
            m.parent = B.Go("parent", m.tower).transform;
            m.ps = B.Go("ps", m.parent).AddComponent<ParticleSystem>();
            m.ps.transform.localPosition = new Vector3(0, -0.00724944f, -0.0146f);
            // The looping backdrop: local z is up (the code moves the pieces 0.58 apart along it).
            Transform bg = B.Go("Background", m.tower).transform;
            bg.localPosition = new Vector3(0, -0.3f, 0.3f);
            bg.localEulerAngles = new Vector3(-90, 0, 0);
            m.LoopBg = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                m.LoopBg[i] = B.Go("LoopBg" + i, bg).transform;
                m.LoopBg[i].localPosition = new Vector3(0, 0, 0.58f * i);
            }
            // The giraffe stands by the tower's foot; its own y 39.21875 is the code's end value.
            Transform gv = B.Go("GiraffeView").transform;
            gv.localPosition = new Vector3(-0.12f, -39.21875f, 0.05f);
            m.Giraffe = B.UI("Giraffe", gv, 0, 39.21875f);

            m.pre = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                m.pre[i] = B.Prefab("Games/Giraffe/room" + (i + 1)).transform;
            }
            m.preTopRoom = B.Prefab("Games/Giraffe/topRoom").transform;

            m.m_score = B.Text("m_score", canvas, "0m", 0, 470);
            m.Btn_Back = B.Button("Btn_Back", canvas, -880, 480, 120, 80).gameObject;
            // UIPanel holds both the level choice and the end panel, as the code's parent.parent calls expect;
            // its backdrop keeps taps off the game while either shows.
            Transform ui = B.Image("UIPanel", canvas, 0, 0, 0, 0).transform;
            Transform choice = B.Image("ChoiceLevel", ui, 0, 0, 600, 520).transform;
            m.Btn_50 = B.Button("50Btn", choice, 0, 120, 300, 90).gameObject;
            m.Btn_100 = B.Button("100Btn", choice, 0, 0, 300, 90).gameObject;
            m.Btn_Other = B.Button("OtherBtn", choice, 0, -120, 300, 90).gameObject;
            m.BtnCloseChoiceLevel = B.Button("BtnCloseChoiceLevel", choice, 260, 220, 60, 60).gameObject;
            Transform end = B.Image("EndPanel", ui, 0, 0, 700, 560).transform;
            m.gameOver = B.Image("gameOver", end, 0, 100, 600, 200).gameObject;
            m.gameOverScore = B.Text("gameOverScore", m.gameOver.transform);
            m.breakingOver = B.Image("breakingOver", end, 0, 100, 600, 200).gameObject;
            m.breakingScore = B.Text("breakingScore", m.breakingOver.transform);
            m.winGameOver = B.Image("winGameOver", end, 0, 100, 600, 200).gameObject;
            m.historyScore = B.Text("historyScore", end, "", 0, -60);
            m.Btn_ReStart = B.Button("Btn_ReStart", end, -150, -200).gameObject;
            m.Btn_Back2 = B.Button("Btn_Back2", end, 150, -200).gameObject;
            foreach (GameObject g in new[] { m.gameOver, m.breakingOver, m.winGameOver, end.gameObject })
            {
                g.SetActive(false);
            }
        }
    }
}
