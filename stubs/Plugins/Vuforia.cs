// Stand-in for the Vuforia AR SDK (namespace Vuforia), not the real library: trackables whose status the host sets, the behaviour types and factory, a printing CameraDevice.
using System;
using System.Collections.Generic;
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

        /// <summary>
        /// This is the GameObject's name; in Vuforia it is the target's name in its dataset, which
        /// need not match the GameObject.
        /// </summary>
        public string TrackableName => name;

        Status current = Status.NOT_FOUND;

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            handlers.Add(handler);
        }

        // host only: the camera finds or loses the target; handlers hear of a change of status.
        public void SetStatus(Status status)
        {
            var previous = current;
            current = status;
            if (previous != status)
            {
                foreach (var h in handlers)
                {
                    h.OnTrackableStateChanged(previous, status);
                }
            }
        }
    }

    /// <summary>
    /// These abstract behaviours add nothing to TrackableBehaviour here, while Vuforia's carry
    /// their target's own data.
    /// </summary>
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
        public static IBehaviourComponentFactory Instance { get; set; }
    }

    public class FactorySetter : Attribute
    {
    }

    /// <summary>
    /// This only logs, and no camera is opened. Init, Start and SetFocusMode return nothing, where
    /// Vuforia's return whether they succeeded.
    /// </summary>
    public class CameraDevice
    {
        public enum CameraDirection { CAMERA_BACK, CAMERA_FRONT }

        public enum FocusMode { FOCUS_MODE_CONTINUOUSAUTO }

        public static CameraDevice Instance { get; } = new CameraDevice();

        static void Say(string what) => Debug.Log("[camera] " + what);

        public void Init(CameraDirection direction) => Say("init " + direction);
        public void Deinit() => Say("deinit");
        public void Start() => Say("start");
        public void Stop() => Say("stop");
        public void SetFocusMode(FocusMode mode) => Say("focus " + mode);
    }
}
