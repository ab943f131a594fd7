using UnityEngine;

/// <summary>
/// Moves this object forward along its own axis in proportion to the y tilt, ignoring the ±0.1 dead
/// band; y = -0.5 moves it 0.5 units per physics step.
/// </summary>
public class Gyro : MonoBehaviour
{
    bool gyinfo;
    Gyroscope go;
    void Start()
    {
        gyinfo = SystemInfo.supportsGyroscope;
        go = Input.gyro;
        Input.gyro.updateInterval = 0.1f;
        go.enabled = true;
    }



    void FixedUpdate()
    {
        GyroUpdate();
    }

    void GyroUpdate()
    {

        Vector3 m_SpeedAcceleration = go.userAcceleration;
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
