/*
 * Shows a progress screen while a scene loads: AsyncLoading stores the target in static nextScene
 * and opens the Loading scene, whose AsyncLoad starts Load on Start. Load loads nextScene in the
 * background with activation held, and fills the Image and Scrollbar by 0.02 per frame before
 * letting the scene activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AsyncLoad : MonoBehaviour {
    public Image sl;
    public GameObject dark3;
    public Scrollbar scbar;
    private static string nextScene = "MainScene";
    public static bool istrue;
    static AsyncLoad instances;
    public static AsyncLoad Instances {
        get {
            return instances;
        }
    }
    void Awake() {
        instances = this;
    }
    void Start() {
        StartCoroutine(Load());
    }
    public static void AsyncLoading(string sceneName) {
        nextScene = sceneName;
        SceneManager.LoadScene("Loading");
    }
    IEnumerator Load() {
        float progressValue = 0;
        AsyncOperation ao = SceneManager.LoadSceneAsync(nextScene);
        // Keeps the new scene from replacing this one before the bar is full.
        ao.allowSceneActivation = false;
        while (ao.isDone == false) {
            // While activation is held, progress stops at 0.9, which marks the load as ready.
            if (ao.progress >= 0.9f) {
                break;
            }
            if (progressValue < 0.9f) {              
                progressValue += 0.02f;
                yield return new WaitForEndOfFrame();
                sl.fillAmount = progressValue;
                scbar.value = progressValue;
            } else {
                yield return null;
            }
        }
        // Finishes the bar; dark3 appears once it passes 0.97.
        while (progressValue < 0.998) {
            progressValue += 0.02f;
            if (progressValue > 0.97) {
                dark3.SetActive(true);
            }
            yield return new WaitForEndOfFrame();
            sl.fillAmount = progressValue;
            scbar.value = progressValue;
        }
        ao.allowSceneActivation = true;
    }
    void Update() {
    }
}
