// Loading scene as Player builds it (stand-in for the Unity scene file): AsyncLoad with its fill image, end shade and bar.
using UnityEngine;
using UnityEngine.UI;
using static Player.Scenes.Build;

namespace Player.Scenes
{
    public static class LoadingBuilder
    {
        public static void Build()
        {
            EventSystem();
            var canvas = Canvas().transform;
            var load = UI("AsyncLoad", canvas).gameObject.AddComponent<AsyncLoad>();
            load.sl = Image("sl", load.transform, 0, -300, 1200, 40);
            load.sl.fillAmount = 0;
            load.scbar = Image("scbar", load.transform, 0, -380, 1200, 30).gameObject.AddComponent<Scrollbar>();
            load.dark3 = Image("dark3", load.transform, 0, 0, 0, 0).gameObject;
            load.dark3.SetActive(false);
        }
    }
}
