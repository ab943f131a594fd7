// Player's ARScene (stand-in for the Unity scene file): AR camera, one image target per card, model viewer, AR canvas.
using cn.sharesdk.unity3d;
using cn.sharesdk.unity3d.sdkporter;
using Lean;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vuforia;
using B = Player.Scenes.Build;

namespace Player.Scenes
{
    public static class ARSceneBuilder
    {
        static readonly string[] Cards = { "Ostrich", "Elephant", "Giraffe", "Lion", "Crocodile" };

        // Layout: the AR camera sits at the origin looking down +Z at the targets (z 5), so a found card's model
        // (a 1-unit box) covers the screen centre; the viewer camera looks at ModelParent far away (x 1000), so
        // neither camera's centre ray meets the other's model. The UI keeps the screen centre free.
        public static void Build()
        {
            var es = B.EventSystem().GetComponent<EventSystem>();

            var arCamera = B.Go("ARCamera");
            arCamera.AddComponent<SetAutoFocus>();
            arCamera.AddComponent<ComponentFactoryStarterBehaviour>();
            var tracker = arCamera.AddComponent<TrackerSetup>();
            B.Camera("Camera", arCamera.transform, Vector3.zero, Vector3.zero, true);

            var showModel = B.Camera("Camera_ShowModel", null, new Vector3(1000, 0, 0), Vector3.zero, false);
            var modelParent = B.Go("ModelParent", showModel.transform);
            modelParent.transform.localPosition = new Vector3(0, 0, 5);

            tracker.targets = new GameObject[Cards.Length];
            for (int i = 0; i < Cards.Length; i++)
            {
                var target = B.Go(Cards[i]);
                target.transform.position = new Vector3(0, 0, 5);
                target.AddComponent<DefaultTrackableEventHandler>();
                tracker.targets[i] = target;
            }

            B.Audio("NativeAudioName");
            B.Go("LeanTouch").AddComponent<LeanTouch>();
            var music = B.Audio("BGMusic", null, "Audio/BGMusic");
            music.loop = true;

            var shareGo = B.Go("ShareSDK");
            var ssdk = shareGo.AddComponent<ShareSDK>();
            shareGo.AddComponent<ManagePlatforms>();
            var share = shareGo.AddComponent<TakePhotoAndShare>();

            var canvas = B.Canvas().transform;
            var managerGo = B.UI("ARSceneManager", canvas).gameObject;
            var manager = managerGo.AddComponent<ARSceneManager>();
            var click = managerGo.AddComponent<ClickModelAction>();
            click.eventSystem = es;
            click.graphicRaycaster = canvas.GetComponent<GraphicRaycaster>();

            // The buttons TakePhotoAndShare hides for the capture (its btns).
            var btns = B.UI("btns", canvas).transform;
            var back = Btn("BtnBack", btns, -840, 460);
            var guid = Btn("Btn_Guid", btns, 840, 460);
            var game = Btn("Btn_game", btns, -840, -440);
            game.SetActive(false);
            var photo = Btn("btn_TakePhoto", btns, 0, -440);
            var switchCam = Btn("Btn_SwitchCamera", btns, -840, 0);
            switchCam.AddComponent<SwitchCamera>().btn_Self = switchCam;

            Pulse("Complete", canvas, 380, 1f);
            Pulse("RestScan", canvas, -260, 0.5f);

            // Introduce hangs from the right edge (as if anchored there): x 310 is off screen, x -277 shows it.
            var rightEdge = B.UI("IntroduceAnchor", canvas, 960, 0, 1, 1080);
            var intro = (RectTransform)B.Image("Introduce", rightEdge, 310, 0, 540, 760).transform;
            manager.titleText = B.Text("titleText", intro, "", 0, 300, 480, 80);
            manager.DescText = B.Text("DescText", intro, "", 0, 40, 480, 400);
            manager.BtnPlayVoice = Btn("BtnPlayVoice", intro, -170, -300);
            manager.Btn_CloseDetail = Btn("Btn_CloseDetail", intro, 0, -300);
            manager.Btn_backToAR = Btn("Btn_backToAR", intro, 170, -300);

            // The guide: three pages (the first shown, the rest off to the right) and a dot per page.
            var guide = B.UI("mGuidePanel", canvas).gameObject;
            var pages = guide.AddComponent<ChangeImage>();
            pages.sp = new[] { Dot("dot_on"), Dot("dot_off") };
            pages.image = new GameObject[3];
            pages.cercle = new Image[3];
            for (int i = 0; i < 3; i++)
            {
                pages.image[i] = B.Image("page" + (i + 1), guide.transform, i == 0 ? 0 : 2000, 0, 1400, 800).gameObject;
                pages.cercle[i] = B.Image("dot" + (i + 1), guide.transform, (i - 1) * 60, -470, 30, 30);
                pages.cercle[i].sprite = pages.sp[i == 0 ? 0 : 1];
            }
            guide.SetActive(false);

            // The photo preview and its share buttons.
            var panel = B.Image("takePhotoAndShare", canvas, 0, 0, 1920, 1080).gameObject;
            share.photo_Image = B.UI("photo_Image", panel.transform, 0, 80, 1280, 720).gameObject.AddComponent<RawImage>();
            share.mWechat = Btn("mWechat", panel.transform, -450, -420);
            share.mWechatMonet = Btn("mWechatMonet", panel.transform, -150, -420);
            share.mFaceBook = Btn("mFaceBook", panel.transform, 150, -420);
            share.Btn_ReSet = Btn("Btn_ReSet", panel.transform, 450, -420);
            share.btn_Share = Btn("btn_Share", panel.transform, 800, -420);
            panel.SetActive(false);
            share.ssdk = ssdk;
            share.btn_TakePhoto = photo;
            share.takePhotoAndShare = panel;
            share.btns = btns.gameObject;

            var effect = B.UI("ClickBack_Effect", canvas, 0, 0, 200, 200).gameObject.AddComponent<RawImage>();
            effect.raycastTarget = false;
            effect.gameObject.SetActive(false);

            manager.Introduce = intro;
            manager.ClickBack_Effect = effect;
            manager.BtnBack = back;
            manager.Btn_Guid = guid;
            manager.Btn_game = game;
            manager.mGuidePanel = guide;
            manager.modelParent = modelParent;
            manager.gesturePanel = B.UI("gesturePanel", canvas, 0, -1600, 1920, 1080);
            manager.BGMusicAudioSource = music;
        }

        static GameObject Btn(string name, Transform parent, float x, float y)
        {
            return B.Button(name, parent, x, y, 160, 100).gameObject;
        }

        static void Pulse(string name, Transform canvas, float y, float scale)
        {
            var image = B.Image(name, canvas, 0, y, 400, 100);
            image.raycastTarget = false;
            image.transform.localScale = Vector3.one * scale;
            image.gameObject.AddComponent<shark>();
        }

        static Sprite Dot(string name)
        {
            var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            sprite.name = name;
            return sprite;
        }
    }

    // Stands in for the Vuforia SDK's own tracker set-up, which adds each image target's behaviour through the
    // installed factory: it sits on ARCamera after ComponentFactoryStarterBehaviour, so its Awake (run when the
    // builder returns, in hierarchy and component order) comes after the starter has set
    // BehaviourComponentFactory.Instance, and before the handlers' Start looks for the TrackableBehaviour.
    public class TrackerSetup : MonoBehaviour
    {
        public GameObject[] targets;

        void Awake()
        {
            foreach (var target in targets)
            {
                BehaviourComponentFactory.Instance.AddImageTargetBehaviour(target);
            }
        }
    }
}
