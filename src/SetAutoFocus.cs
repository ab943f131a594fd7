/*
 * Puts the Vuforia camera into continuous autofocus at start and sets that mode again whenever a
 * touch begins outside UI elements.
 */
using Vuforia;
using UnityEngine;

public class SetAutoFocus : MonoBehaviour
{

    void Start()
    {
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }

    // Update is called once per frame
     void Update()
    {
        if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            if (Input.touchCount > 0)
            {
                // Only the Began phase of the first touch re-applies the mode, so a held finger
                // triggers it once.
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);

                }
            }
        }
    }
}
