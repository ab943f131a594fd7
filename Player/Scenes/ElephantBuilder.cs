// Player's builder of the Elephant game scene (stands in for the Unity scene file "Elephant").
using UnityEngine;
using B = Player.Scenes.Build;

namespace Player.Scenes
{
    // Geometry: ElephantGame puts Rig at (-0.033, 0, 0.2); the elephant starts at local z 0.2 and walks
    // 1/300 a step (about 0.17/s); held arrows keep it within local z 0..0.4. The fixed `left` and `right`
    // boxes begin just past those bounds (local z -0.01 and 0.41 for the elephant's centre), so the
    // arrows bring it to an edge and the walk (or the gyro's tilt of the whole Rig) takes it over,
    // within seconds. Rig's kinematic Rigidbody gets the elephant box's OnCollisionEnter.
    public static class ElephantBuilder
    {
        public static void Build()
        {
            B.EventSystem();
            Transform canvas = B.Canvas().transform;
            Transform rig = B.Go("Rig").transform;
            var g = rig.gameObject.AddComponent<ElephantGame>();
            var body = rig.gameObject.AddComponent<Rigidbody>();
            body.useGravity = false;
            body.isKinematic = true;
            BoxCollider elephant = B.Box("elephant", rig, new Vector3(0, 0.025f, 0.2f), new Vector3(0.05f, 0.05f, 0.05f));
            elephant.gameObject.AddComponent<Animator>();
            g.elephant = elephant.transform;
            rig.localPosition = new Vector3(-0.033f, 0, 0.2f);
            B.Box("left", null, new Vector3(-0.033f, 0.025f, 0.2f - 0.01f - 0.025f - 0.5f), Vector3.one);
            B.Box("right", null, new Vector3(-0.033f, 0.025f, 0.2f + 0.41f + 0.025f + 0.5f), Vector3.one);

            // FirstViewController keeps the camera at camHeight/distance from Rig, pitched 10 degrees.
            Quaternion look = Quaternion.Euler(10, 0, 0);
            Camera cam = B.Camera("Main Camera", null, rig.position + look * new Vector3(0, 0.25f, -0.8f), new Vector3(10, 0, 0), true);
            var view = cam.gameObject.AddComponent<FirstViewController>();
            view.target = rig;
            view.camHeight = 0.25f;
            view.distance = 0.8f;
            g.BGMusicAudioSource = B.Audio("BGMusic", null, "Audio/BGMusic");

            g.Btn_Back = B.Button("Btn_Back", canvas, -880, 480, 120, 80).gameObject;
            g.m_LeftBtn = B.Button("m_LeftBtn", canvas, -760, -420).gameObject;
            g.m_RightBtn = B.Button("m_RightBtn", canvas, 760, -420).gameObject;
            g.m_InstroduceBtn = B.Button("m_InstroduceBtn", canvas, 0, 0, 1000, 600).gameObject;
            g.m_time = B.Text("m_time", canvas, "0", 0, 480);
            g.timeImage = B.Image("timeImage", canvas, 0, 100, 300, 300);
            g.dowmTime = new Sprite[4];
            string[] names = { "time_3", "time_2", "time_1", "time_go" };
            for (int i = 0; i < 4; i++)
            {
                g.dowmTime[i] = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
                g.dowmTime[i].name = names[i];
            }
            RectTransform fail = B.UI("FailPanel", canvas);
            g.startPlayBtn = B.Button("startPlayBtn", fail, 140, -120).gameObject;
            g.Btn_Back2 = B.Button("Btn_Back2", fail, -140, -120).gameObject;
            g.FailPanel = fail.gameObject;
            fail.gameObject.SetActive(false);
        }
    }
}
