// Player's builder of the Crocodile game scene (stands in for the Unity scene file "Crocodile").
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using B = Player.Scenes.Build;

namespace Player.Scenes
{
    // Geometry: the crocodile at the origin holds three `rubbish` boxes between its teeth, seen by the
    // camera at z -6 around the middle of the screen. QuizzesPanel is the quiz's backdrop: twice the
    // screen's height and centred on its bottom edge, it covers the whole screen (a raycast target while
    // a question is open) and puts bottomUI's y -160 (hidden) below the screen and y 140 at its foot.
    public static class CrocodileBuilder
    {
        public static void Build()
        {
            var es = B.EventSystem().GetComponent<EventSystem>();
            GameObject canvasGo = B.Canvas();
            Transform canvas = canvasGo.transform;
            B.Camera("Main Camera", null, new Vector3(0, 0.4f, -6), Vector3.zero, true);

            Transform croc = B.Go("Crocodile").transform;
            croc.gameObject.AddComponent<QuizzleGestureControl>();
            croc.gameObject.AddComponent<ClickModelTooth>().effectCick = Effect("effectClick");
            Vector3[] at = { new Vector3(-1.2f, 0.3f, -0.4f), new Vector3(0, 0.5f, -0.8f), new Vector3(1.2f, 0.3f, -0.4f) };
            for (int i = 0; i < at.Length; i++)
            {
                B.Box("rubbish" + (i + 1), croc, at[i], new Vector3(0.4f, 0.4f, 0.4f), false, "rubbish");
            }

            Image back = B.Image("QuizzesPanel", canvas, 0, -540, 1920, 2160);
            back.color = new Color(0, 0, 0, 0);
            var q = back.gameObject.AddComponent<QuizzesPanel>();
            q.eventSystem = es;
            q.graphicRaycaster = canvasGo.GetComponent<GraphicRaycaster>();
            q.BGMusicAudioSource = B.Audio("BGMusic", null, "Audio/BGMusic");
            q.BGMusicAudioSource.loop = true;
            q.rightAudio = B.Audio("rightAudio", null, "Games/Crocodile/right");
            q.wrongAudio = B.Audio("wrongAudio", null, "Games/Crocodile/wrong");
            q.effectOver = Effect("effectOver");
            q.btn_back = B.Button("btn_back", canvas, -880, 480, 120, 80).gameObject;

            q.bottomUI = B.UI("bottomUI", back.transform, 0, -160, 1920, 300);
            // The question row: each number sits on a card that ChangeText turns over.
            q.firstElement = Card("first", "firstElement", -420);
            q.twoElement = Card("two", "twoElement", -140);
            q.m_Answer = Card("answer", "m_Answer", 140);
            q.m_Answer.text = "?";
            string[] ops = { "add", "+", "subtract", "-", "multiply", "×" };
            q.suanFa = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                q.suanFa[i] = B.Text(ops[2 * i], q.bottomUI, ops[2 * i + 1], -280, 70, 100, 100).gameObject;
                q.suanFa[i].SetActive(i == 0);
            }
            q.wrong = new Transform[3];
            GameObject[] choices = new GameObject[3];
            Text[] texts = new Text[3];
            for (int i = 0; i < 3; i++)
            {
                string n = "ABC".Substring(i, 1);
                choices[i] = B.Image("Choice" + n, q.bottomUI, -300 + 300 * i, -70, 200, 100).gameObject;
                texts[i] = B.Text(n, choices[i].transform, "", 0, 0, 200, 100);
                texts[i].raycastTarget = false;
                q.wrong[i] = B.Image("wrong", choices[i].transform, 60, 0, 60, 60).transform;
                q.wrong[i].localScale = Vector3.zero;
            }
            q.ChoiceA = choices[0];
            q.ChoiceB = choices[1];
            q.ChoiceC = choices[2];
            q.A = texts[0];
            q.B = texts[1];
            q.C = texts[2];

            Text Card(string card, string text, float x)
            {
                Transform c = B.Image(card, q.bottomUI, x, 70, 120, 100).transform;
                Text t = B.Text(text, c, "", 0, 0, 120, 100);
                t.raycastTarget = false;
                return t;
            }
        }

        static ParticleSystem Effect(string name)
        {
            return B.Prefab("Games/Crocodile/" + name).GetComponent<ParticleSystem>();
        }
    }
}
