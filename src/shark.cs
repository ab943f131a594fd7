/*
 * Gives objects tween-based feedback: Shake and ShakeParent punch-scale the object or its parent,
 * and Update pulses objects named Complete or RestScan. Pulse timing comes from timer, which
 * resets each time a pulse starts.
 */
using DG.Tweening;
using UnityEngine;

public class shark : MonoBehaviour
{
    private float timer;

    int i;
    void Start()
    {

    }

    public void Shake()
    {

        // Punch of 0.4 per axis over 0.1 s with vibrato 10 and elasticity 1.
        transform.DOPunchScale(new Vector3(0.4f, 0.4f, 0.4f), 0.1f, 10, 1);
    }

    public void ShakeParent()
    {
         transform.parent.DOPunchScale(new Vector3(0.4f, 0.4f, 0.4f), 0.1f, 10, 1);
    }

    void Update()
    {
        timer += Time.deltaTime;

        // Each pulse takes 0.4 s out and 0.4 s back, matching the 0.8 s gap, so pulses run back to
        // back: Complete scales between 1 and 1.2, RestScan between 0.5 and 0.6.
        if (gameObject.name == "Complete" && timer > 0.8f)
        {
            transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.4f).OnComplete(
                delegate ()
                {
                    transform.DOScale(Vector3.one, 0.4f);
                }
                );

            timer = 0;
        }
        else if (gameObject.name == "RestScan" && timer > 0.8f)
        {
            transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 0.4f).OnComplete(
                delegate ()
                {
                    transform.DOScale(0.5f, 0.4f);
                }
                );
            timer = 0;
        }
    }

 

}
