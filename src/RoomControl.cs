using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Script attached to one tower block. It checks whether the dropped block landed on the stack, and
/// it recycles the three looping background pieces.
/// </summary>
public class RoomControl : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        // A background piece more than 18 units above the hand is moved to sit 0.58 below the next
        // piece in the cycle 0→1→2→0.
        if (GiraffeGameManager.Instacne.hand.position.y - GiraffeGameManager.Instacne.LoopBg[0].position.y < -18f)
        {
            GiraffeGameManager.Instacne.LoopBg[0].localPosition = new Vector3(0, 0,
                GiraffeGameManager.Instacne.LoopBg[1].localPosition.z - 0.58f);
        }

        if (GiraffeGameManager.Instacne.hand.position.y - GiraffeGameManager.Instacne.LoopBg[1].position.y < -18f)
        {
            GiraffeGameManager.Instacne.LoopBg[1].localPosition = new Vector3(0, 0,
                GiraffeGameManager.Instacne.LoopBg[2].localPosition.z - 0.58f);
        }

        if (GiraffeGameManager.Instacne.hand.position.y - GiraffeGameManager.Instacne.LoopBg[2].position.y < -18f)
        {
            GiraffeGameManager.Instacne.LoopBg[2].localPosition = new Vector3(0, 0,
                GiraffeGameManager.Instacne.LoopBg[0].localPosition.z - 0.58f);
        }
    }


    private void OnCollisionEnter(Collision game)
    {
        GiraffeGameManager.Instacne.CollisionAudioSource.Play();
        float _X = Mathf.Abs(transform.localPosition.x);
        float reduce_X = 0;
        // When the stack is empty, only the offset from the centre line is checked.
        if (GiraffeGameManager.Instacne.rightRg.Count == 0)
        {
            reduce_X = 0;
        }
        else
        {
            reduce_X = transform.localPosition.x -
                       GiraffeGameManager.Instacne.rightRg.Peek().GetComponent<Transform>().localPosition.x;
        }

        // The block fails if it is more than 0.012 off the top block, on either side, or off centre.
        if (Mathf.Abs(reduce_X) > 0.012f)
        {
            foreach (Rigidbody rg in GiraffeGameManager.Instacne.rightRg)
            {
                // Releasing every stacked block to physics lets the tower topple. The end UI opens
                // 2s later.
                rg.isKinematic = false;
            }

            StartCoroutine(DownBG());
        }
        else if (_X > 0.012f)
        {
            foreach (Rigidbody rg in GiraffeGameManager.Instacne.rightRg)
            {
                rg.isKinematic = false;
            }

            StartCoroutine(DownBG());
        }
        else
        {
            // A landed block is frozen so later blocks can rest on it.
            GetComponent<Rigidbody>().isKinematic = true;

            // 0.03359374 is one block's height. The effect rises by one block while the tower view
            // lowers by the same amount.
            GiraffeGameManager.Instacne.ps.transform.localPosition = new Vector3(
                GiraffeGameManager.Instacne.ps.transform.localPosition.x,
                GiraffeGameManager.Instacne.ps.transform.localPosition.y + 0.03359374f,
                -0.0146f);
            GiraffeGameManager.Instacne.ps.Play();
            GiraffeGameManager.Instacne.tower.DOAnchorPosY(
                GiraffeGameManager.Instacne.tower.anchoredPosition.y - 0.03359374f, 1f);

            //生成下一个背景
            if (GiraffeGameManager.Instacne.hand.position.y - GiraffeGameManager.Instacne.LoopBg[0].position.y >
                34f)
            {
                GiraffeGameManager.Instacne.LoopBg[0].localPosition = new Vector3(0, 0,
                    GiraffeGameManager.Instacne.LoopBg[2].localPosition.z + 0.58f);
            }

            if (GiraffeGameManager.Instacne.hand.position.y - GiraffeGameManager.Instacne.LoopBg[1].position.y >
                34f)
            {
                GiraffeGameManager.Instacne.LoopBg[1].localPosition = new Vector3(0, 0,
                    GiraffeGameManager.Instacne.LoopBg[0].localPosition.z + 0.58f);
            }

            if (GiraffeGameManager.Instacne.hand.position.y - GiraffeGameManager.Instacne.LoopBg[2].position.y >
                34f)
            {
                GiraffeGameManager.Instacne.LoopBg[2].localPosition = new Vector3(0, 0,
                    GiraffeGameManager.Instacne.LoopBg[1].localPosition.z + 0.58f);
            }

            // The giraffe only starts rising with the stack after the first few blocks.
            if (GiraffeGameManager.Instacne.rightRg.Count > 2)
            {
                GiraffeGameManager.Instacne.Giraffe.DOAnchorPosY(
                    GiraffeGameManager.Instacne.Giraffe.anchoredPosition.y + 0.03359374f, 1f);
            }


            // The block is pushed before the count is read, so the score includes this block.
            GiraffeGameManager.Instacne.rightRg.Push(GetComponent<Rigidbody>());
            GiraffeGameManager.Instacne.m_score.text = GiraffeGameManager.Instacne.rightRg.Count + "m";
            if (GiraffeGameManager.Instacne.m_Target == 50)
            {
                if (GiraffeGameManager.Instacne.rightRg.Count == 50)
                {
                    StartCoroutine(EndGame());
                    return;
                }
            }
            else if (GiraffeGameManager.Instacne.m_Target == 100)
            {
                if (GiraffeGameManager.Instacne.rightRg.Count == 100)
                {
                    StartCoroutine(EndGame());
                    return;
                }
            }

            // The script is removed after a successful landing, so later contacts on this block
            // are not evaluated again.
            GiraffeGameManager.Instacne.CoroutinePlayHand();
            Destroy(this);
        }
    }

    IEnumerator DownBG()
    {
        yield return new WaitForSeconds(2);
        // isOpenUI ensures only one end screen is opened, even when several blocks trigger this
        // coroutine.
        if (GiraffeGameManager.Instacne.isOpenUI == false)
        {
            GiraffeGameManager.Instacne.isOpenUI = true;
            GiraffeGameManager.Instacne.Giraffe.DOAnchorPosY(39.21875f, 0.6f);
            GiraffeGameManager.Instacne.tower.DOAnchorPosY(50, 1f).OnComplete(() =>
            {
                // A new best is only shown and saved when the count beats the stored value. A tie
                // shows the normal game-over panel.
                if (GiraffeGameManager.Instacne.rightRg.Count > PlayerPrefs.GetInt("historyScore"))
                {
                    GiraffeGameManager.Instacne.breakingOver.SetActive(true);
                    GiraffeGameManager.Instacne.gameOver.SetActive(false);
                    GiraffeGameManager.Instacne.winGameOver.SetActive(false);
                    PlayerPrefs.SetInt("historyScore", GiraffeGameManager.Instacne.rightRg.Count);
                }
                else
                {
                    GiraffeGameManager.Instacne.winGameOver.SetActive(false);
                    GiraffeGameManager.Instacne.breakingOver.SetActive(false);
                    GiraffeGameManager.Instacne.gameOver.SetActive(true);
                }

                GiraffeGameManager.Instacne.historyScore.text = PlayerPrefs.GetInt("historyScore") + "m";
                GiraffeGameManager.Instacne.gameOverScore.text = GiraffeGameManager.Instacne.rightRg.Count + "m";
                GiraffeGameManager.Instacne.breakingScore.text = GiraffeGameManager.Instacne.rightRg.Count + "m";
                GiraffeGameManager.Instacne.Btn_ReStart.transform.parent.parent.gameObject.SetActive(true);
                GiraffeGameManager.Instacne.Btn_ReStart.transform.parent.gameObject.SetActive(true);
            });
        }
    }

    IEnumerator EndGame()
    {
        yield return new WaitForSeconds(2);
        if (GiraffeGameManager.Instacne.isOpenUI == false)
        {
            GiraffeGameManager.Instacne.isOpenUI = true;
            GiraffeGameManager.Instacne.Giraffe.DOAnchorPosY(39.21875f, 0.6f);
            GiraffeGameManager.Instacne.tower.DOAnchorPosY(50, 1f).OnComplete(() =>
            {
                // The win panel is only shown when the count exactly equals the chosen target of
                // 50 or 100.
                if (GiraffeGameManager.Instacne.m_Target == 50)
                {
                    if (GiraffeGameManager.Instacne.rightRg.Count == 50)
                    {
                        Debug.LogError("-----------------");
                        GiraffeGameManager.Instacne.winGameOver.SetActive(true);
                        GiraffeGameManager.Instacne.gameOver.SetActive(false);
                        GiraffeGameManager.Instacne.breakingOver.SetActive(false);
                        if (GiraffeGameManager.Instacne.rightRg.Count > PlayerPrefs.GetInt("historyScore"))
                        {
                            PlayerPrefs.SetInt("historyScore", GiraffeGameManager.Instacne.rightRg.Count);
                        }
                    }
                }
                else if (GiraffeGameManager.Instacne.m_Target == 100)
                {
                    if (GiraffeGameManager.Instacne.rightRg.Count == 100)
                    {
                        GiraffeGameManager.Instacne.breakingOver.SetActive(false);
                        GiraffeGameManager.Instacne.gameOver.SetActive(false);
                        GiraffeGameManager.Instacne.winGameOver.SetActive(true);
                        if (GiraffeGameManager.Instacne.rightRg.Count > PlayerPrefs.GetInt("historyScore"))
                        {
                            PlayerPrefs.SetInt("historyScore", GiraffeGameManager.Instacne.rightRg.Count);
                        }
                    }
                }

                GiraffeGameManager.Instacne.historyScore.text = PlayerPrefs.GetInt("historyScore") + "m";
                GiraffeGameManager.Instacne.gameOverScore.text = GiraffeGameManager.Instacne.rightRg.Count + "m";
                GiraffeGameManager.Instacne.breakingScore.text = GiraffeGameManager.Instacne.rightRg.Count + "m";
                GiraffeGameManager.Instacne.Btn_ReStart.transform.parent.parent.gameObject.SetActive(true);
                GiraffeGameManager.Instacne.Btn_ReStart.transform.parent.gameObject.SetActive(true);
            });
        }
    }
}
