/*
 * Lets touch gestures scale and rotate the object this component is on. With two fingers, Update
 * compares the distance between them with the distance on the previous frame and changes the
 * uniform scale by the difference. That scale is clamped between half and 2.2 times the scale
 * captured in Start. With one finger, the per-frame drag rotates the object about world axes, and
 * freezeX and freezeY switch off the vertical and horizontal parts.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class GestureControl : MonoBehaviour
{
    public static int status = -1;
    private Touch oldTouch1;  //上次触摸点1(手指1)
    private Touch oldTouch2;  //上次触摸点2(手指2)
    private float TouchTime = 0; //控制触屏
    private Vector3 InitialScale;
    protected bool isSelected;
    public bool freezeX;
    public bool freezeY;
    float s = 1f;

    void Start()
    {
        InitialScale = transform.localScale;
    }

    // Update is called once per frame
    protected void Update()
    {
        if (Input.touchCount == 2)//多点触控
        {
            Touch P1 = Input.GetTouch(0);
            Touch P2 = Input.GetTouch(1);
            // On the frame the second finger lands there is no valid earlier pair, so the touches
            // are only stored and nothing is scaled.
            if (P2.phase == TouchPhase.Began)//首次拖动两点
            {
                oldTouch2 = P2;
                oldTouch1 = P1;
            }
            else
            {
                float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
                float currentDistance = Vector2.Distance(P1.position, P2.position);
                float offset = currentDistance - oldDistance; //滑动距离
                // Every 200 pixels of change in spread adds 1 to each axis; fingers moving from
                // 300 to 340 apart give offset 40 and scale +0.2.
                float scale = offset / 200f;

                Vector3 oldScale = transform.localScale;
                Vector3 newScale = new Vector3(oldScale.x + scale, oldScale.y + scale, oldScale.z + scale);//根据滑动位移计算正方体新比例

                transform.localScale = newScale;
                // Only x is tested, and a clamp replaces the whole vector, so a pinch past a bound
                // snaps to exactly 0.5 or 2.2 times the initial scale.
                if (newScale.x < InitialScale.x * 0.5f)
                {
                    transform.localScale = InitialScale * 0.5f;
                }
                if (newScale.x > InitialScale.x * 2.2f)
                {
                    transform.localScale = InitialScale * 2.2f;
                }
                oldTouch1 = P1;
                oldTouch2 = P2;
            }


        }
        if (Input.touchCount == 1)//单点控制方向
        {
            Touch P1 = Input.GetTouch(0);
            Vector2 deltaMove = P1.deltaPosition; //单点触控，滑动位移
            if (!freezeX)
            {
                // This works out to turning deltaMove.y degrees about world x, one degree per
                // pixel of vertical drag.
                transform.Rotate(Vector3.left * -deltaMove.y * 1, Space.World);
            }
            if (!freezeY)
            {
                // Likewise -deltaMove.x degrees about world y.
                transform.Rotate(Vector3.up * -deltaMove.x * 1, Space.World);
            }


        }
    }
}
