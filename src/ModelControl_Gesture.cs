/*
 * Turns a single-finger drag into spin and zoom for a model. Horizontal movement rotates the first
 * child about the world vertical axis. Vertical movement changes this object's uniform scale
 * within bounds. The child is looked up once in Start. A coroutine also makes the object follow
 * the mouse while the left button is held, projecting through ClickModelAction's camera.
 */
using UnityEngine;
using System.Collections;
public class ModelControl_Gesture : MonoBehaviour
{
    Transform obj;
    float s = 1f;

    // Use this for initialization
    void Start()
    {
        obj = transform.GetChild(0);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (Input.touchCount == 1)
        {
            //获取手指触屏的轨迹
            Touch P1 = Input.GetTouch(0);
            Vector2 deltaMove = P1.deltaPosition;

            // 1.2 degrees per pixel of horizontal drag, negated by Vector3.down.
            obj.Rotate(Vector3.down * deltaMove.x * 1.2f, Space.World);  //自转调整
            // Subtracting value2 adds dy/50, so dragging up 10 pixels grows each axis by 0.2.
            float value2 = deltaMove.y * (-1) /50;
            Vector3 oldScale = transform.localScale;
            Vector3 newScale = new Vector3(oldScale.x - value2, oldScale.y - value2, oldScale.z - value2);//根据滑动位移计算正方体新比例
            // A result outside the range is dropped, not clamped, so that frame's change is lost.
            if (newScale.x > 0.3f && newScale.x < 2)
            {
                transform.localScale = newScale;
            }
        }
    }

    private  IEnumerator CustomOnMouseDown()
    {
        Vector3 ScreenSpace = ClickModelAction.ShowModel_Camera.WorldToScreenPoint(transform.position);
        // The offset keeps the grab point fixed on the object, and reusing its screen depth keeps
        // it in the same plane.
        Vector3 offset = transform.position - ClickModelAction.ShowModel_Camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, ScreenSpace.z));
        Debug.Log("down");
        while (Input.GetMouseButton(0))
        {
            Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, ScreenSpace.z);
            Vector3 CurPosition = ClickModelAction.ShowModel_Camera.ScreenToWorldPoint(curScreenSpace) + offset;
            transform.position = CurPosition;
            // Following advances once per physics tick until the button is released.
            yield return new WaitForFixedUpdate();
        }
    }
}
