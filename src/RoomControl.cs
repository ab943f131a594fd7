/*
 * Handles the landing of one dropped block in a stacking game whose shared state lives on
 * GiraffeGameManager.Instance. On collision the block is checked against the top of the rightRg
 * stack and against the centre. A close landing freezes the block, pushes it onto the stack,
 * scrolls the tower and background and asks for the next drop. A miss releases the whole stack to
 * physics and, two seconds later, shows the result panel. Reaching the chosen target of 50 or 100
 * blocks ends the game with the win panel instead.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class RoomControl : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        // A background piece more than 18 units above the hand in world y moves to the next
        // piece's local z minus 0.58, in the cycle 0, 1, 2, so the three pieces leapfrog one
        // another.
        if (GiraffeGameManager.Instance.hand.position.y - GiraffeGameManager.Instance.LoopBg[0].position.y < -18f)
        {
            GiraffeGameManager.Instance.LoopBg[0].localPosition = new Vector3(0, 0,
                GiraffeGameManager.Instance.LoopBg[1].localPosition.z - 0.58f);
        }

        if (GiraffeGameManager.Instance.hand.position.y - GiraffeGameManager.Instance.LoopBg[1].position.y < -18f)
        {
            GiraffeGameManager.Instance.LoopBg[1].localPosition = new Vector3(0, 0,
                GiraffeGameManager.Instance.LoopBg[2].localPosition.z - 0.58f);
        }

        if (GiraffeGameManager.Instance.hand.position.y - GiraffeGameManager.Instance.LoopBg[2].position.y < -18f)
        {
            GiraffeGameManager.Instance.LoopBg[2].localPosition = new Vector3(0, 0,
                GiraffeGameManager.Instance.LoopBg[0].localPosition.z - 0.58f);
        }
    }


    private void OnCollisionEnter(Collision collision)
    {
        GiraffeGameManager.Instance.CollisionAudioSource.Play();
        float _X = Mathf.Abs(transform.localPosition.x);
        float reduce_X = 0;
        // With an empty stack, only the distance from the centre is checked; otherwise the block
        // is also compared with the block on top.
        if (GiraffeGameManager.Instance.rightRg.Count == 0)
        {
            reduce_X = 0;
        }
        else
        {
            reduce_X = transform.localPosition.x -
                       GiraffeGameManager.Instance.rightRg.Peek().transform.localPosition.x;
        }

        // The block fails if it is more than 0.012 off the top block, on either side, or off centre.
        if (Mathf.Abs(reduce_X) > 0.012f)
        {
            // Releasing every stacked block lets the tower fall under physics. This component
            // stays on the block, so later contacts may start DownBG again, and isOpenUI keeps the
            // panel to a single showing.
            foreach (Rigidbody rg in GiraffeGameManager.Instance.rightRg)
            {
                rg.isKinematic = false;
            }

            StartCoroutine(DownBG());
        }
        else if (_X > 0.012f)
        {
            foreach (Rigidbody rg in GiraffeGameManager.Instance.rightRg)
            {
                rg.isKinematic = false;
            }

            StartCoroutine(DownBG());
        }
        else
        {
            // A good landing becomes kinematic, so later contacts do not push it.
            GetComponent<Rigidbody>().isKinematic = true;

            // The particle system and the tower move by the same 0.03359374 step in opposite
            // directions: the effect climbs to the new top while the tower slides down over 1 s.
            GiraffeGameManager.Instance.ps.transform.localPosition = new Vector3(
                GiraffeGameManager.Instance.ps.transform.localPosition.x,
                GiraffeGameManager.Instance.ps.transform.localPosition.y + 0.03359374f,
                -0.0146f);
            GiraffeGameManager.Instance.ps.Play();
            GiraffeGameManager.Instance.tower.DOAnchorPosY(
                GiraffeGameManager.Instance.tower.anchoredPosition.y - 0.03359374f, 1f);

            //生成下一个背景
            if (GiraffeGameManager.Instance.hand.position.y - GiraffeGameManager.Instance.LoopBg[0].position.y >
                34f)
            {
                GiraffeGameManager.Instance.LoopBg[0].localPosition = new Vector3(0, 0,
                    GiraffeGameManager.Instance.LoopBg[2].localPosition.z + 0.58f);
            }

            if (GiraffeGameManager.Instance.hand.position.y - GiraffeGameManager.Instance.LoopBg[1].position.y >
                34f)
            {
                GiraffeGameManager.Instance.LoopBg[1].localPosition = new Vector3(0, 0,
                    GiraffeGameManager.Instance.LoopBg[0].localPosition.z + 0.58f);
            }

            if (GiraffeGameManager.Instance.hand.position.y - GiraffeGameManager.Instance.LoopBg[2].position.y >
                34f)
            {
                GiraffeGameManager.Instance.LoopBg[2].localPosition = new Vector3(0, 0,
                    GiraffeGameManager.Instance.LoopBg[1].localPosition.z + 0.58f);
            }

            // Count is read before the push, so the giraffe starts rising from the fourth landed
            // block.
            if (GiraffeGameManager.Instance.rightRg.Count > 2)
            {
                GiraffeGameManager.Instance.Giraffe.DOAnchorPosY(
                    GiraffeGameManager.Instance.Giraffe.anchoredPosition.y + 0.03359374f, 1f);
            }


            GiraffeGameManager.Instance.rightRg.Push(GetComponent<Rigidbody>());
            // The score is the stack height, shown in metres.
            GiraffeGameManager.Instance.m_score.text = GiraffeGameManager.Instance.rightRg.Count + "m";
            // When the count reaches the chosen target exactly, EndGame runs, and the return skips
            // the next drop and the removal of this component.
            if (GiraffeGameManager.Instance.m_Target == 50)
            {
                if (GiraffeGameManager.Instance.rightRg.Count == 50)
                {
                    StartCoroutine(EndGame());
                    return;
                }
            }
            else if (GiraffeGameManager.Instance.m_Target == 100)
            {
                if (GiraffeGameManager.Instance.rightRg.Count == 100)
                {
                    StartCoroutine(EndGame());
                    return;
                }
            }

            // Requests the next block, then removes this component, so the landed block no longer
            // runs this collision handling or Update.
            GiraffeGameManager.Instance.CoroutinePlayHand();
            Destroy(this);
        }
    }

    IEnumerator DownBG()
    {
        // The two-second wait lets the released blocks fall before the panel appears.
        yield return new WaitForSeconds(2);
        if (GiraffeGameManager.Instance.isOpenUI == false)
        {
            GiraffeGameManager.Instance.isOpenUI = true;
            GiraffeGameManager.Instance.Giraffe.DOAnchorPosY(39.21875f, 0.6f);
            GiraffeGameManager.Instance.tower.DOAnchorPosY(50, 1f).OnComplete(() =>
            {
                // GetInt returns 0 when no record is stored, so any height above 0 in the first
                // game counts as a new record and is saved.
                if (GiraffeGameManager.Instance.rightRg.Count > PlayerPrefs.GetInt("historyScore"))
                {
                    GiraffeGameManager.Instance.breakingOver.SetActive(true);
                    GiraffeGameManager.Instance.gameOver.SetActive(false);
                    GiraffeGameManager.Instance.winGameOver.SetActive(false);
                    PlayerPrefs.SetInt("historyScore", GiraffeGameManager.Instance.rightRg.Count);
                }
                else
                {
                    GiraffeGameManager.Instance.winGameOver.SetActive(false);
                    GiraffeGameManager.Instance.breakingOver.SetActive(false);
                    GiraffeGameManager.Instance.gameOver.SetActive(true);
                }

                GiraffeGameManager.Instance.historyScore.text = PlayerPrefs.GetInt("historyScore") + "m";
                GiraffeGameManager.Instance.gameOverScore.text = GiraffeGameManager.Instance.rightRg.Count + "m";
                GiraffeGameManager.Instance.breakingScore.text = GiraffeGameManager.Instance.rightRg.Count + "m";
                // Shows the restart button's parent and grandparent so the result panel becomes
                // visible.
                GiraffeGameManager.Instance.Btn_ReStart.transform.parent.parent.gameObject.SetActive(true);
                GiraffeGameManager.Instance.Btn_ReStart.transform.parent.gameObject.SetActive(true);
            });
        }
    }

    IEnumerator EndGame()
    {
        yield return new WaitForSeconds(2);
        if (GiraffeGameManager.Instance.isOpenUI == false)
        {
            GiraffeGameManager.Instance.isOpenUI = true;
            GiraffeGameManager.Instance.Giraffe.DOAnchorPosY(39.21875f, 0.6f);
            GiraffeGameManager.Instance.tower.DOAnchorPosY(50, 1f).OnComplete(() =>
            {
                // The win panel and the record update happen only at the target's exact count; the
                // score texts and the restart panel are filled in either way.
                if (GiraffeGameManager.Instance.m_Target == 50)
                {
                    if (GiraffeGameManager.Instance.rightRg.Count == 50)
                    {
                        Debug.LogError("-----------------");
                        GiraffeGameManager.Instance.winGameOver.SetActive(true);
                        GiraffeGameManager.Instance.gameOver.SetActive(false);
                        GiraffeGameManager.Instance.breakingOver.SetActive(false);
                        if (GiraffeGameManager.Instance.rightRg.Count > PlayerPrefs.GetInt("historyScore"))
                        {
                            PlayerPrefs.SetInt("historyScore", GiraffeGameManager.Instance.rightRg.Count);
                        }
                    }
                }
                else if (GiraffeGameManager.Instance.m_Target == 100)
                {
                    if (GiraffeGameManager.Instance.rightRg.Count == 100)
                    {
                        GiraffeGameManager.Instance.breakingOver.SetActive(false);
                        GiraffeGameManager.Instance.gameOver.SetActive(false);
                        GiraffeGameManager.Instance.winGameOver.SetActive(true);
                        if (GiraffeGameManager.Instance.rightRg.Count > PlayerPrefs.GetInt("historyScore"))
                        {
                            PlayerPrefs.SetInt("historyScore", GiraffeGameManager.Instance.rightRg.Count);
                        }
                    }
                }

                GiraffeGameManager.Instance.historyScore.text = PlayerPrefs.GetInt("historyScore") + "m";
                GiraffeGameManager.Instance.gameOverScore.text = GiraffeGameManager.Instance.rightRg.Count + "m";
                GiraffeGameManager.Instance.breakingScore.text = GiraffeGameManager.Instance.rightRg.Count + "m";
                GiraffeGameManager.Instance.Btn_ReStart.transform.parent.parent.gameObject.SetActive(true);
                GiraffeGameManager.Instance.Btn_ReStart.transform.parent.gameObject.SetActive(true);
            });
        }
    }
}
