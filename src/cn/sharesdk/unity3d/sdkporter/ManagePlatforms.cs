/*
 * MonoBehaviour whose Start is empty, so attaching it changes nothing at runtime.
 */
using UnityEngine;

namespace cn.sharesdk.unity3d.sdkporter
{
    public class ManagePlatforms : MonoBehaviour
    {
        void Start()
        {

        }
    }
}
