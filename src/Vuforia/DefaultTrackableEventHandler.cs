/*
 * Reacts to Vuforia tracking changes on an image target by moving the displayed model between the
 * target and ARSceneManager's modelParent. Start registers this component with the
 * TrackableBehaviour on the same object. After that, DETECTED, TRACKED and EXTENDED_TRACKED count
 * as found, and every other status counts as lost. When the target is found, it clears modelParent
 * and spawns the model under the target. When the target is lost and holds a model, it spawns a
 * copy under modelParent, then clears the target.
 */
using UnityEngine;
using DG.Tweening;
namespace Vuforia
{
    public class DefaultTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
    {

        #region PRIVATE_MEMBER_VARIABLES
        private TrackableBehaviour mTrackableBehaviour;
        public static bool isTracking;
        #endregion // PRIVATE_MEMBER_VARIABLES



        #region UNTIY_MONOBEHAVIOUR_METHODS

        void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
         
            // Without a TrackableBehaviour no status events arrive, so the handler does nothing.
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }

        #endregion // UNTIY_MONOBEHAVIOUR_METHODS



        #region PUBLIC_METHODS

        /// <summary>
        /// Implementation of the ITrackableEventHandler function called when the
        /// tracking state changes.
        /// </summary>
        /// 
        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED ||
                newStatus == TrackableBehaviour.Status.TRACKED)
            {
                OnTrackingFound();
            }
            else
            {
                OnTrackingLost();
            }
        }

        #endregion // PUBLIC_METHODS



        #region PRIVATE_METHODS

        private void OnTrackingFound()
        {
            // Clearing modelParent first leaves only the copy spawned under the target, so two
            // models are not shown at once.
            DestroyTargetModel(ARSceneManager._Instances.modelParent, 0.01f);
            ARSceneManager._Instances.ARModelStatus = 1;
            ARSceneManager._Instances.ObjInstantiate("ImageTarget", gameObject.name, transform);
            ARSceneManager._Instances.gotoSceneName = gameObject.name;
            ARSceneManager._Instances.Btn_game.SetActive(true);
            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
        }

        private void OnTrackingLost()
        {
            if (ARSceneManager._Instances == null)
            {
                return;
            }

            // A model counts as present if the target has any child. With no child, nothing is
            // spawned under modelParent, but the target is still cleared below.
            if (transform.childCount > 0 && ARSceneManager._Instances != null)
            {
                ARSceneManager._Instances.ARModelStatus = 2;
                ARSceneManager._Instances.ObjInstantiate("Camera_ShowModel", gameObject.name, ARSceneManager._Instances.modelParent.transform);
            }
            DestroyTargetModel(gameObject, 0.01f);
            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
        }

        void DestroyTargetModel(GameObject objParent, float time)
        {
            // Walks the children from the last index down, so destroying one does not shift the
            // ones still to visit. DestroyImmediate removes each child at once, so childCount is
            // zero before the caller continues.
            for (int i = objParent.transform.childCount - 1; i >= 0; i--)
            {
                GameObject.DestroyImmediate(objParent.transform.GetChild(i).gameObject);
            }
        }
        #endregion // PRIVATE_METHODS
    }

}
