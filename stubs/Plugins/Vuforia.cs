// Stand-in for the Vuforia AR SDK (namespace Vuforia), not the real library: trackables whose status the host sets, the behaviour types and factory, a printing CameraDevice.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public abstract class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND = -1, UNKNOWN = 0, UNDEFINED = 1, DETECTED = 2, TRACKED = 3, EXTENDED_TRACKED = 4 }

        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public string TrackableName => name;

        public Status CurrentStatus { get; private set; } = Status.NOT_FOUND;

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            handlers.Add(handler);
        }

        public bool UnregisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            return handlers.Remove(handler);
        }

        // host only: the camera finds or loses the target; handlers hear of a change of status.
        public void SetStatus(Status status)
        {
            var previous = CurrentStatus;
            CurrentStatus = status;
            if (previous == status)
            {
                return;
            }
            foreach (var h in handlers.ToArray())
            {
                if (!(h is UnityEngine.Object o) || o != null)
                {
                    h.OnTrackableStateChanged(previous, status);
                }
            }
        }
    }

    public abstract class ImageTargetAbstractBehaviour : TrackableBehaviour { }
    public abstract class CylinderTargetAbstractBehaviour : TrackableBehaviour { }
    public abstract class MultiTargetAbstractBehaviour : TrackableBehaviour { }
    public abstract class ObjectTargetAbstractBehaviour : TrackableBehaviour { }
    public abstract class VuMarkAbstractBehaviour : TrackableBehaviour { }
    public abstract class WordAbstractBehaviour : TrackableBehaviour { }
    public abstract class CloudRecoAbstractBehaviour : MonoBehaviour { }
    public abstract class BackgroundPlaneAbstractBehaviour : MonoBehaviour { }
    public abstract class HideExcessAreaAbstractBehaviour : MonoBehaviour { }
    public abstract class MaskOutAbstractBehaviour : MonoBehaviour { }
    public abstract class VirtualButtonAbstractBehaviour : MonoBehaviour { }
    public abstract class TurnOffAbstractBehaviour : MonoBehaviour { }
    public abstract class TextRecoAbstractBehaviour : MonoBehaviour { }
    public abstract class VuforiaAbstractConfiguration : ScriptableObject { }

    // The SDK's own concrete behaviours.
    public class MaskOutBehaviour : MaskOutAbstractBehaviour { }
    public class VirtualButtonBehaviour : VirtualButtonAbstractBehaviour { }
    public class TurnOffBehaviour : TurnOffAbstractBehaviour { }
    public class MultiTargetBehaviour : MultiTargetAbstractBehaviour { }
    public class WordBehaviour : WordAbstractBehaviour { }
    public class TextRecoBehaviour : TextRecoAbstractBehaviour { }
    public class ObjectTargetBehaviour : ObjectTargetAbstractBehaviour { }
    public class VuMarkBehaviour : VuMarkAbstractBehaviour { }
    public class VuforiaConfiguration : VuforiaAbstractConfiguration { }

    public interface IBehaviourComponentFactory
    {
        MaskOutAbstractBehaviour AddMaskOutBehaviour(GameObject gameObject);
        VirtualButtonAbstractBehaviour AddVirtualButtonBehaviour(GameObject gameObject);
        TurnOffAbstractBehaviour AddTurnOffBehaviour(GameObject gameObject);
        ImageTargetAbstractBehaviour AddImageTargetBehaviour(GameObject gameObject);
        MultiTargetAbstractBehaviour AddMultiTargetBehaviour(GameObject gameObject);
        CylinderTargetAbstractBehaviour AddCylinderTargetBehaviour(GameObject gameObject);
        WordAbstractBehaviour AddWordBehaviour(GameObject gameObject);
        TextRecoAbstractBehaviour AddTextRecoBehaviour(GameObject gameObject);
        ObjectTargetAbstractBehaviour AddObjectTargetBehaviour(GameObject gameObject);
        VuMarkAbstractBehaviour AddVuMarkBehaviour(GameObject gameObject);
        VuforiaAbstractConfiguration CreateVuforiaConfiguration();
    }

    public static class BehaviourComponentFactory
    {
        public static IBehaviourComponentFactory Instance { get; set; } = new ReflectionFactory();

        // Default (platforms with reflection): adds the first concrete subclass found in the loaded assemblies.
        class ReflectionFactory : IBehaviourComponentFactory
        {
            static T Add<T>(GameObject go) where T : Component
            {
                var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types)
                    .First(t => !t.IsAbstract && typeof(T).IsAssignableFrom(t));
                return (T)go.AddComponent(type);
            }

            static IEnumerable<Type> Types(Assembly a)
            {
                try
                {
                    return a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    return e.Types.Where(t => t != null);
                }
            }

            public MaskOutAbstractBehaviour AddMaskOutBehaviour(GameObject go) => Add<MaskOutAbstractBehaviour>(go);
            public VirtualButtonAbstractBehaviour AddVirtualButtonBehaviour(GameObject go) => Add<VirtualButtonAbstractBehaviour>(go);
            public TurnOffAbstractBehaviour AddTurnOffBehaviour(GameObject go) => Add<TurnOffAbstractBehaviour>(go);
            public ImageTargetAbstractBehaviour AddImageTargetBehaviour(GameObject go) => Add<ImageTargetAbstractBehaviour>(go);
            public MultiTargetAbstractBehaviour AddMultiTargetBehaviour(GameObject go) => Add<MultiTargetAbstractBehaviour>(go);
            public CylinderTargetAbstractBehaviour AddCylinderTargetBehaviour(GameObject go) => Add<CylinderTargetAbstractBehaviour>(go);
            public WordAbstractBehaviour AddWordBehaviour(GameObject go) => Add<WordAbstractBehaviour>(go);
            public TextRecoAbstractBehaviour AddTextRecoBehaviour(GameObject go) => Add<TextRecoAbstractBehaviour>(go);
            public ObjectTargetAbstractBehaviour AddObjectTargetBehaviour(GameObject go) => Add<ObjectTargetAbstractBehaviour>(go);
            public VuMarkAbstractBehaviour AddVuMarkBehaviour(GameObject go) => Add<VuMarkAbstractBehaviour>(go);
            public VuforiaAbstractConfiguration CreateVuforiaConfiguration() => ScriptableObject.CreateInstance<VuforiaConfiguration>();
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class FactorySetter : Attribute
    {
    }

    public class CameraDevice
    {
        public enum CameraDirection { CAMERA_DEFAULT, CAMERA_BACK, CAMERA_FRONT }

        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }

        public static CameraDevice Instance { get; } = new CameraDevice();

        static bool Say(string what)
        {
            Debug.Log("[camera] " + what);
            return true;
        }

        public bool Init(CameraDirection direction) => Say("init " + direction);
        public bool Deinit() => Say("deinit");
        public bool Start() => Say("start");
        public bool Stop() => Say("stop");
        public bool SetFocusMode(FocusMode mode) => Say("focus " + mode);
    }
}
