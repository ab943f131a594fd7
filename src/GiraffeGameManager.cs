/*
 * Runs a stacking game in portrait: a hand tween swings left and right holding a block, and
 * tapping the hand releases the block onto the tower. Choosing a target in the level panel clears
 * the old tower, resets the score text and the hand, and spawns the first block. StopMove drops
 * the current block by enabling gravity and moving it out of roomParent. Update then spawns the
 * next block once roomParent is empty and the hand is near either end of its swing. isMoving and
 * isInstant limit each swing to one release and one spawn.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class GiraffeGameManager : MonoBehaviour
{

    public bool isOpenUI = false;

    GameObject hitModel;

    public EventSystem eventSystem;         //Event system
    public GraphicRaycaster graphicRaycaster;   //Graphic Raycaster
    public Transform hand;
    /// <summary>
    /// Holds only the block the hand is carrying; Update reads a child count of zero as the block
    /// having been released.
    /// </summary>
    public Transform roomParent;
    public Transform[] pre;
    public Transform preTopRoom;//顶层
    public Transform parent;
    Transform currentObj;
    public Rigidbody floor;
    public RectTransform tower, Giraffe;
    int count;
    private static GiraffeGameManager _Instance;
    public static GiraffeGameManager Instance
    {
        get
        {
            return _Instance;
        }
    }


    public Text m_score;
    public GameObject Btn_Back, Btn_50, Btn_100, Btn_Other, BtnCloseChoiceLevel, Btn_Back2, Btn_ReStart;
    public GameObject gameOver, breakingOver, winGameOver;
    public Text gameOverScore, breakingScore, historyScore;
    public ParticleSystem ps;
    public Transform[] LoopBg;
    public AudioSource BGMusicAudioSource, CollisionAudioSource;
    /// <summary>
    /// Its Count drives the top-piece choice in InstantiateObj and the faster swing in
    /// PingPongMove.
    /// </summary>
    public Stack<Rigidbody> rightRg = new Stack<Rigidbody>();
    public int m_Target = 50;
    bool isBegin = true;
    bool isInstant;//是否是生成
    bool isMoving = true;//手是否在右移动
    void Awake()
    {
        Screen.orientation = ScreenOrientation.Portrait;
    }

    void Start()
    {
        _Instance = this;



        Btn_50.transform.parent.gameObject.SetActive(true);
        EventTriggerListener.Get(Btn_Back).onClick = __ClickBtn_Back;
        EventTriggerListener.Get(BtnCloseChoiceLevel).onClick = __BtnCloseChoiceLevel;
        EventTriggerListener.Get(Btn_50).onClick = __ClickChoiceTarget;
        EventTriggerListener.Get(Btn_100).onClick = __ClickChoiceTarget;
        EventTriggerListener.Get(Btn_Other).onClick = __ClickChoiceTarget;

        EventTriggerListener.Get(Btn_Back2).onClick = __ClickBtn_Back;
        EventTriggerListener.Get(Btn_ReStart).onClick = __ClickBtn_ReStart;


        if (PlayerPrefs.GetInt("music_Open") == 0)
        {
            BGMusicAudioSource.Play();
        }
        else
        {
            BGMusicAudioSource.Stop();
        }

    }


    void __BtnCloseChoiceLevel(GameObject go)
    {
        go.transform.parent.gameObject.SetActive(false);
        Btn_ReStart.transform.parent.gameObject.SetActive(true);
    }

    void __ClickBtn_ReStart(GameObject go)
    {
        Btn_ReStart.transform.parent.gameObject.SetActive(false);
        Btn_50.transform.parent.gameObject.SetActive(true);
    }


    void __ClickChoiceTarget(GameObject go)
    {
        if (go.name == "50Btn")
        {
            m_Target = 50;
        }
        else if (go.name == "100Btn")
        {
            m_Target = 100;
        }
        else
        {
            // Any other button gives an endless round, since InstantiateObj picks the top piece
            // only for targets of 50 or 100.
            m_Target = 99999999;
        }

        // Destroy takes effect at the end of the frame, so each FindGameObjectsWithTag call
        // returns the same array and the loop removes every tagged object.
        for (int i = 0; i < GameObject.FindGameObjectsWithTag("tower").Length; i++)
        {
            Destroy(GameObject.FindGameObjectsWithTag("tower")[i]);
        }


        isOpenUI = false;

        Instance.ps.transform.localPosition = new Vector3(Instance.ps.transform.localPosition.x, -0.00724944f, -0.0146f);



        hand.GetComponent<RectTransform>().anchoredPosition = new Vector2(-106f, 1428f);//老鹰头左右移动组件位置

        rightRg.Clear();
        m_score.text = 0 + "m";


        // Killing the old hand tweens first keeps two ping-pong chains from running at once. The
        // new chain stays paused until CoroutinePlayHand plays it.
        DOTween.Kill(hand, false);
        PingPongMove(-800, 800, 3f);//先让手左右移动
        DOTween.Pause(hand);
        if (isBegin)
        {
            StartCoroutine(LandInstantiate(0f));//生成第一个积木
            isBegin = false;
        }
        else
        {

            StartCoroutine(LandInstantiate(0));
            // After a round the hand may be left with isMoving false, so it is re-armed for the
            // next tap; on the first round the field already starts true.
            isMoving = true;
        }


        go.transform.parent.gameObject.SetActive(false);
        go.transform.parent.parent.gameObject.SetActive(false);
    }

    void Update()
    {

        if (roomParent.childCount == 0)//积木砸中地板的时候
        {
            // The hand swings between -800 and 800, so beyond 790 in either direction it is at the
            // end of a pass, and only there does a new block appear.
            if (hand.localPosition.x > 790 | hand.localPosition.x < -790)
            {
                if (!isInstant)
                {
                    InstantiateObj();
                }
            }
        }

        // A touch over any UI graphic is left to the UI, so pressing a button does not drop a
        // block.
        if (CheckGuiRaycastObjects())
        {
            return;
        }
        if (Input.touchCount == 1)
        {

            Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
            ClickAction(ray);
        }
    }



    //手左右移动
    void PingPongMove(float From, float To, float m_time)
    {
        //越堆越高速度增加
        if (rightRg.Count > 20)
        {
            // Checked only as each leg starts, and the new duration is passed on, so once the
            // stack passes 20 every later leg takes 2.2 s.
            m_time = 2.2f;
        }
        hand.DOLocalMoveX(To, m_time).SetEase(Ease.Linear).OnComplete(() => { PingPongMove(To, From, m_time); });
    }

    void ClickAction(Ray ray)
    {

        RaycastHit hit;
        Physics.Raycast(ray, out hit);

        // Only a collider named "Bone001" counts as a tap to release.
        if (hit.transform && hit.transform.name == "Bone001")
        {
            hitModel = hit.transform.gameObject;
            StopMove();
        }
    }

    public void StopMove()
    {
        if (isMoving)
        {
            isInstant = false;

            DOTween.Pause(hand);//停止移动
            hand.GetChild(0).GetComponent<Animator>().Play("opening");
            isMoving = false;
            // Moving the block under parent empties roomParent, which lets Update spawn the next
            // block. Disabling the tapped collider prevents a second release until InstantiateObj
            // turns it back on.
            currentObj.GetComponent<Rigidbody>().useGravity = true;//先给个物理运动
            currentObj.parent = parent;
            hitModel.GetComponent<BoxCollider>().enabled = false;
        }


    }

    void __ClickBtn_Back(GameObject o)
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        AsyncLoad.AsyncLoading("ARScene");
    }
    public void CoroutinePlayHand()
    {
        // Resumes the paused swing and re-arms StopMove.
        DOTween.Play(hand);
        isMoving = true;
    }

    IEnumerator LandInstantiate(float time)
    {
        yield return new WaitForSeconds(time);
        InstantiateObj();

    }

    void InstantiateObj()
    {
        GameObject obj = null;
        // With a target of 50 or 100, the last block (49 or 99 already stacked) is the top piece.
        if (m_Target == 50 && rightRg.Count == 49)
        {
            obj = Instantiate(preTopRoom.gameObject);
        }
        else if (m_Target == 100 && rightRg.Count == 99)
        {
            obj = Instantiate(preTopRoom.gameObject);
        }
        else
        {
            // Integer Random.Range excludes the upper bound, so pre needs at least four entries,
            // indices 0 to 3.
            obj = Instantiate(pre[Random.Range(0, 4)].gameObject);
        }

        obj.transform.parent = roomParent;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = new Vector3(0, -0.02f, 0);
        obj.transform.eulerAngles = new Vector3(-90, -90);
        currentObj = obj.transform;
        // count is never reset, so block names stay distinct across rounds.
        obj.name = "room" + count;
        hand.GetChild(0).GetComponent<Animator>().Play("grip"); ;
        count++;

        if (hitModel != null)//第一次生成会出错，hitModel为空,加个判断
        {
            hitModel.GetComponent<BoxCollider>().enabled = true;
        }

        isInstant = true;
    }

    #region   用UGUity遇到问题去重写判断是否点击物体
    /// <summary>
    /// 检查是否命中UGUI层
    /// </summary>
    /// <returns>如果命中UGUI，返回true。反之，返回false。</returns>
    bool CheckGuiRaycastObjects()
    {
        // Tests the UGUI at Input.mousePosition; any result at that point counts as a hit.
        PointerEventData eventData = new PointerEventData(eventSystem);
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;

        List<RaycastResult> list = new List<RaycastResult>();
        graphicRaycaster.Raycast(eventData, list);

        return list.Count > 0;
    }
    #endregion
}
