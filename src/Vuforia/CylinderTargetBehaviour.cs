namespace Vuforia
{
    // This class has no functionality in addition to its abstract base class.

    public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour
    {
    }
}
