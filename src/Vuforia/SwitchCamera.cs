/*
 * Flips the Vuforia camera between front and back on each button click, restarting the device and
 * rotating the ARCamera object to match.
 */
using UnityEngine;

namespace Vuforia
{

    /// <summary>
    /// Toggles between the front and back cameras.
    /// </summary>
    public class SwitchCamera : MonoBehaviour
    {

        /// <summary>
        /// Static copy of the current direction for other scripts; isBackCamera always holds its
        /// opposite.
        /// </summary>
        public static bool cameraIsFront = false;

        public GameObject btn_Self;

        private GameObject arCamera;

        private bool isBackCamera = true;


        // Use this for initialization
        void Start()
        {
            arCamera = GameObject.Find("ARCamera");

            EventTriggerListener.Get(btn_Self).onClick = Button_Switch;
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void Button_Switch(GameObject go)//切换摄像系统
        {
            if (isBackCamera == true)
            {
                cameraIsFront = true;

                // The camera direction is fixed at Init, so the device is stopped and
                // deinitialised, then initialised with the front camera and started again.
                CameraDevice.Instance.Stop();
                CameraDevice.Instance.Deinit();
                CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_FRONT);
                CameraDevice.Instance.Start();

                // The front view is rotated 180° about z; switching back sets the rotation to 0
                // again.
                arCamera.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
                isBackCamera = false;
            }
            else if (isBackCamera == false)
            {
                cameraIsFront = false;

                CameraDevice.Instance.Stop();
                CameraDevice.Instance.Deinit();
                CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_BACK);
                CameraDevice.Instance.Start();

                arCamera.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                isBackCamera = true;

            }
        }
    }

}
