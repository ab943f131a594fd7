/*
 * Implements Vuforia's IBehaviourComponentFactory. Each Add method adds the concrete component for
 * an abstract behaviour type to the given GameObject and returns it typed as that abstract base.
 * One further method creates the VuforiaConfiguration instance.
 */
using UnityEngine;

namespace Vuforia
{
    public class VuforiaBehaviourComponentFactory : IBehaviourComponentFactory
    {
        /// <summary>
        /// Each method is a single AddComponent call that pairs an abstract return type with its
        /// concrete subclass. Supporting a new concrete behaviour means naming its subclass here.
        /// </summary>
        public MaskOutAbstractBehaviour AddMaskOutBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<MaskOutBehaviour>();
        }

        public VirtualButtonAbstractBehaviour AddVirtualButtonBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<VirtualButtonBehaviour>();
        }

        public TurnOffAbstractBehaviour AddTurnOffBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<TurnOffBehaviour>();
        }

        /// <summary>
        /// ComponentFactoryStarterBehaviour installs an instance of this class as
        /// BehaviourComponentFactory.Instance during its Awake.
        /// </summary>
        public ImageTargetAbstractBehaviour AddImageTargetBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<ImageTargetBehaviour>();
        }

        public MultiTargetAbstractBehaviour AddMultiTargetBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<MultiTargetBehaviour>();
        }

        public CylinderTargetAbstractBehaviour AddCylinderTargetBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<CylinderTargetBehaviour>();
        }

        public WordAbstractBehaviour AddWordBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<WordBehaviour>();
        }

        public TextRecoAbstractBehaviour AddTextRecoBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<TextRecoBehaviour>();
        }

        public ObjectTargetAbstractBehaviour AddObjectTargetBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<ObjectTargetBehaviour>();
        }

        public VuMarkAbstractBehaviour AddVuMarkBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<VuMarkBehaviour>();
        }

        /// <summary>
        /// CreateInstance builds a new in-memory ScriptableObject rather than loading a saved
        /// asset.
        /// </summary>
        public VuforiaAbstractConfiguration CreateVuforiaConfiguration()
        {
            return ScriptableObject.CreateInstance<VuforiaConfiguration>();
        }
    }
}
