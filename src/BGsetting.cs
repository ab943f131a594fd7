/*
 * Slides background images into place with DOTween. Awake jumps five of the eight images to their
 * starting anchor offsets. Start then tweens each of those five to its resting anchor over one
 * second with an OutExpo ease, on staggered delays.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BGSetting : MonoBehaviour
{

    public RectTransform image1;
    public RectTransform image2;
    public RectTransform image3;
    public RectTransform image4;
    public RectTransform image5;
    public RectTransform image6;
    public RectTransform image7;
    public RectTransform image8;
    private void Awake()
    {
        // A duration of 0 makes each of these a jump rather than a slide, so the later tweens
        // start from these offsets.
        image1.DOAnchorPosX(-200, 0);
        image2.DOAnchorPosY(-300, 0);
        image3.DOAnchorPosX(160, 0);
        image4.DOAnchorPosX(160, 0);
        image5.DOAnchorPosY(90, 0);
    }
    // Use this for initialization
    void Start()
    {
        // The delays order the motion: image2 and image3 move at 1s, image1 and image4 at 1.5s,
        // and image5 last at 2s.
        image1.DOAnchorPosX(139, 1).SetEase(Ease.OutExpo).SetDelay(1.5f);
        image2.DOAnchorPosY(257, 1).SetEase(Ease.OutExpo).SetDelay(1f);
        image3.DOAnchorPosX(-164, 1).SetEase(Ease.OutExpo).SetDelay(1f);
        image4.DOAnchorPosX(-148, 1).SetEase(Ease.OutExpo).SetDelay(1.5f);
        image5.DOAnchorPosY(-107, 1).SetEase(Ease.OutExpo).SetDelay(2f);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
