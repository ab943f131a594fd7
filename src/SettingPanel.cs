/*
 * Drives a settings panel with music and voice switches, whose states are kept as 0 or 1 under
 * music_Open and voice_Open in PlayerPrefs. A stored 1 shows the matching indicator object. For
 * music, a 1 also stops the background AudioSource, and switching back to 0 plays it again.
 * Closing shrinks the close button's parent to zero scale over 0.3 seconds with DOTween, then
 * deactivates mSettingPanel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class SettingPanel : MonoBehaviour
{
    public GameObject mSettingPanel;
    public GameObject btn_Close;
    public GameObject Btn_On_Off_music;
    public GameObject Btn_On_Off_Voice;
    //打开状态
    public GameObject music_Open;
    public GameObject voice_Open;


    public AudioSource BGMusicAudioSource;
    void Start()
    {
        EventTriggerListener.Get(btn_Close).onClick = ClickBtnClose;
        EventTriggerListener.Get(Btn_On_Off_music).onClick = Btn_On_Off_musicClick;
        EventTriggerListener.Get(Btn_On_Off_Voice).onClick = Btn_On_Off_VoiceClick;
        // A missing key reads as 0, so on first run the indicator is hidden and the music is left
        // playing.
        if (PlayerPrefs.GetInt("music_Open") == 0)
        {
            music_Open.SetActive(false);
        }
        else
        {
            music_Open.SetActive(true);
            BGMusicAudioSource.Stop();
        }
        if (PlayerPrefs.GetInt("voice_Open") == 0)
        {
            voice_Open.SetActive(false);
        }
        else
        {
            voice_Open.SetActive(true);
        }
    }

    /// <summary>
    /// Each click flips the stored value, the indicator and the audio together, so they stay
    /// consistent with what Start reads next time.
    /// </summary>
    private void Btn_On_Off_musicClick(GameObject o)
    {
        if (PlayerPrefs.GetInt("music_Open") == 0)
        {
            music_Open.SetActive(true);
            PlayerPrefs.SetInt("music_Open", 1);
            BGMusicAudioSource.Stop();
        }
        else
        {
            music_Open.SetActive(false);
            PlayerPrefs.SetInt("music_Open", 0);
            BGMusicAudioSource.Play();
        }
    }
    private void Btn_On_Off_VoiceClick(GameObject o)
    {
        if (PlayerPrefs.GetInt("voice_Open") == 0)
        {
            voice_Open.SetActive(true);
            PlayerPrefs.SetInt("voice_Open", 1);
        }
        else
        {
            voice_Open.SetActive(false);
            PlayerPrefs.SetInt("voice_Open", 0);
        }
    }

    private void ClickBtnClose(GameObject go)
    {
        btn_Close.transform.parent.DOScale(Vector2.zero, 0.3f).OnComplete(() =>
        {
            mSettingPanel.SetActive(false);
        });
    }
    void Update()
    {

    }
}
