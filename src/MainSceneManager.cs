/*
 * Wires up the main menu: Start hooks click handlers onto the buttons, keeps the AR button
 * pulsing, and opens the register, login and settings panels with a pop-in scale tween. The AR
 * button loads the AR scene through AsyncLoad, while the sign-in-to-AR button only flashes a short
 * tip.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MainSceneManager : MonoBehaviour
{

    public GameObject btn_AR;
    public GameObject Btn_Register;
    public GameObject BtnSignIn;
    public GameObject BtnSetting;
    public GameObject mBtnSetting;
    public Button BtnSignIn_AR;

    public GameObject RegisterPanel;
    public GameObject LoginPanel;
    public GameObject SettingPanel;

    public RectTransform tip;



    void Start()
    {
        EventTriggerListener.Get(btn_AR).onClick = ClickBtnAR;
        EventTriggerListener.Get(Btn_Register).onClick = ClickBtn_Register;
        EventTriggerListener.Get(BtnSignIn).onClick = ClickBtnSignIn;
        EventTriggerListener.Get(BtnSetting).onClick = ClickBtnSetting;
        EventTriggerListener.Get(mBtnSetting).onClick = ClickBtnSetting;

        // Starts an endless pulse between 0.95 and 1.05 scale, one second per leg.
        PingPongScale(btn_AR.transform, 0.95f, 1.05f, 1);
      
        // Tip sequence: show the parent, grow the tip over 0.3 s, hold 1 s, shrink over 0.3 s,
        // then hide the parent again, about 1.6 s in all.
        BtnSignIn_AR.onClick.AddListener(
            delegate {
                tip.parent.gameObject.SetActive(true);
                tip.DOScale(Vector3.one, 0.3F).OnComplete(delegate
                {

                    tip.DOScale(Vector3.zero, 0.3f).SetDelay(1).OnComplete(delegate
                    {
                        tip.parent.gameObject.SetActive(false);
                    });
                });
            });
    }
    void PingPongScale(Transform image, float From, float To, float m_time)
    {
        
        // Tweens to To, then recurses with From and To swapped, so the scale goes 1.05, 0.95, 1.05
        // and so on; the first leg starts from the current scale, not from From.
        image.DOScale(To, m_time).OnComplete(() => { PingPongScale(image, To, From, m_time); });
    }


    void Update()
    {
    }
    void ClickBtnAR(GameObject o)
    {
        Debug.Log("AR");
        AsyncLoad.AsyncLoading("ARScene");
    }
    void ClickBtn_Register(GameObject o)
    {
        Debug.Log("注册");
        RegisterPanel.SetActive(true);
        // Resetting Frame to zero first makes the pop-in start from nothing even if the panel was
        // opened before.
        RegisterPanel.transform.Find("Frame").localScale = Vector2.zero;
        RegisterPanel.transform.Find("Frame").DOScale(Vector2.one, 0.3f);
    }
    void ClickBtnSignIn(GameObject o)
    {
        Debug.Log("登入");
        LoginPanel.SetActive(true);
        LoginPanel.transform.Find("Frame").localScale = Vector2.zero;
        LoginPanel.transform.Find("Frame").DOScale(Vector2.one, 0.3f);

    }
    void ClickBtnSetting(GameObject o)
    {
        Debug.Log("设置");
        SettingPanel.SetActive(true);
        // Here the whole settings panel is scaled, not a Frame child.
        SettingPanel.transform.localScale = Vector2.zero;
        SettingPanel.transform.DOScale(Vector2.one, 0.3f);
    }
}
