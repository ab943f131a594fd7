/*
 * Slides this object along its local forward axis each fixed step by the device's y acceleration,
 * ignoring tilt within ±0.1. For example, y = -0.5 moves it 0.5 units backward per step. Start
 * enables the gyroscope with a 0.1 s update interval.
 */
using UnityEngine;

public class Gyro : MonoBehaviour
{
    bool supportsGyroscope;
    Gyroscope gyro;
    void Start()
    {
        supportsGyroscope = SystemInfo.supportsGyroscope;
        gyro = Input.gyro;
        Input.gyro.updateInterval = 0.1f;
        gyro.enabled = true;
    }



    void FixedUpdate()
    {
        GyroUpdate();
    }

    void GyroUpdate()
    {

        if (Input.acceleration.y < -0.1f)
        {
            transform.Translate(Vector3.forward * Input.acceleration.y);
        }

        if (Input.acceleration.y > 0.1f)
        {
            transform.Translate(Vector3.forward * Input.acceleration.y);
        }
    }


    void OnApplicationQuit()
    {
    }
}
