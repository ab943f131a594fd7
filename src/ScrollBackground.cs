/*
 * Slides this object along its local z axis at Speed units per second, keeping the distance
 * travelled in mOffset.
 */
using UnityEngine;

public class ScrollBackground : MonoBehaviour
{
    public float Speed;

    private float mOffset;
    private Transform mTransform;
    int i = 3;
    protected void Awake()
    {
        mTransform = transform;
    }

    protected void Update()
    {
        // Time.deltaTime keeps the rate independent of frame rate; a positive Speed moves toward
        // negative z.
        mOffset -= Time.deltaTime * Speed;
        if (mOffset <= -10f)
        {

        }

        // Local x and y are forced to zero every frame.
        mTransform.localPosition = new Vector3(0f, 0f, mOffset);

    }

}
