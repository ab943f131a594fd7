/*
 * Runs a balance game in which an elephant walks along its local z axis and the player keeps it
 * from touching the colliders named "left" and "right". Awake wires the UI and picks the control
 * mode. With a gyroscope, tilt moves this rig and an intro button starts play; without one, hold
 * buttons move the elephant and play starts at once. __ClickstartPlayBtn resets state and runs a
 * sprite countdown whose last tween clears isStop and starts DownTime. FixedUpdate does nothing
 * while isStop is set; a collision sets it again and shows FailPanel, and uptime counts the
 * seconds survived.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class ElephantGame : MonoBehaviour
{
    //大象游戏
    public Transform elephant;
    private Animator elephantAnimator;

    public GameObject Btn_Back, Btn_Back2;
    public GameObject m_LeftBtn, m_RightBtn;//左右游动按钮
    public GameObject startPlayBtn;//开始游戏按钮

    public GameObject m_InstroduceBtn;//游戏说明


    private bool isPointDown_LeftBtn, isPointDown_RightBtn;
    public Text m_time;
    int uptime;
    public Image timeImage;
    public Sprite[] dowmTime;//倒数图片

    public GameObject FailPanel;

    #region   重力感应介入
    bool supportsGyroscope;
    Gyroscope gyro;
    #endregion

    public AudioSource BGMusicAudioSource;//背景音乐
    #region  运动方向
    private bool isFreeMove = true, isForward = true;
    #endregion

    /// <summary>
    /// Play stays frozen from load until the countdown in __ClickstartPlayBtn ends, and again after
    /// any fall.
    /// </summary>
    private bool isStop = true;

    /// <summary>
    /// Makes GyroUpdate pick a walking direction only once per stay inside the tilt dead zone; any
    /// tilt outside it clears the flag, so the next return picks again.
    /// </summary>
    bool hadGetRandom;
    private Vector3 elephantStartPos;//大象初始位置
    void Awake()
    {
        // Starts at scale zero so each countdown sprite grows from nothing.
        timeImage.transform.localScale = Vector3.zero;
        EventTriggerListener.Get(m_LeftBtn).onDown = __ClickBtnLeftDown;
        EventTriggerListener.Get(m_RightBtn).onDown = __ClickBtnRightDown;
        EventTriggerListener.Get(m_LeftBtn).onUp = __ClickBtnLeftUp;
        EventTriggerListener.Get(m_RightBtn).onUp = __ClickBtnRightUp;
        EventTriggerListener.Get(startPlayBtn).onUp = __ClickstartPlayBtn;
        EventTriggerListener.Get(Btn_Back).onClick = __ClickBtn_Back;
        EventTriggerListener.Get(Btn_Back2).onClick = __ClickBtn_Back;
        EventTriggerListener.Get(m_InstroduceBtn).onClick = _IntroduceBtn;
        elephantAnimator = elephant.GetComponent<Animator>();
        elephantStartPos = elephant.localPosition;


        // On this path play starts only when the intro button is clicked, since the countdown is
        // not launched here.
        if (SystemInfo.supportsGyroscope)
        {
            supportsGyroscope = SystemInfo.supportsGyroscope;
            gyro = Input.gyro;
            Input.gyro.updateInterval = 0.1f;
            gyro.enabled = true;
            m_LeftBtn.SetActive(false);
            m_RightBtn.SetActive(false);
            m_InstroduceBtn.SetActive(true);
        }
        else
        {
            // The countdown runs through DOTween, so this call only schedules it; isStop stays
            // true until the last tween ends.
            __ClickstartPlayBtn(gameObject);
            m_LeftBtn.SetActive(true);
            m_RightBtn.SetActive(true);
            m_InstroduceBtn.SetActive(false);
        }
    }

    void Start()
    {



        // GetInt returns 0 when the key is missing, so music plays by default and stops only when
        // "music_Open" holds a nonzero value.
        if (PlayerPrefs.GetInt("music_Open") == 0)
        {
            BGMusicAudioSource.Play();
        }
        else
        {
            BGMusicAudioSource.Stop();
        }
    }

    void _IntroduceBtn(GameObject go)
    {
        // go is the intro button itself, so it hides after one use; the countdown is passed this
        // component's object, which __ClickstartPlayBtn does not read.
        go.SetActive(false);
        __ClickstartPlayBtn(gameObject);
    }

    void __ClickBtn_Back(GameObject o)
    {
        // Passes the scene name "ARScene" to AsyncLoad.AsyncLoading.
        AsyncLoad.AsyncLoading("ARScene");
    }

    /// <summary>
    /// Also the retry path: it resets the timer, the rig and the elephant, then plays four sprites from dowmTime
    /// (at least four entries needed) before unfreezing play, about 4 seconds in all.
    /// </summary>
    void __ClickstartPlayBtn(GameObject go)
    {

        FailPanel.SetActive(false);
        uptime = 0;
        m_time.text = uptime + "";
        // Put the rig back at its start pose so the player can line the elephant up before play
        // resumes, and the elephant back where the scene placed it, off the edge it fell from.
        transform.localPosition = new Vector3(-0.033f, 0f, 0.2f);//开始游戏方便玩家把大象摆好位置
        elephant.localPosition = elephantStartPos;

        // Each of the first three sprites takes 0.3 s to grow, then a 0.4 s delay and 0.3 s to
        // shrink, 1.0 s each. The fourth waits 0.4 s, grows in 0.3 s, then waits 0.2 s and shrinks
        // in 0.2 s, 1.1 s, so play resumes 4.1 s after the click.
        timeImage.sprite = dowmTime[0];
        timeImage.transform.DOScale(Vector3.one, 0.3f).OnComplete(() =>
        {
            timeImage.transform.DOScale(Vector3.zero, 0.3f).SetDelay(0.4f).OnComplete(() =>
            {
                timeImage.sprite = dowmTime[1];
                timeImage.transform.DOScale(Vector3.one, 0.3f).OnComplete(() =>
                {
                    timeImage.transform.DOScale(Vector3.zero, 0.3f).SetDelay(0.4f).OnComplete(() =>
                    {
                        timeImage.sprite = dowmTime[2];
                        timeImage.transform.DOScale(Vector3.one, 0.3f).OnComplete(() =>
                        {
                            timeImage.transform.DOScale(Vector3.zero, 0.3f).SetDelay(0.4f).OnComplete(() =>
                            {
                                timeImage.sprite = dowmTime[3];
                                timeImage.transform.DOScale(Vector3.one, 0.3f).SetDelay(0.4f).OnComplete(() =>
                                {
                                    timeImage.transform.DOScale(Vector3.zero, 0.2f).SetDelay(0.2f).OnComplete(() =>
                                    {
                                        isStop = false;
                                        // A retry stops the earlier DownTime loop first, so one
                                        // loop counts one per second.
                                        StopAllCoroutines();
                                        StartCoroutine(DownTime());
                                    });
                                });
                            });
                        });
                    });
                });
            });
        });
    }

    IEnumerator __DownTime()
    {
        timeImage.sprite = dowmTime[0];
        yield return new WaitForSeconds(1f);
        timeImage.sprite = dowmTime[1];
        yield return new WaitForSeconds(1f);
        timeImage.sprite = dowmTime[2];
        yield return new WaitForSeconds(0.5f);
        timeImage.sprite = dowmTime[2];
    }



    void FixedUpdate()
    {
        if (isStop) return;
        if (!SystemInfo.supportsGyroscope)
        {
            DontSupportsGyroscope();
        }
        else
        {
            GyroUpdate();

        }

    }

    void GyroUpdate()
    {


        // Tilt within ±0.1 on x counts as level. There the elephant walks by itself in a random
        // direction at 1/300 units per fixed step, and the player must tilt to counter it. Values
        // exactly at ±0.1 match none of the three branches and leave the state unchanged.
        if (Input.acceleration.x > -0.1f && Input.acceleration.x < 0.1f)
        {
            isFreeMove = true;
            if (!hadGetRandom)//确保只随机方向一次
            {
                if (Random.Range(0, 2) == 0)
                {
                    isForward = true;
                }
                else
                {
                    isForward = false;
                }
                hadGetRandom = true;
            }
        }

        if (isFreeMove)
        {
            if (isForward)
            {
                elephant.Translate(Vector3.forward / 300);
                elephantAnimator.CrossFade("forward", 0.01f);
            }
            else
            {
                elephant.Translate(Vector3.back / 300);
                elephantAnimator.CrossFade("back", 0.01f);
            }
        }

        if (Input.acceleration.x < -0.1f)
        {
            // Tilt moves this rig, not the elephant, by acceleration.x / 50 along forward; for
            // example, x = -0.5 moves it back 0.01 units per step. Clearing isFreeMove stops the
            // walking while tilted.
            transform.Translate(Vector3.forward / 50 * Input.acceleration.x);
            isFreeMove = false;
            hadGetRandom = false;
            elephantAnimator.CrossFade("back", 0.01f);
        }

        if (Input.acceleration.x > 0.1f)
        {
            isFreeMove = false;
            hadGetRandom = false;
            transform.Translate(Vector3.forward / 50 * Input.acceleration.x);
            elephantAnimator.CrossFade("forward", 0.01f);
        }

    }

    void DontSupportsGyroscope()//没有重力感应的情况下
    {
        // Walking has no bounds here, so it continues until a button is held or the elephant
        // reaches an edge collider.
        if (isFreeMove)
        {
            if (isForward)
            {
                elephant.Translate(Vector3.forward / 300);
                elephantAnimator.CrossFade("forward", 0.01f);
            }
            else
            {
                elephant.Translate(Vector3.back / 300);
                elephantAnimator.CrossFade("back", 0.01f);
            }
        }


        if (isPointDown_LeftBtn)
        {
            // Button moves are limited to local z between 0 and 0.4, checked before the step; from
            // z = 0.399 one step of about 0.0033 still lands just past 0.4.
            if (elephant.localPosition.z > 0)
            {
                elephant.Translate(Vector3.back / 300);
                elephantAnimator.CrossFade("back", 0.01f);
            }
        }
        if (isPointDown_RightBtn)
        {
            if (elephant.localPosition.z < 0.4)
            {
                elephant.Translate(Vector3.forward / 300);
                elephantAnimator.CrossFade("forward", 0.01f);
            }
        }
    }

    /// <summary>
    /// Only colliders named exactly "left" or "right" end the run. The name picks the fall
    /// animation: backward for "left", forward for "right".
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.name == "left")
        {
            isStop = true;
            elephantAnimator.CrossFade("backDown", 0.01f);
            FailPanel.SetActive(true);
        }

        if (collision.collider.name == "right")
        {
            isStop = true;
            elephantAnimator.CrossFade("forwardDown", 0.01f);
            FailPanel.SetActive(true);
        }
    }

    void __ClickBtnLeftDown(GameObject o)
    {
        isPointDown_LeftBtn = true;
        isFreeMove = false;
    }
    void __ClickBtnRightDown(GameObject o)
    {
        isPointDown_RightBtn = true;
        isFreeMove = false;
    }
    void __ClickBtnLeftUp(GameObject o)
    {
        isPointDown_LeftBtn = false;
        // Releasing resumes walking in a fresh direction, each with even odds from Random.Range(0,
        // 2).
        isFreeMove = true;
        if (Random.Range(0, 2) == 0)
        {
            isForward = true;
        }
        else
        {
            isForward = false;
        }

    }
    void __ClickBtnRightUp(GameObject o)
    {
        isPointDown_RightBtn = false;
        isFreeMove = true;
        if (Random.Range(0, 2) == 0)
        {
            isForward = true;
        }
        else
        {
            isForward = false;
        }
    }

    //倒计时
    IEnumerator DownTime()
    {
        // Restarts itself after each tick instead of looping, so it runs until StopAllCoroutines.
        // While isStop is set, the ticks still happen but uptime stays put.
        yield return new WaitForSeconds(1);
        if (!isStop)
        {
            uptime = uptime + 1;
            m_time.text = uptime + "";
        }
        StartCoroutine(DownTime());
    }



}
