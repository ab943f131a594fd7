/*
 * Controls a model seen by a camera on this object or a parent. Two or more fingers move it
 * through Lean Touch's MoveObject with the drag delta. One finger rotates the first child about
 * the world vertical axis, while vertical drag widens or narrows the camera's field of view. Start
 * resets the camera to 60 degrees and keeps a working copy in fieldOfView. That copy is passed to
 * the camera only while it stays within 40 to 115.
 */
using UnityEngine;
public class ModelControl_Gesture2 : MonoBehaviour
{
    Camera ShowCamera;
    float fieldOfView;
    float s = 1f;
    // Use this for initialization
    void Start()
    {

        ShowCamera = transform.GetComponentInParent<Camera>();
        ShowCamera.fieldOfView = 60;
        fieldOfView = ShowCamera.fieldOfView;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (Input.touchCount > 1)
        {
          Lean.LeanTouch.MoveObject(transform, Lean.LeanTouch.DragDelta, null);

        }

        if (Input.touchCount == 1)
        {

            //单指触控,控制旋转
            //获取手指触屏的轨迹
            Touch P1 = Input.GetTouch(0);
            Vector2 deltaMove = P1.deltaPosition;

            transform.GetChild(0).Rotate(Vector3.down * deltaMove.x * 1.2f, Space.World);  //自转调整

            // Negating the vertical drag means dragging down raises the field of view and zooms
            // out.
            float value2 = deltaMove.y * (-1); //实现手机和放大镜滑动上下相反
            if (value2 > 0)
            {
                if (fieldOfView > 115)
                {

                    return;
                }
                // The copy is changed before the bound check, so an overshoot is kept but not
                // shown; from 110, a 10-pixel step stores 120 while the camera stays at 110.
                fieldOfView += value2;
                if (fieldOfView > 115)
                {

                    return;
                }
                ShowCamera.fieldOfView = fieldOfView; 
            }
            if (value2 < 0)
            {
                if (fieldOfView < 40)
                {

                    return;
                }
                // The same applies at the lower bound: a step below 40 is stored but never reaches
                // the camera.
                fieldOfView += value2;  //上下滑动比例换算 类似于手机单击图片出现放大缩小图片区域元素，此处比例调整为动态的，取值范围为【40-115】
                if (fieldOfView < 40)
                {

                    return;
                }
                ShowCamera.fieldOfView = fieldOfView;  //上下滑动调整摄像头距离里目标物体远近变化量调整，实现观察物体变小和变大
            }
        }
    }
}
