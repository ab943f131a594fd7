// Player's builder of the Lion game scene (stands in for the Unity scene file "Lion").
using UnityEngine;
using B = Player.Scenes.Build;

namespace Player.Scenes
{
    // Geometry (scale 1, no rotation, so local and world x agree): foodParent at y 3 drops food from
    // x -3..2.5 to local y -4.8..-5.8 (world -1.8..-2.8) in 3-4 s; the lion stands at y -1 and moves
    // within x -3.5..3.0, its mouth 0.5 above it (y -0.5). Food whose x is within 1.5 of the mouth
    // falls into the mouth's reach (distance 0.8-1.5) about 1.3 s into its fall; food further off
    // passes by. The camera at z -10 sees it all; Gyro moves it along z with the tilt's y.
    public static class LionBuilder
    {
        public static void Build()
        {
            B.EventSystem();
            Transform canvas = B.Canvas().transform;
            var m = B.Go("LionGamManager").AddComponent<LionGamManager>();
            Camera cam = B.Camera("Main Camera", null, new Vector3(-0.25f, 0.2f, -10), Vector3.zero, true);
            cam.gameObject.AddComponent<Gyro>();
            m.BGMusicAudioSource = B.Audio("BGMusic", null, "Audio/BGMusic");
            m.BGMusicAudioSource.loop = true;
            m.effectMeat = Effect("effectMeat", cam.transform);
            m.EffectBomb = Effect("EffectBomb", cam.transform);
            m.effectVegetables = Effect("effectVegetables", cam.transform);

            m.foodParent = B.Go("foodParent").transform;
            m.foodParent.localPosition = new Vector3(0, 3, 0);
            string[] foods = { "bomb", "food_01", "food_02", "food_03", "food_04" };
            m.food = new Transform[foods.Length];
            for (int i = 0; i < foods.Length; i++)
            {
                m.food[i] = B.Prefab("Games/Lion/" + foods[i]).transform;
            }

            m.lion_Material = new[] { Mat("lion"), Mat("lion_black") };
            m.m_Lion = B.Go("Lion").transform;
            m.m_Lion.localPosition = new Vector3(0, -1, 0);
            GameObject model = B.Go("lion", m.m_Lion);
            model.AddComponent<Animator>();
            model.AddComponent<SkinnedMeshRenderer>().material = m.lion_Material[0];
            m.lion_Mouth = B.Go("lion_Mouth", m.m_Lion).transform;
            m.lion_Mouth.localPosition = new Vector3(0, 0.5f, 0);

            m.Btn_Back = B.Button("Btn_Back", canvas, -880, 480, 120, 80).gameObject;
            m.m_time = B.Text("m_time", canvas, m.downTime + "", 0, 480);
            m.m_Score = B.Text("m_Score", canvas, "0", 760, 480);
            m.m_LeftBtn = B.Button("m_LeftBtn", canvas, -760, -420).gameObject;
            m.m_RightBtn = B.Button("m_RightBtn", canvas, 760, -420).gameObject;
            // FailPanel's first child pops in by scale (from zero) when the time is up.
            RectTransform fail = B.UI("FailPanel", canvas);
            Transform frame = B.Image("Frame", fail, 0, 0, 600, 400).transform;
            frame.localScale = Vector3.zero;
            m.Btn_ReStart = B.Button("Btn_ReStart", frame, -140, -120).gameObject;
            m.Btn_Back2 = B.Button("Btn_Back2", frame, 140, -120).gameObject;
            m.FailPanel = fail.gameObject;
            fail.gameObject.SetActive(false);
        }

        static ParticleSystem Effect(string name, Transform parent)
        {
            var ps = B.Go(name, parent).AddComponent<ParticleSystem>();
            ps.transform.localPosition = new Vector3(0, 0, 1);
            return ps;
        }

        static Material Mat(string name)
        {
            return new Material(Shader.Find("Standard")) { name = name };
        }
    }
}
