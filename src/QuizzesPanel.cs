/*
 * Shows a two-operand arithmetic question with three answer buttons and plays a card-flip
 * animation for every text change. NextQuestion waits a second, then CreateQuestion draws an
 * addition or a subtraction, sets rightAnswer and spreads it with two near misses over choices A,
 * B and C. Each choice handler parses its button text and compares it with rightAnswer. A right
 * answer plays a sound, reveals the answer and, through AfterChoiceRightAnswer, removes the model
 * held by ClickModelTooth. isAnswered blocks repeated right answers until the next question is
 * built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class QuizzesPanel : MonoBehaviour
{
    private string[] allSuanFa = new string[] {"+", "-"};
    public Text firstElement;
    public Text twoElement;
    public Text m_Answer;
    public GameObject[] suanFa;
    public Text A;
    public Text B;
    public Text C;
    public GameObject ChoiceA;
    public GameObject ChoiceB;
    public GameObject ChoiceC;
    private int rightAnswer;
    private bool isAnswered;
    public Transform[] wrong;
    public GameObject btn_back;
    public AudioSource wrongAudio;
    public AudioSource rightAudio;
    public RectTransform bottomUI;
    public EventSystem eventSystem;
    public GraphicRaycaster graphicRaycaster;
    public ParticleSystem effectOver;
    public AudioSource BGMusicAudioSource;
    /// <summary>
    /// Set in Awake so other scripts can reach this panel, for example to call NextQuestion.
    /// </summary>
    public static QuizzesPanel _INSTANCE;
    static QuizzesPanel _Instances
    {
        get { return _INSTANCE; }
    }

    void Awake()
    {
        _INSTANCE = this;
    }

    void Start()
    {
        EventTriggerListener.Get(ChoiceA).onClick = ChoiceA_Opinion;
        EventTriggerListener.Get(ChoiceB).onClick = ChoiceB_Opinion;
        EventTriggerListener.Get(ChoiceC).onClick = ChoiceC_Opinion;
        EventTriggerListener.Get(btn_back).onClick = ClickBtn_back;
        if (PlayerPrefs.GetInt("music_Open") == 0)
        {
            BGMusicAudioSource.Play();
        }
        else
        {
            BGMusicAudioSource.Stop();
        }
    }

    void ClickBtn_back(GameObject go)
    {
        AsyncLoad.AsyncLoading("ARScene");
    }

    /// <summary>
    /// A选项
    /// </summary>
    private void ChoiceA_Opinion(GameObject o)
    {
        // Compares against the number currently shown on button A; the B and C handlers do the
        // same with their own texts.
        if (int.Parse(A.text) == rightAnswer)
        {
            ChoiceRightAnswer();
        }
        else
        {
            ChoiceWrongAnswer(o);
        }
    }
    
    /// <summary>
    /// B选项
    /// </summary>
    private void ChoiceB_Opinion(GameObject o)
    {
        if (int.Parse(B.text) == rightAnswer)
        {
            ChoiceRightAnswer();
        }
        else
        {
            ChoiceWrongAnswer(o);
        }
    }
    
    /// <summary>
    /// C选项
    /// </summary>
    private void ChoiceC_Opinion(GameObject o)
    {
        if (int.Parse(C.text) == rightAnswer)
        {
            ChoiceRightAnswer();
        }
        else
        {
            ChoiceWrongAnswer(o);
        }
    }

    private void Update()
    {
    }

    /// <summary>
    /// 回答正确
    /// </summary>
    private void ChoiceRightAnswer()
    {
        // A second tap on the right choice while the first one plays out does nothing.
        if (isAnswered)
        {
            return;
        }
        isAnswered = true;
        rightAudio.Play();
        Debug.Log("答对了");
        ChangeText(m_Answer, rightAnswer + string.Empty);
        StartCoroutine(AfterChoiceRightAnswer(1));
    }

    /// <summary>
    /// 答对后消除掉的UI
    /// </summary>
    /// <param name="time"></param>
    IEnumerator AfterChoiceRightAnswer(float time)
    {
        yield return new WaitForSeconds(time);
        // Slides the bottom bar down to y = -160, then plays the finish effect at the hit model's
        // origin and destroys that model a second later.
        bottomUI.DOAnchorPosY(-160, 0.3f);
        ClickModelTooth.click.Stop();
        ParticleSystem effectOverObj = Instantiate(effectOver);
        effectOverObj.transform.parent = ClickModelTooth.hitModel;
        effectOverObj.transform.localPosition = Vector3.zero;
        effectOverObj.Play();
        yield return new WaitForSeconds(1f);
        Destroy(ClickModelTooth.hitModel.gameObject);
        // Turns off raycasts on the bar's parent image so it no longer catches clicks once the
        // question is done.
        bottomUI.parent.GetComponent<Image>().raycastTarget = false;
    }

    /// <summary>
    /// 切换文本动画
    /// </summary>
    /// <param name="text"></param>
    /// <param name="result"></param>
    private void ChangeText(Text text, string result)
    {
        // Turns the text's parent edge-on over 0.5 s, swaps the text while it is hidden, then
        // turns back, so each change takes 1 s.
        text.transform.parent.transform.DOLocalRotate(new Vector3(0, 90, 0), 0.5f).OnComplete(() =>
        {
            text.text = result;
            text.transform.parent.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f);
        });
    }

    /// <summary>
    /// 回答错误
    /// </summary>
    private void ChoiceWrongAnswer(GameObject choice)
    {
        wrongAudio.Play();
        // Pops in the choice's "wrong" child and shrinks it again after 1 s; wrong answers are not
        // gated by isAnswered.
        choice.transform.Find("wrong").DOScale(Vector2.one, 0.5f).SetEase(Ease.InOutElastic).OnComplete(() =>
        {
            choice.transform.Find("wrong").DOScale(Vector2.zero, 0.3f).SetDelay(1f);
        });
    }

    /// <summary>
    /// 开始下一个题目
    /// </summary>
    public void NextQuestion()
    {
        StartCoroutine(CreateQuestion(1f));
    }

    IEnumerator CreateQuestion(float time)
    {
        yield return new WaitForSeconds(time);
        isAnswered = false;
        int first = 0;
        int two = 0;
        // allSuanFa has two entries, so s is 0 for addition or 1 for subtraction, and the matching
        // operator sign is shown.
        int s = Random.Range(0, allSuanFa.Length);
        if (s == 0)
        {
            suanFa[0].SetActive(true);
            suanFa[1].SetActive(false);
            suanFa[2].SetActive(false);
            // Operands run from 0 to 49, so sums run from 0 to 98.
            first = Random.Range(0, 50);
            two = Random.Range(0, 50);
            rightAnswer = first + two;
        }
        else if (s == 1)
        {
            suanFa[0].SetActive(false);
            suanFa[1].SetActive(true);
            suanFa[2].SetActive(false);
            first = Random.Range(1, 50);
            two = Random.Range(1, 50);
            // When first < two, two is redrawn below first so the difference stays positive; for
            // first = 10 and two = 30, two becomes 1..9.
            if (first < two)
            {
                two = Random.Range(1, first);
            }

            rightAnswer = first - two;
        }
        else if(s == 2)
        {
            suanFa[0].SetActive(false);
            suanFa[1].SetActive(false);
            suanFa[2].SetActive(true);
            first = Random.Range(1, 20);
            two = Random.Range(1, 10);
            rightAnswer = first * two;
        }
        ChangeText(firstElement, first + string.Empty);
        ChangeText(twoElement, two + string.Empty);

        List<int> allAnswer = new List<int>();
        // The wrong options sit 1 or 2 below and 1 to 3 above the answer, so the three values
        // always differ; for 20 the list might be 18, 20, 23.
        allAnswer.Add(rightAnswer - Random.Range(1, 3));
        allAnswer.Add(rightAnswer + 0);
        allAnswer.Add(rightAnswer + Random.Range(1, 4));
        // One of three values goes to A and is removed, one of the remaining two goes to B, and
        // the last goes to C; with first_i = 1 and two_i = 0, A = 20, B = 18 and C = 23.
        int first_i = Random.Range(0, 3);
        ChangeText(A, allAnswer[first_i] + string.Empty);
        allAnswer.Remove(allAnswer[first_i]);
        int two_i = Random.Range(0, 2);
        ChangeText(B, allAnswer[two_i] + string.Empty);
        allAnswer.Remove(allAnswer[two_i]);
        ChangeText(C, allAnswer[0] + string.Empty);
        // The answer box shows "?" until a correct choice reveals the number.
        ChangeText(m_Answer, "?");
    }

    private void SetChoiceOff()
    {
    }
}
