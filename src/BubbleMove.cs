/*
 * A falling item that the lion may catch. Start waits one second, then a coroutine places the item
 * at random and tweens it downward, destroying it when the fall ends. Each frame Update measures
 * the distance to LionGamManager.Instance.lion_Mouth. On a catch it picks an effect by the
 * object's name, pulls the item into the mouth and destroys it. Score, score text and downTime are
 * shared through that manager.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BubbleMove : MonoBehaviour {

    /// <summary>
    /// Set on the first catch, so the catch branch and its tweens run only once per item.
    /// </summary>
    bool isEaten;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(ReSetPosition(1f));

    }
    System.Collections.IEnumerator ReSetPosition(float time)
    {
        yield return new WaitForSeconds(time);
        // The x position is a float from -3 to 2.5. The int overload of Random.Range gives
        // whole-degree tilts from -60 to 59.
        transform.localPosition = new Vector3(Random.Range(-3, 2.5f), 0, 0);
        transform.localEulerAngles = new Vector3(0, 0, Random.Range(-60, 60));
        // The item falls at constant speed to a local y between -5.8 and -4.8, over 3 to 4
        // seconds.
        transform.DOLocalMoveY(Random.Range(-4.8f, -5.8f), Random.Range(3f, 4f)).SetEase(Ease.Linear).OnComplete(() =>
         {
             Destroy(gameObject);
         });
    }
    // Update is called once per frame
    void Update()
    {
        // Measures distance in x and y only, because the Vector2 conversion drops z.
        float t_distance = Vector2.Distance(transform.position, LionGamManager.Instance.lion_Mouth.position);
        // Only items between 0.8 and 1.5 units from lion_Mouth are eaten, once: the fall stops and
        // the item moves into the mouth. An item closer than 0.8 is ignored.
        if (!isEaten && t_distance > 0.8f && t_distance < 1.5)
        {
            isEaten = true;
            // Kills the fall tween without completing it, so its Destroy callback never fires and
            // the mouth tween below takes over the item.
            DOTween.Kill(transform, false);

            LionGamManager.Instance.m_Lion.GetChild(0).GetComponent<Animator>().Play("eat");

            // An item with any other name is still stopped and still plays the eat animation, but
            // this branch neither moves nor destroys it.
            if (this.gameObject.name == "bomb")
            {
                LionGamManager.Instance.EffectBomb.Play();
                LionGamManager.Instance._StopMove(2);
                transform.DOMove(LionGamManager.Instance.lion_Mouth.position, 0.1f).OnComplete(() =>
                {
                    LionGamManager.Instance.Bomb_Lion();
                    DestroyImmediate(this.gameObject);
                });

            }
            else if (this.gameObject.name == "food_03" || this.gameObject.name == "food_04")
            {
                LionGamManager.Instance.effectMeat.Play();
                transform.DOMove(LionGamManager.Instance.lion_Mouth.position, 0.15f).OnComplete(() =>
                {
                    // Only food_03 and food_04 add a point, and the text is rewritten from the new
                    // total.
                    LionGamManager.Instance.score += 1;
                    LionGamManager.Instance.m_Score.text = LionGamManager.Instance.score + "";
                    DestroyImmediate(this.gameObject);
                });


            }
            else if (this.gameObject.name == "food_01" || this.gameObject.name == "food_02")
            {
                LionGamManager.Instance.effectVegetables.Play();
                transform.DOMove(LionGamManager.Instance.lion_Mouth.position, 0.15f).OnComplete(() =>
                {
                    DestroyImmediate(this.gameObject);

                });

            }

        }
        // Checked every frame, whether the item is caught or not, so every item is removed as soon
        // as downTime reaches zero.
        if (LionGamManager.Instance.downTime == 0)
        {
            DestroyImmediate(this.gameObject);
        }

    }
}
