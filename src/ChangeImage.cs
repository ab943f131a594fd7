/*
 * Pages through a row of UI images with horizontal finger swipes from LeanTouch. Each swipe moves
 * the current image out and the neighbouring one to x 0 while updating a row of indicator dots.
 * The swipe handler is attached in OnEnable and detached in OnDisable, so a disabled pager ignores
 * swipes.
 */
using Lean;
using DG.Tweening;
using UnityEngine;

public class ChangeImage : MonoBehaviour
{
    public GameObject[] image;
    public UnityEngine.UI.Image[] cercle;

    public Sprite[] sp;

    /// <summary>
    /// Visible page, kept between 0 and image.Length - 1; cercle is indexed with it, so it needs at
    /// least as many entries as image.
    /// </summary>
    private int i;

    void Awake()
    {
        i = 0;
    }
    protected virtual void OnEnable()
    {
        // Hook into the OnFingerSwipe event
        LeanTouch.OnFingerSwipe += OnFingerSwipe;
    }

    protected virtual void OnDisable()
    {
        // Unhook the OnFingerSwipe event
        LeanTouch.OnFingerSwipe -= OnFingerSwipe;
    }

    public void OnFingerSwipe(LeanFinger finger)
    {
        var swipeDelta = finger.SwipeDelta;

        // A left swipe counts only when its horizontal part outweighs the vertical, e.g. delta
        // (-120, 40) advances a page while (-30, 80) does not.
        if (swipeDelta.x < -Mathf.Abs(swipeDelta.y) && i < image.Length - 1)
        {
            image[i].GetComponent<RectTransform>().DOAnchorPosX(-2000, 0.2f);

            i++;

            image[i].GetComponent<RectTransform>().DOAnchorPosX(0, 0.2f);

            // The new page's dot gets sp[0] and the page just left gets sp[1].
            cercle[i].sprite = sp[0];

            cercle[i - 1].sprite = sp[1];
        }

        // Right swipe: the current page slides out to x 2000 and the previous one returns to x 0;
        // on page 0 nothing happens.
        if (swipeDelta.x > Mathf.Abs(swipeDelta.y) && i > 0)
        {
            image[i].GetComponent<RectTransform>().DOAnchorPosX(2000, 0.2f);

            cercle[i].sprite = sp[1];

            i--;

            image[i].GetComponent<RectTransform>().DOAnchorPosX(0, 0.2f);

            cercle[i].sprite = sp[0];
        }
    }
}
