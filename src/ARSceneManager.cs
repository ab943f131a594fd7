/*
 * Runs the AR scene's interface: Awake loads the data table, registers this object as the static
 * instance that other scripts reach through _Instances, and finds the model parent and voice
 * source, and Start wires the buttons. ObjInstantiate pulls a model prefab from Resources. For the
 * model-view camera it adds the gesture component; otherwise it fills the title, description and
 * voice clip from GetExcelData for the stored language. ARModelStatus is the shared switch that
 * ClickModelAction reads to choose which camera to ray-cast from. Voice playback pauses the
 * background music for the clip's length and resumes it only if the music preference is still on.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ARSceneManager : MonoBehaviour {

    /// <summary>
    /// Scene name handed to AsyncLoad when the game button is clicked.
    /// </summary>
    public string gotoSceneName;

    /// <summary>
    /// Detail panel slid sideways by ShowModelDetail and HideModelDetail.
    /// </summary>
    public RectTransform Introduce;
    public RawImage ClickBack_Effect;

    public GameObject BtnBack;
    public GameObject Btn_CloseDetail;
    public GameObject Btn_backToAR;
    public GameObject BtnPlayVoice;
    public GameObject mGuidePanel;
    public GameObject Btn_Guid;

    public Text titleText;
    public Text DescText;

    public GameObject Btn_game;

    /// <summary>
    /// Toggle flags for the help and guide panels: true means the next click opens the panel, false
    /// means it closes it.
    /// </summary>
    bool isClickBtnHelp;
    bool isClickBtnGuid;

    public GameObject modelParent;

    public Transform gesturePanel;

    /// <summary>
    /// Voice source found by name in Awake; ResourceLoadAudios sets its clip and the voice button
    /// replays it.
    /// </summary>
    AudioSource m_NativeAudioName;
    public AudioSource BGMusicAudioSource;


    /// <summary>
    /// ClickModelAction treats 1 as AR mode and 2 as model-detail mode; both back buttons set it to
    /// 1.
    /// </summary>
    public int ARModelStatus = 1;              //AR场景和模型详情场景判断

    /// <summary>
    /// Set in Awake to the ARSceneManager that woke last; null before that.
    /// </summary>
    private static ARSceneManager instances;

    public  static ARSceneManager _Instances
    {
        get
        {
            return instances;
        }
    }


    void Awake()
    {
        //读取ExcelTXT
        DataElementHolder.Instances.readAsset("dataresources");

        // Assigned in Awake, so scripts that read _Instances from their own Start or Update find
        // it set.
        instances = this;

        // Overwrites any inspector value with the object found by path; GameObject.Find returns
        // null when that path is missing or inactive.
        modelParent = GameObject.Find("Camera_ShowModel/ModelParent");

        m_NativeAudioName = GameObject.Find("NativeAudioName").GetComponent<AudioSource>();
    }

    void Start()
    {
        isClickBtnHelp = true;
        isClickBtnGuid = true;

        // GetInt returns 0 for an unset key, so the guide opens on first launch. The flag is then
        // stored as 1 so later launches skip it, and isClickBtnGuid is false so the next guide
        // click closes the panel.
        if (PlayerPrefs.GetInt("fistOpenAPP") == 0)
        {
            isClickBtnGuid = false;

            mGuidePanel.SetActive(true);

            PlayerPrefs.SetInt("fistOpenAPP", 1);
        }

        //设置背景音乐状态
        if (PlayerPrefs.GetInt("music_Open") == 0)
        {
            // A value of 0, which is also what an unset key reads, means music on; any other value
            // keeps it stopped.
            BGMusicAudioSource.Play();
        }
        else
        {
            BGMusicAudioSource.Stop();
        }

        // Each assignment replaces the button's onClick handler rather than adding another.
        EventTriggerListener.Get(BtnPlayVoice).onClick = ClickBtnPlayVoice;
        EventTriggerListener.Get(Btn_Guid).onClick = ClickBtn_Guid;
        EventTriggerListener.Get(BtnBack).onClick = ClickBtnBack;
        EventTriggerListener.Get(Btn_CloseDetail).onClick = ClickBtn_CloseDetail;
        EventTriggerListener.Get(Btn_backToAR).onClick = ClickBtn_backToAR;
        EventTriggerListener.Get(Btn_game).onClick = ClickBtn_Btn_game;
        
    }

    /// <summary>
    /// 前往恐龙小常识
    /// </summary>
    private void ClickBtn_Btn_game(GameObject go)
    {
        AsyncLoad.AsyncLoading(gotoSceneName);

        
    }

    /// <summary>
    /// 关闭恐龙详情
    /// </summary>
    private void ClickBtn_CloseDetail(GameObject go)
    {
        HideModelDetail();
    }

    /// <summary>
    /// 播放语言
    /// </summary>
    private void ClickBtnPlayVoice(GameObject go)
    {
        // With no clip loaded yet the click does nothing; otherwise background music pauses for
        // the clip's full length, e.g. a 2.5 s clip resumes music 2.5 s later.
        if (m_NativeAudioName.clip != null)
        {
            StartCoroutine(ControlBGMusicPlay(m_NativeAudioName.clip.length));
            m_NativeAudioName.Play();
        }
    }


    /// <summary>
    ///  暂时停止背景音
    /// </summary>
    /// <returns></returns>
    IEnumerator ControlBGMusicPlay(float time)
    {
        BGMusicAudioSource.Pause();

       
        // WaitForSeconds counts scaled time, so a reduced timeScale delays the resume.
        yield return new WaitForSeconds(time);
       
        // Read again after the wait so that turning music off during the voice keeps it off.
        if (PlayerPrefs.GetInt("music_Open") == 0)
        {
            BGMusicAudioSource.Play();
        }
    }

    void Update ()
    {
      
    }

    void ClickBtn_Help(GameObject o)
    {
        if (isClickBtnHelp)
        {
            isClickBtnHelp = false;
            // Slides the gesture panel up to y 0; the other branch sends it back down to y -1600
            // over the same 0.3 s.
            gesturePanel.transform.DOLocalMoveY(0, 0.3f);
        }
        else
        {
            gesturePanel.transform.DOLocalMoveY(-1600, 0.3f).OnComplete(
                delegate ()
                {
                }
                );
            isClickBtnHelp = true;
        }
    }

    void ClickBtn_Guid(GameObject o)
    {
        if (isClickBtnGuid)
        {
            isClickBtnGuid = false;
            mGuidePanel.SetActive(true);
            // Starting from zero scale lets the bounce grow the panel to full size over 0.5 s.
            mGuidePanel.transform.localScale = Vector3.zero;
            mGuidePanel.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBounce);
        }
        else
        {
            // Shrinks first and deactivates only in OnComplete, so the panel stays visible for the
            // 0.3 s close animation.
            mGuidePanel.transform.DOScale(0f, 0.3f).OnComplete(
                delegate ()
                {
                    mGuidePanel.SetActive(false);
                }
                );
            isClickBtnGuid = true;
        }
    }

    void ClickBtnBack(GameObject o)
    {
        ARModelStatus = 1;
        AsyncLoad.AsyncLoading("MainScene");
    }

    void ClickBtn_backToAR(GameObject go)
    {
        // Only switches back to AR mode; ClickModelAction then ray-casts from the AR camera again.
        ARModelStatus = 1;
       
    }
 

    /// <summary>
    /// 弹出恐龙详情
    /// </summary>
    public void ShowModelDetail()
    {
        // The guide button stays hidden while the detail panel is out and comes back in
        // HideModelDetail.
        Btn_Guid.SetActive(false);

        // Slides the panel to x -277 in 0.5 s; HideModelDetail moves it back to x 310 in 0.3 s.
        Introduce.DOAnchorPosX(-277, 0.5f);
    }

    /// <summary>
    /// 隐藏恐龙详情
    /// </summary>
    public void HideModelDetail()
    {
        Btn_Guid.SetActive(true);

        Introduce.DOAnchorPosX(310, 0.3f);
    }

    public void ObjInstantiate(string foldName,string modelName, Transform objParent)
    {
        // Path is folder/model, e.g. "Camera_ShowModel" and "T1" load
        // Resources/Camera_ShowModel/T1; a missing prefab leaves mModel null and Instantiate
        // throws.
        GameObject mModel = Resources.Load(foldName + "/" + modelName) as GameObject;

        GameObject mModelInstant = Instantiate(mModel);

        // Setting parent keeps the world position, so localPosition is zeroed below to put the
        // model at the parent's origin.
        mModelInstant.transform.parent = objParent;

        // Models for the model-view camera get the gesture component once; any other folder fills
        // the detail text and voice instead.
        if (foldName == "Camera_ShowModel")
        {
            if (mModelInstant.GetComponent<ModelControl_Gesture2>() == null)
            {
               mModelInstant.AddComponent<ModelControl_Gesture2>();
            }
        }
        else
        {
            // Each of these three GetExcelData calls repeats the linear search, and a name with no
            // row returns null, which makes these member reads throw.
            titleText.text = GetExcelData(modelName).m_modelName; //模型名字

            DescText.text = GetExcelData(modelName).m_modelDesc; //模型简绍

            ResourceLoadAudios(PlayerPrefs.GetString("LanguageFlag"), GetExcelData(modelName).m_modelPronunciation, m_NativeAudioName);
        }
     
        mModelInstant.transform.localPosition = Vector3.zero;

        // Scale starts at zero so the OutBounce tween pops the model up to full size in 0.5 s.
        mModelInstant.transform.localScale = Vector3.zero;

        mModelInstant.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce);

        // Instantiate appends "(Clone)" to the name; restoring the prefab name means the name
        // ClickModelAction stores in hitModelName equals the prefab name.
        mModelInstant.name = mModel.name;
    }

    /// <summary>
    /// 从箱子里面Load母语材料
    /// </summary>
    /// <param name="mLanguage"></param>
    /// <param name="assetName"></param>
    private void ResourceLoadAudios(string mLanguage,string assetName,AudioSource m_AudioSource)
    {
        // Looks under AudioSources/<language>/<assetName>; when nothing is found the source keeps
        // its earlier clip and nothing plays.
        AudioClip mVoiceClip = Resources.Load<AudioClip>("AudioSources/" + mLanguage + "/" + assetName);

        if (mVoiceClip != null)
        {
            // The source is given a copy of the loaded clip, not the Resources asset itself.
            AudioClip voiceClip = Instantiate(mVoiceClip);

            m_AudioSource.clip = voiceClip;

            // Background music pauses for the clip's length before the voice starts.
            StartCoroutine(ControlBGMusicPlay(m_NativeAudioName.clip.length));

            m_AudioSource.Play();
        }

    }



    /// <summary>
    /// 从数据表里面 获取恐龙资料
    /// </summary>
    /// <param name="trackableName"></param>
    /// <returns></returns>
    public AllModelData GetExcelData(string trackableName)
    {
        // A linear search picks the list for the stored language flag, and the first row with a
        // matching trackable name wins; an unset flag reads English. The result is null when no
        // branch matches the flag or no row has that name.
        if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.Chinese.ToString())
        {
            foreach (var item in DataElementHolder.Instances.allModelData_ch)
            {
                if (trackableName == item.m_trackableName)
                {
                    return item;
                }
            }
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.English.ToString())
        {
            foreach (var item in DataElementHolder.Instances.allModelData_en)
            {
                if (trackableName == item.m_trackableName)
                {
                    return item;
                }
            }
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.Italian.ToString())
        {
            foreach (var item in DataElementHolder.Instances.allModelData_Italian)
            {
                if (trackableName == item.m_trackableName)
                {
                    return item;
                }
            }
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.Spanish.ToString())
        {
            foreach (var item in DataElementHolder.Instances.allModelData_Spanish)
            {
                if (trackableName == item.m_trackableName)
                {
                    return item;
                }
            }
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.Germany.ToString())
        {
            foreach (var item in DataElementHolder.Instances.allModelData_Germany)
            {
                if (trackableName == item.m_trackableName)
                {
                    return item;
                }
            }
        }
        else if (PlayerPrefs.GetString("LanguageFlag") == DataTypeManager.Country.France.ToString())
        {
            foreach (var item in DataElementHolder.Instances.allModelData_France)
            {
                if (trackableName == item.m_trackableName)
                {
                    return item;
                }
            }
        }
        else if (string.IsNullOrEmpty(PlayerPrefs.GetString("LanguageFlag")))
        {
            foreach (var item in DataElementHolder.Instances.allModelData_en)
            {
                if (trackableName == item.m_trackableName)
                {
                    return item;
                }
            }
        }
       
        return null;
    }
}
