/*
 * Lets a single touch pick objects tagged rubbish and move a quiz forward. Start hides
 * QuizzesPanel's bottomUI at y -160 at once and turns off raycasting on its parent image. A hit on
 * rubbish attaches a click effect, slides the panel up to 140, turns that raycasting back on and
 * asks the panel for the next question.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickModelTooth : MonoBehaviour
{
    /// <summary>
    /// These are static, so the last hit object and its effect can be reached without an instance.
    /// Each new hit overwrites them.
    /// </summary>
    public static Transform hitModel;
    public ParticleSystem effectCick;
    public static ParticleSystem click;
    void Start()
    {
        QuizzesPanel._INSTANCE.bottomUI.DOAnchorPosY(-160, 0, false);
        QuizzesPanel._INSTANCE.bottomUI.parent.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
    }
    void Update()
    {
        if (CheckGuiRaycastObjects())
        {
            return;
        }

        // Runs on every frame that has exactly one touch, not only when the touch begins, so a
        // held touch on rubbish repeats ClickAction each frame.
        if (Input.touchCount == 1)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
            ClickAction(ray);
        }
    }
    /// <summary>
    /// 点击动作
    /// </summary>
    /// <param name="ray"></param>
    void ClickAction(Ray ray)
    {
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            if (hit.transform.tag == "rubbish")
            {
                hitModel = hit.transform;
                click = Instantiate(effectCick);
                click.transform.parent = hitModel;
                click.transform.localPosition = Vector3.zero;
                click.Play();
                QuizzesPanel._INSTANCE.bottomUI.DOAnchorPosY(140, 0.5f, false).SetEase(Ease.OutElastic);
                // Once this is on, the parent image catches UI raycasts, so CheckGuiRaycastObjects
                // reports a hit and taps over the image are ignored.
                QuizzesPanel._INSTANCE.bottomUI.parent.GetComponent<UnityEngine.UI.Image>().raycastTarget = true;
                QuizzesPanel._INSTANCE.NextQuestion();
            }
        }

    }
    /// <summary>
    /// 点击了UI射线
    /// </summary>
    /// <returns></returns>
    private bool CheckGuiRaycastObjects()
    {
        // Probes at the mouse position rather than the touch, and treats a hit on any graphic as a
        // UI hit.
        PointerEventData eventData = new PointerEventData(QuizzesPanel._INSTANCE.eventSystem);
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;
        List<RaycastResult> list = new List<RaycastResult>();
        QuizzesPanel._INSTANCE.graphicRaycaster.Raycast(eventData, list);
        return list.Count > 0;
    }
}
