/*
 * Turns pointer events on a GameObject into callbacks that can be assigned. Get reuses or adds the
 * single listener on an object, and callers then set the delegates. Each handler passes the
 * GameObject to its delegate when one is set. A click also plays a short punch animation and a
 * shared click sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.EventSystems;

public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler
{

    static public EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null) listener = go.AddComponent<EventTriggerListener>();
        return listener;
    }

    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;
    public VoidDelegate onDown;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;
    public VoidDelegate onUp;

    public void OnPointerClick(PointerEventData eventData)
    {

        // onClick runs only after the 0.1 s punch completes (0.4 per axis, vibrato 10, elasticity
        // 1). It is therefore delayed, and it is skipped if the tween is killed first.
        transform.DOPunchScale(new Vector3(0.4f, 0.4f, 0.4f), .1f, 10, 1).OnComplete(() => { if (onClick != null) onClick(gameObject); });
        // One click sound object is shared by name and is created on the first click that finds
        // the clip.
        GameObject clickAudioObject = GameObject.Find("ClickAudioSource");
        if (clickAudioObject == null )
        {
            
            AudioClip clickClip = Resources.Load<AudioClip>("Audio/click");
            // If the clip is missing, nothing is created, and the load is tried again on every
            // click.
            if(clickClip!=null)
            {
                AudioSource clickAudioSource=   new GameObject("ClickAudioSource").AddComponent<AudioSource>();
                clickAudioSource.clip = clickClip;
                clickAudioSource.playOnAwake = false;
                clickAudioSource.loop = false;
                // Sound plays only when voice_Open is 0, which is also the value returned when the
                // key was never set.
                if(PlayerPrefs.GetInt("voice_Open")==0)
                {
                    clickAudioSource.Play();
                }
              
            }
           
        }
        else
        {
            if (PlayerPrefs.GetInt("voice_Open") == 0)
            {
                clickAudioObject.GetComponent<AudioSource>().Play();
            }
        }
    }
  
    /// <summary>
    /// 当物体被按下
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null) onDown(gameObject);

    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null) onUp(gameObject);
    }
    /// <summary>
    /// 当鼠标进入该物体
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null) onEnter(gameObject);
    }
    /// <summary>
    /// 当鼠标离开该物体
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null) onExit(gameObject);
    }
}
