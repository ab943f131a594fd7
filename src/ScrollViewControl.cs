/*
 * Keeps a ScrollRect and a Scrollbar in step, each writing the other through an inverted value
 * whenever either one moves.
 */
using UnityEngine;
using UnityEngine.UI;
public class ScrollViewControl : MonoBehaviour
{
    public ScrollRect s1;
    public Scrollbar r1;
    public bool changeValue = true;
    void Start()
    {
        s1.onValueChanged.AddListener(SetVerticalNormalizedPosition);
        r1.onValueChanged.AddListener(SetVerticalPosition);
    }

    private void SetVerticalPosition(float arg0)
    {

        s1.verticalNormalizedPosition = 1 - arg0;
    }

    private void SetVerticalNormalizedPosition(Vector2 arg0)
    {
        if (changeValue == true)
        {
            r1.value = 1 - arg0.y;
        }
        else
        {
            // With changeValue false, the view's vertical position sets the bar's size instead of
            // its value.
            r1.size = arg0.y;
        }

    }
    void Update()
    {

    }
}
