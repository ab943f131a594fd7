/*
 * Runs a 60-second lion feeding round. CreateFood spawns food along x every second, with up to six
 * on screen at once, while the lion moves sideways by tilt or by hold buttons. DownTime counts the
 * timer down once a second and shows FailPanel when it reaches zero; restart resets the score and
 * timer and starts a new food loop. The static Instance exposes Bomb_Lion, which swaps in the
 * second material for a second, and _StopMove, which freezes movement for a given time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class LionGamManager : MonoBehaviour
{
    //开始Back
    public GameObject Btn_Back, Btn_Back2, Btn_ReStart;
    //失败面板
    public GameObject FailPanel;
    public Transform[] food;//随机食物
    public Transform foodParent;
    public int downTime = 60;
    public Transform m_Lion;

    public Material[] lion_Material;//0为原始材质，1爆炸材质

    public GameObject m_LeftBtn, m_RightBtn;//左右游动按钮
    public Transform lion_Mouth;
    public int score;
    public Text m_time, m_Score;
    bool isPointDown_LeftBtn, isPointDown_RightBtn;
    public ParticleSystem effectMeat, EffectBomb, effectVegetables;//吃食物屏幕特效
    /// <summary>
    /// Checked by FixedUpdate and by the button-down handlers, so while it is false, presses do not
    /// arm movement and tilt does nothing.
    /// </summary>
    public bool canMove = true;//能不能移动

    public AudioSource BGMusicAudioSource;//背景音乐
    private static LionGamManager _instance;
    public static LionGamManager Instance
    {
        get
        {
            return _instance;
        }
    }
    #region  重力感应介入
    bool supportsGyroscope;
    Gyroscope gyro;
    #endregion


    void Start()
    {
        _instance = this;
        canMove = true;
        StartCoroutine(CreateFood(1f));
        EventTriggerListener.Get(m_LeftBtn).onDown = __ClickBtnLeftDown;
        EventTriggerListener.Get(m_RightBtn).onDown = __ClickBtnRightDown;
        EventTriggerListener.Get(m_LeftBtn).onUp = __ClickBtnLeftUp;
        EventTriggerListener.Get(m_RightBtn).onUp = __ClickBtnRightUp;
        EventTriggerListener.Get(Btn_Back).onClick = __ClickBtn_Back;
        EventTriggerListener.Get(Btn_Back2).onClick = __ClickBtn_Back;
        EventTriggerListener.Get(Btn_ReStart).onClick = __ClickBtn_ReStart;

        if (SystemInfo.supportsGyroscope)
        {
            supportsGyroscope = SystemInfo.supportsGyroscope;
            gyro = Input.gyro;
            Input.gyro.updateInterval = 0.1f;
            gyro.enabled = true;
            m_LeftBtn.SetActive(false);
            m_RightBtn.SetActive(false);
        }
        else
        {
            m_LeftBtn.SetActive(true);
            m_RightBtn.SetActive(true);
        }
        if (PlayerPrefs.GetInt("music_Open") == 0)
        {
            BGMusicAudioSource.Play();
        }
        else
        {
            BGMusicAudioSource.Stop();
        }
        StartCoroutine(DownTime());
    }

    //游戏倒计时
    IEnumerator DownTime()
    {
        yield return new WaitForSeconds(1);
        // Restarts itself each second and never ends. The decrement stops at zero, so the timer
        // holds at 0 until restart sets it back to 60.
        if (downTime > 0)
        {
            downTime = downTime - 1;

            m_time.text = downTime + "";
        }
        if (downTime == 0)
        {
            StartCoroutine(GameOverControl());
        }
        StartCoroutine(DownTime());
    }

    //间隔time事件一直生成食物
    IEnumerator CreateFood(float time)
    {
        // Ends once downTime reaches zero, which is why restart must start a new loop.
        while (downTime > 0)
        {
            if (foodParent.childCount < 6)
            {
                // Integer Random.Range excludes 5, so food needs at least five entries. Items land
                // at x from -3 to 2.5, inside the lion's range of -3.5 to 3.0.
                int n = Random.Range(0, 5);
                Transform item = Instantiate(food[n]);
                item.parent = foodParent;
                item.localScale = Vector3.one;
                item.localPosition = new Vector3(Random.Range(-3f, 2.5f), 0, 0);
                // Copies the prefab name, so the spawned item does not keep the "(Clone)" suffix
                // that Instantiate adds.
                item.name = food[n].name;
            }
            yield return new WaitForSeconds(time);
        }
    }

    void __ClickBtn_Back(GameObject o)
    {
        AsyncLoad.AsyncLoading("ARScene");
    }

    void __ClickBtn_ReStart(GameObject o)
    {
        score = 0;
        m_Score.text = 0 + "";
        downTime = 60;
        StartCoroutine(CreateFood(1f));

        FailPanel.SetActive(false);
        // Shrinks the panel's content back to zero so GameOverControl can grow it again next time.
        FailPanel.transform.GetChild(0).DOScale(Vector2.zero, 0.3f);
    }

    void __ClickBtnLeftDown(GameObject o)
    {

        if (canMove)
        {
            isPointDown_LeftBtn = true;
        }
    }
    void __ClickBtnRightDown(GameObject o)
    {
        if (canMove)
        {
            isPointDown_RightBtn = true;
        }
    }
    void __ClickBtnLeftUp(GameObject o)
    {
        isPointDown_LeftBtn = false;

    }
    void __ClickBtnRightUp(GameObject o)
    {
        isPointDown_RightBtn = false;

    }


    //被炸弹炸
    public void Bomb_Lion()
    {
        StartCoroutine(ChangeMaterial());
    }

    IEnumerator ChangeMaterial()
    {
        // Waits 0.2 s, shows material 1 for 1 s, then puts material 0 back.
        yield return new WaitForSeconds(0.2f);

        m_Lion.GetComponentInChildren<SkinnedMeshRenderer>().material = lion_Material[1];
        yield return new WaitForSeconds(1f);
        m_Lion.GetComponentInChildren<SkinnedMeshRenderer>().material = lion_Material[0];
    }

    IEnumerator GameOverControl()
    {
        FailPanel.SetActive(true);
        // The content grows over 0.5 s after a 2 s delay, with an elastic ease.
        FailPanel.transform.GetChild(0).DOScale(Vector2.one, 0.5f).SetDelay(2).SetEase(Ease.InOutElastic);
        yield return new WaitForSeconds(0.2f);
    }

    void Update()
    {
    }

    void FixedUpdate()
    {
        if (!canMove)
        {
            return;
        }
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
        if (Input.acceleration.x < -0.1f)
        {
            // Bounds are checked before moving, so the lion can pass them by one step. At x = 2.9
            // with acceleration 0.6, it moves 0.5 along its right axis and ends at 3.4.
            if (m_Lion.localPosition.x > -3.5)
            {
                m_Lion.transform.Translate(Vector3.right / 1.2f * Input.acceleration.x);
            }
        }

        if (Input.acceleration.x > 0.1f)
        {
            if (m_Lion.localPosition.x < 3.0)
            {
                m_Lion.transform.Translate(Vector3.right / 1.2f * Input.acceleration.x);
            }
        }
    }

    void DontSupportsGyroscope()
    {

        if (isPointDown_LeftBtn)
        {
            if (m_Lion.localPosition.x > -3.5)
            {
                // Buttons move a fixed 0.2 units per fixed step within the same -3.5 to 3.0 range.
                m_Lion.Translate(Vector3.left / 5f);
            }
        }
        if (isPointDown_RightBtn)
        {
            if (m_Lion.localPosition.x < 3.0)
            {
                m_Lion.Translate(Vector3.right / 5f);
            }
        }
    }

    public void _StopMove(float time)
    {
        StartCoroutine(StopMove(time));
    }

    IEnumerator StopMove(float time)
    {
        // Calls are not counted, so when two overlap, the one that ends first turns movement back
        // on early.
        canMove = false;
        yield return new WaitForSeconds(time);
        canMove = true;
    }
}
