// Player's builder of the Ostrich game scene (stands in for the Unity scene file "Ostrich").
using UnityEngine;
using B = Player.Scenes.Build;

namespace Player.Scenes
{
    // Geometry: the manager's lanes are x = -0.2..0.2 (0.1 apart) and it puts a floor's items at local
    // z 0.55 down to -3.05 (the target last, nearest), so a floor spans local z -3.45..0.55 (4 long).
    // BackgroundPrefab0 sits at z 0 and BackgroundPrefab1 at z 4 (the first items); the runner starts at
    // z 0 and runs +z at 0.8/s. A floor's `wall` trigger stands at local z 1.15: once the runner has left
    // the floor and passed the next floor's target (local 0.95), LandInstantiate moves it on to z 8, 12, ...
    // with the target as it is then, so each floor the runner reaches starts with the current target.
    // Everything is scale 1 with no rotation, so local and world units agree.
    public static class OstrichBuilder
    {
        public static void Build()
        {
            B.EventSystem();
            Transform canvas = B.Canvas().transform;
            B.Audio("ClickAudioSource", null, "Audio/click");
            var m = B.Go("OstrichRunningSceneManager").AddComponent<OstrichRunningSceneManager>();
            m.BGMusicAudioSource = B.Audio("BGMusic", null, "Audio/BGMusic");

            m.langParent = B.Go("langParent").transform;
            m.BackgroundPrefab = new Transform[2];
            for (int k = 0; k < 2; k++)
            {
                Transform floor = B.Go("BackgroundPrefab" + k, m.langParent).transform;
                // Wide enough (x -2..2) that a runner moved off the lanes by A/D still brings floors round.
                B.Box("wall", floor, new Vector3(0, 0.2f, 1.15f), new Vector3(4, 1, 0.05f), true, "wall");
                floor.localPosition = new Vector3(0, 0, 4 * k);
                m.BackgroundPrefab[k] = floor;
            }

            // The manager moves and jumps runner.parent; the runner's thin box fits one lane only.
            Transform ostrich = B.Go("Ostrich").transform;
            ostrich.gameObject.AddComponent<Animator>();
            BoxCollider runner = B.Box("runner", ostrich, Vector3.zero, new Vector3(0.02f, 0.3f, 0.02f));
            runner.center = new Vector3(0, 0.05f, 0);
            runner.gameObject.AddComponent<Runner>();
            var body = runner.gameObject.AddComponent<Rigidbody>();
            body.useGravity = false;
            body.isKinematic = true;
            m.runner = runner.transform;
            m.m_Particl_Right = B.Go("m_Particl_Right", runner.transform).AddComponent<ParticleSystem>();
            m.m_Particl_Wrong = B.Go("m_Particl_Wrong", runner.transform).AddComponent<ParticleSystem>();
            B.Camera("Main Camera", ostrich, new Vector3(0, 0.3f, -0.6f), new Vector3(20, 0, 0), true);
            B.Go("Sky", ostrich).AddComponent<ScrollBackground>().Speed = 0.05f;

            m.score_Text = B.Text("score_Text", canvas, "0", -760, 480);
            m.randomA_Text = B.Text("randomA_Text", canvas, "", 0, 460);
            m.image_Blood = B.Image("image_Blood", canvas, 700, 480, 300, 40);
            m.m_LeftBtn = B.Button("m_LeftBtn", canvas, -760, -420);
            m.m_RightBtn = B.Button("m_RightBtn", canvas, -560, -420);
            m.m_JumpBtn = B.Button("m_JumpBtn", canvas, 760, -420);
            m.m_Btn_Back = B.Button("m_Btn_Back", canvas, -880, 480, 120, 80).gameObject;
            RectTransform fail = B.UI("FailPanel", canvas);
            RectTransform frame = B.UI("Frame", fail, 0, 0, 600, 400);
            m.m_FailBtn_Back = B.Button("m_FailBtn_Back", frame, -140, -120).gameObject;
            m.m_Btn_ReStart = B.Button("m_Btn_ReStart", frame, 140, -120).gameObject;
            m.FailPanel = fail.gameObject;
            fail.gameObject.SetActive(false);
        }
    }
}
