/*
 * Orbits this object, used as a camera rig, around target with one-finger touch: a horizontal drag
 * turns the yaw x, and a vertical drag zooms the main camera's field of view within 20 to 65. On
 * each frame with one touch, CameraRotate updates both, then MovePosition rebuilds rotation and
 * position from x.
 */
using UnityEngine;

public class FirstViewController : MonoBehaviour {
    private float rotationY;
    public float x;
    public float y;
    private Vector3 direction;
    public float camHeight;//相机与原点的高度差
    public float distance;//相机与原点的距离
    float sensitivityX = 8F;
    float sensitivityY = 8F;
    float fieldOfView;    //相机视野
    float minimumY = -60F;
    float maximumY = 60F;
    float RspeedX = 10f;
    float minAngle = 10;
    float maxAngle = 60;
    public Transform target;//目标
                                
    void Start() {
        fieldOfView = Camera.main.fieldOfView;
    }
    void Update() {
        CameraRotate();
    }
    /// <summary>
    /// 单手旋转镜头
    /// </summary>
    void CameraRotate() {
        if (Input.touchCount == 1) {
            float rotationX = 0;
            // Dragging up gives a negative size, which narrows the view.
            x += Input.GetTouch(0).deltaPosition.x * 2f;
            rotationX -= Input.GetTouch(0).deltaPosition.y * 1f;

            BigORSmall(rotationX);
            MovePosition();
        }
    }
    public void MovePosition() {
        // Pitch stays at 10 degrees; the offset is rotated with the object, placing it distance
        // behind and camHeight above along its own axes so target stays ahead.
        Quaternion rotation = Quaternion.Euler(10, x, 0);       
        direction = new Vector3(0, camHeight, -distance);//相机与原点的位置
        transform.rotation = rotation;
        //让相机离目标会有一段距离
        transform.position = target.position + (rotation * direction);
    }
    /// <summary>
    /// Keeps the field of view between 20 and 65. A change past a limit stops the view at it, and
    /// further change in that direction is ignored.
    /// </summary>
    void BigORSmall(float Size) {
        if (Size > 0) {
            // Only reached if the camera started above 65.
            if (fieldOfView > 65) return;
            fieldOfView = fieldOfView + Size;
            if (fieldOfView > 65) {
                fieldOfView = 65f;
            }
            Camera.main.fieldOfView = fieldOfView;
        }
        if (Size < 0) {
            if (fieldOfView < 20) return;
            fieldOfView = fieldOfView + Size;
            if (fieldOfView < 20) {
                fieldOfView = 20f;
            }
            Camera.main.fieldOfView = fieldOfView;
        }
    }
    /// <summary>
    /// Wraps by one turn at most, then clamps; 370 becomes 10.
    /// </summary>
    static float ClampAngle(float angle, float min, float max) {
        if (angle < -360) {
            angle += 360;
        }
        if (angle > 360) {
            angle -= 360;
        }
        return Mathf.Clamp(angle, min, max);
    }
    void RotateItself() {
        //旋转自身
        if (Input.touchCount == 1) {
            // Turns in place instead of orbiting; pitch is clamped to -60..60 and applied negated.
            float y_angle = transform.localEulerAngles.y + Input.GetTouch(0).deltaPosition.x * 2f;
            rotationY += Input.GetTouch(0).deltaPosition.y * 2f;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
            transform.localEulerAngles = new Vector3(-rotationY, y_angle, 0);
        }
    }
}
