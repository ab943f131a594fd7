using UnityEngine;

namespace Vuforia
{
    // Component used to implement the ImageTarget features
    public class ImageTargetBehaviour : ImageTargetAbstractBehaviour
    {
    }
}
