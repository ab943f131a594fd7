/*
 * Concrete component that adds nothing to HideExcessAreaAbstractBehaviour from Vuforia.
 */
namespace Vuforia
{
    public class HideExcessAreaBehaviour : HideExcessAreaAbstractBehaviour
    {
    }
}
