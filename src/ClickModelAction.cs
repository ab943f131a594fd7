/*
 * Turns single touches on 3D models into actions, ignoring any touch that lands on UI.
 * ARSceneManager.ARModelStatus picks the mode. In mode 1 it ray-casts from the AR camera, records
 * the hit object's name in hitModelName, plays its "Act" animation and slides out the detail
 * panel. In mode 2 it ray-casts from the model-view camera and only plays the animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClickModelAction : MonoBehaviour {

    Transform hitModel;
    Animator animator;

    public static Camera UIcamera;
    public static Camera aRCamera;
    public static Camera ShowModel_Camera;
    public static string hitModelName;

    public EventSystem eventSystem;
    public GraphicRaycaster graphicRaycaster;

    // Use this for initialization
    void Start () {

        // Cameras are found by path and kept in static fields so other scripts can reach them.
        aRCamera = GameObject.Find("ARCamera/Camera").GetComponent<Camera>();

        ShowModel_Camera = GameObject.Find("Camera_ShowModel").GetComponent<Camera>();
    }
	
	// Update is called once per frame
	void Update () {


        // Any UI graphic under the pointer blocks the model ray-cast for this frame.
        if (CheckGuiRaycastObjects())
        {

            return;
        }


        // The test is on touch count, not touch phase, so a held finger repeats the ray-cast and
        // CrossFade every frame it stays down.
        if (Input.touchCount == 1)
        {
            if (ARSceneManager._Instances.ARModelStatus == 1)
            {
                Ray ray = aRCamera.ScreenPointToRay(Input.GetTouch(0).position);

                ShowModelDetail(ray);
            }
            else if (ARSceneManager._Instances.ARModelStatus == 2)
            {
                Ray ray = ShowModel_Camera.ScreenPointToRay(Input.mousePosition);

                PlayAni(ray);

            }

        }
        
    }

    /// <summary>
    /// 点击模型，播放动画
    /// </summary>
    /// <param name="ray"></param>
    void PlayAni(Ray ray)
    {
        RaycastHit hitInfo;

        // The model needs a collider to be hit and an Animator on the hit transform, or
        // GetComponent returns null and the CrossFade call throws.
        if (Physics.Raycast(ray, out hitInfo))
        {
            hitModel = hitInfo.transform;
          
            animator = hitModel.GetComponent<Animator>();
            // Blends into Act over 0.4 s here, against 0.1 s when the detail view opens.
            animator.CrossFade("Act", 0.4f);
        }


    }

    /// <summary>
    /// 显示恐龙资料
    /// </summary>
    void ShowModelDetail(Ray ray)
    {
        RaycastHit hitInfo;

        if (Physics.Raycast(ray, out hitInfo))
        {
            hitModel = hitInfo.transform;
            // This is the object's name, which ObjInstantiate sets to the prefab name.
            hitModelName = hitModel.name;
            hitModel.GetComponent<Animator>().CrossFade("Act", 0.1f);
            ARSceneManager._Instances.ShowModelDetail();
        }


    }



    /// <summary>
    /// UGUI是否被点击
    /// </summary>
    /// <returns></returns>
    bool CheckGuiRaycastObjects()
    {

            // Builds a pointer event at the mouse position and asks the GraphicRaycaster for hits;
            // any result counts as a UI click.
            PointerEventData eventData = new PointerEventData(eventSystem);

            eventData.pressPosition = Input.mousePosition;
            eventData.position = Input.mousePosition;

            List<RaycastResult> list = new List<RaycastResult>();

           graphicRaycaster.Raycast(eventData, list);

           return list.Count > 0;
  
    }



 
}
