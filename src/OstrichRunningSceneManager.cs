/*
 * Runs an endless runner in which the player steers between five lanes to collect the target
 * letter shown in the UI, while wrong letters and obstacles cost health. Awake fills one floor
 * piece with letters and obstacles and picks the first target. LandInstantiate refills each floor
 * piece after it is moved ahead. Collisions reported through MeetAlphabet and MeetObstacles change
 * score, speed and health, and a lethal hit starts GameOverControl, which slows the runner before
 * setting gameOver. LateUpdate moves the runner forward only while gameOver is false, and the
 * restart button resets score, health and speed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class OstrichRunningSceneManager : MonoBehaviour
{
    public Text score_Text;
    public Text randomA_Text;
    public Transform[] BackgroundPrefab;
    public Transform langParent;
    private float Speed;
    public Transform runner;
    public Button m_LeftBtn;
    public Button m_RightBtn;
    public Button m_JumpBtn;
    public GameObject m_Btn_Back;
    public GameObject m_FailBtn_Back;
    public GameObject m_Btn_ReStart;
    private Animator anim;
    public Image image_Blood;
    public GameObject FailPanel;
    public float blood = 1;
    private int nextFloor = 2;
    private bool gameOver = false;
    /// <summary>
    /// Local x of the five lanes; whichRoad indexes this array, so lane 2 is the centre at x = 0.
    /// </summary>
    private float[] floor_X = new float[] { -0.2f, -0.1f, 0, 0.1f, 0.2f };
    /// <summary>
    /// Spawn cursor along the floor's local z; RandomNotRepeat lowers it by 0.45 per item, and
    /// callers reset it to 1 before filling a floor.
    /// </summary>
    private float z = 1;
    /// <summary>
    /// Distance travelled forward, written to the runner's local z every frame.
    /// </summary>
    private float mOffset;
    private Transform mTransform;
    /// <summary>
    /// Wrong letters left before game over; each miss also takes 0.25 from blood, so starting from
    /// 4 and 1 both reach 0 on the fourth miss.
    /// </summary>
    private int bloodCount = 4;
    private int score = 0;
    private int whichRoad;
    private string _ramdomAlphabet;
    public ParticleSystem m_Particl_Right;
    public ParticleSystem m_Particl_Wrong;
    private AudioSource mClickAudioSource;
    //单例静态静态变量 自身类型的一个静态静态变量
    private static OstrichRunningSceneManager Instance;

    /// <summary>
    /// Read-only access to the instance that Awake stored, so other scripts can report collisions
    /// to it.
    /// </summary>
    public static OstrichRunningSceneManager _Instance
    {
        get { return Instance; }
    }

    private float totalTime;
    private AnimatorStateInfo animatorInfo;
    public AudioSource BGMusicAudioSource;
    private string ziMuPre;

    private void Awake()
    {
        anim = runner.GetComponentInParent<Animator>();
        mClickAudioSource = GameObject.Find("ClickAudioSource").GetComponent<AudioSource>();
        FailPanel.transform.GetChild(0).localScale = Vector2.zero;
        gameOver = false;
        Instance = this;
        whichRoad = 2;
        // Items 0 to 7; ZIMuInstantiate turns k = 2 and k = 5 into obstacles, so this places six
        // random letters and two obstacles.
        for (int j = 0; j < 8; j++)
        {
            ziMuPre = AlphabetNumToChar();
            ZIMuInstantiate(ziMuPre, BackgroundPrefab[1], j);
        }

        ziMuPre = AlphabetNumToChar();
        randomA_Text.text = ziMuPre;
        ZIMuInstantiate_UI(randomA_Text.text, randomA_Text.transform);
        // A tenth item carries the target letter, so the first floor always holds one letter the
        // player can hit.
        ZIMuInstantiate(ziMuPre, BackgroundPrefab[1], 9);
        z = 1;
    }

    void Start()
    {
        Speed = 0.8f;
        mTransform = runner.parent;

        m_LeftBtn.onClick.AddListener(__ClickBtnLeft);
        m_RightBtn.onClick.AddListener(__ClickBtnRight);
        m_JumpBtn.onClick.AddListener(__ClickBtnJump);
        EventTriggerListener.Get(m_Btn_Back).onClick = __ClickBtnBack;
        EventTriggerListener.Get(m_FailBtn_Back).onClick = __ClickBtnBack;
        EventTriggerListener.Get(m_Btn_ReStart).onClick = __ClickBtn_ReStart;
        // PlayerPrefs.GetInt returns 0 for a missing key, so music plays unless music_Open was
        // saved as non-zero.
        if (PlayerPrefs.GetInt("music_Open") == 0)
        {
            BGMusicAudioSource.Play();
        }
        else
        {
            BGMusicAudioSource.Stop();
        }
    }

    void LateUpdate()
    {
        if (!gameOver)
        {
            totalTime += Time.deltaTime;
            mOffset += Time.deltaTime * Speed;
            mTransform.localPosition = new Vector3(mTransform.localPosition.x, 0, mOffset);
            // Keyboard steering moves 0.1 units per frame and does not change whichRoad, unlike
            // the lane buttons.
            if (Input.GetKey(KeyCode.A))
            {
                mTransform.Translate(Vector3.left / 10f);
            }

            if (Input.GetKey(KeyCode.D))
            {
                mTransform.Translate(Vector3.right / 10f);
            }

            if (Input.GetKey(KeyCode.Space))
            {
                anim.Play("jump");
            }
        }
    }

    /// <summary>
    /// 左移按钮
    /// </summary>
    private void __ClickBtnLeft()
    {
        mClickAudioSource.Play();
        // Keeps whichRoad within 0..4 so floor_X is never indexed out of range; the click sound
        // plays even when the move is refused.
        if (gameOver ||whichRoad <= 0)
            return;
        whichRoad--;
        // The tween changes only x over 0.2 s while LateUpdate keeps writing z, so the lane change
        // and forward motion combine.
        mTransform.DOLocalMoveX(floor_X[whichRoad], 0.2f);
    }

    /// <summary>
    /// 右移按钮
    /// </summary>
    private void __ClickBtnRight()
    {
        mClickAudioSource.Play();
        if (gameOver ||whichRoad >= 4)
            return;
        whichRoad++;
        mTransform.DOLocalMoveX(floor_X[whichRoad], 0.2f);
    }

    /// <summary>
    /// 跳跃按钮 
    /// </summary>
    private void __ClickBtnJump()
    {
        mClickAudioSource.Play();
        if (gameOver)
            return;
        anim.CrossFade("jump", 0.1f);
    }

    /// <summary>
    /// 死亡重新开始按钮
    /// </summary>
    private void __ClickBtn_ReStart(GameObject o)
    {
        // Clears the clock used by MeetAlphabet's speed tiers and restores the starting speed and
        // health values.
        totalTime = 0;
        anim.speed = 1;
        score = 0;
        score_Text.text = score.ToString();
        gameOver = false;
        blood = 1;
        Speed = 0.8f;
        image_Blood.DOFillAmount(blood, 0.2f);
        bloodCount = 4;
        anim.Play("run");
        FailPanel.SetActive(false);
        // Scales the panel content back to zero so the next game over can pop it in again.
        FailPanel.transform.GetChild(0).DOScale(Vector2.zero, 0.3f);
    }

    private void __ClickBtnBack(GameObject o)
    {
        AsyncLoad.AsyncLoading("ARScene");
    }

    private void DestroyObj(Transform objParent)
    {
        for (int i = objParent.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(objParent.transform.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// 随机实例化一个字母
    /// </summary>
    private void ZIMuInstantiate(string _ziMuPre, Transform parent, int k)
    {
        // The prefab is chosen from the ziMuPre field, which each caller sets to the wanted letter
        // just before the call.
        _ziMuPre = ziMuPre;
        // Picks a random lane 0..4 (the integer Range excludes 5) and the next z from the spawn
        // cursor, so items in one fill may share a lane but not a z.
        int road = Random.Range(0, 5);
        float z_ = RandomNotRepeat();
        GameObject prefab = null;

        GameObject go = null;
        // Slots 2 and 5 become obstacles; every other slot gets a letter prefab with an Alphabet
        // component holding its letter, which MeetAlphabet compares.
        if (k == 2 || k == 5)
        {
            prefab = Resources.Load<GameObject>("Games/ostrich_Obstacles");
            go = Instantiate(prefab);
        }
        else
        {
            prefab = Resources.Load<GameObject>("Games/letter/" + ziMuPre);
            go = Instantiate(prefab);
            go.AddComponent<Alphabet>().AlphabetNum = ziMuPre;
        }

        go.transform.parent = parent;
        go.transform.localScale = Vector3.one;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localPosition = new Vector3(floor_X[road], 0, z_);
        go.name = prefab.name;
    }

    private void ZIMuInstantiate_UI(string _ziMuPre, Transform parent)
    {
        // Clears the previous target model first, so only one letter sits under the target text.
        DestroyObj(parent);
        GameObject prefab = Resources.Load<GameObject>("Games/letter/" + ziMuPre);
        GameObject go = Instantiate(prefab);
        go.transform.parent = parent;
        go.transform.localScale = Vector3.one;
        // The model is turned 180 degrees about Y and starts at y = -0.13, then bounces up to 0
        // over 1 s.
        go.transform.localEulerAngles = new Vector3(0, 180, 0);
        go.transform.localPosition = new Vector3(0, -0.13f, 0);
        go.transform.localScale = Vector3.one;
        go.name = prefab.name;
        go.transform.DOLocalMoveY(0, 1f).SetEase(Ease.OutBounce);
    }

    //动态实例话拉起Backgroung
    public void LandInstantiate(Transform floor)
    {
        Resources.UnloadUnusedAssets();
        // Destroy takes effect only at the end of the frame, so each new FindGameObjectsWithTag
        // call returns the same array throughout this loop and the index stays valid.
        for (int j = 0; j < GameObject.FindGameObjectsWithTag("alphabet").Length; j++)
        {
            if (GameObject.FindGameObjectsWithTag("alphabet")[j].transform.parent == floor)
            {
                Destroy(GameObject.FindGameObjectsWithTag("alphabet")[j]);
            }
        }

        for (int j = 0; j < GameObject.FindGameObjectsWithTag("obstacles").Length; j++)
        {
            if (GameObject.FindGameObjectsWithTag("obstacles")[j].transform.parent == floor)
            {
                Destroy(GameObject.FindGameObjectsWithTag("obstacles")[j]);
            }
        }

        // Moves the recycled floor piece ahead to z = 4 * nextFloor. Starting from nextFloor = 2, this
        // gives z = 8, then 12, and so on.
        floor.localPosition = new Vector3(0, 0, 4 * nextFloor);
        // Restarts the spawn cursor, so items on the moved floor run from local z 0.55 down to
        // -3.05.
        z = 1;
        for (int j = 0; j < 8; j++)
        {
            ziMuPre = AlphabetNumToChar();
            ZIMuInstantiate(ziMuPre, floor, j);
        }

        // The last item uses the current target letter, so every refilled floor offers the letter
        // the player is looking for.
        ziMuPre = randomA_Text.text;
        ZIMuInstantiate(ziMuPre, floor, 9);
        nextFloor++;
    }

    public void MeetAlphabet(GameObject AlphabetObj)
    {
        if (AlphabetObj.GetComponent<Alphabet>().AlphabetNum == randomA_Text.text)
        {
            Debug.Log("碰到目标字母");
            score += 1;
            score_Text.text = score.ToString();
            ziMuPre = AlphabetNumToChar();
            randomA_Text.text = ziMuPre;
            ZIMuInstantiate_UI(randomA_Text.text, randomA_Text.transform);
            StartCoroutine(PlayEffect(AlphabetObj, m_Particl_Right));
            // Speed tiers are checked only on a correct hit: past 60 s, Speed becomes 1.1 and the
            // animation runs at 1.5x; past 120 s, Speed becomes 1.5 and the animation runs at 2x.
            if (totalTime > 60 && totalTime < 120)
            {
                Speed = 1.1f;
                anim.speed = 1.5f;
            }
            else if (totalTime > 120)
            {
                Speed = 1.5f;
                anim.speed = 2f;
            }
        }
        else
        {
            blood -= 0.25f;
            bloodCount--;
            Debug.Log("碰到目标错误字母" + bloodCount);
            StartCoroutine(PlayEffect(AlphabetObj, m_Particl_Wrong));

            image_Blood.DOFillAmount(blood, 0.5f);

            // Game over comes only when the count reaches exactly 0, after four wrong letters from
            // the start or restart value of 4.
            if (bloodCount == 0)
            {
                Debug.Log("碰到障碍物 " + blood);
                StartCoroutine(GameOverControl());
            }
        }
    }

    /// <summary>
    /// Plays the shared particle system, waits effect.time seconds as read right after Play, then
    /// removes the letter.
    /// </summary>
    IEnumerator PlayEffect(GameObject AlphabetObj, ParticleSystem effect)
    {
        effect.Play();
        yield return new WaitForSeconds(effect.time);
        Destroy(AlphabetObj);
    }

    /// <summary>
    /// An obstacle hit empties the bar at once and starts the same slowdown as losing the last
    /// health.
    /// </summary>
    public void MeetObstacles(GameObject obstacles)
    {
        blood = 0;
        image_Blood.DOFillAmount(blood, 1f);
        Debug.Log("碰到障碍物 ");
        // Knocks the obstacle back and tips it over during the 1 s in which the bar drains.
        obstacles.transform.DOLocalMoveZ(transform.localPosition.z - 0.5f, 1);
        obstacles.transform.DOLocalRotate(new Vector3(-85, 0, 20), 1f);
        StartCoroutine(GameOverControl());
    }

    /// <summary>
    /// 游戏结束控制
    /// </summary>
    IEnumerator GameOverControl()
    {
        // Cuts Speed by 0.3 every 0.2 s. From 0.8 it drops to 0.5, then to 0.2, which is below
        // 0.3, so gameOver is set on the second step and the loop ends.
        while (Speed > 0.3)
        {
            Speed -= 0.3f;
            if (Speed < 0.3)
            {
                gameOver = true;
                anim.Play("middle");
                FailPanel.SetActive(true);
                // The result panel content pops in after a 2 s delay, using a 0.5 s elastic scale.
                FailPanel.transform.GetChild(0).DOScale(Vector2.one, 0.5f).SetDelay(2f).SetEase(Ease.InOutElastic);
            }

            yield return new WaitForSeconds(0.2f);
        }
    }

    private string AlphabetNumToChar()
    {
        // The integer Range excludes 91, so codes 65..90 map through ASCII to one uppercase
        // letter, A to Z, which names a prefab under Games/letter.
        int Alphabet = Random.Range(65, 91);
        if (65 <= Alphabet && 90 >= Alphabet)
        {
            ASCIIEncoding ascii = new ASCIIEncoding();
            byte[] byteArray = new byte[] { (byte) Alphabet };
            return ascii.GetString(byteArray);
        }

        return "数字不在转换范围内";
    }

    private float RandomNotRepeat()
    {
        // From 1, successive calls yield 0.55, 0.1, -0.35 and so on.
        z -= 0.45f;
        return z;
    }
}
