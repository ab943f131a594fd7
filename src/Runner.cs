/*
 * Reports trigger hits to the OstrichRunningSceneManager singleton, chosen by the other collider's
 * tag. A wall passes its parent transform to LandInstantiate, a letter is passed to MeetAlphabet,
 * and an obstacle to MeetObstacles.
 */
using UnityEngine;

public class Runner : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerEnter(Collider other)
    {
      // The tags are tested separately, but an object has one tag, so at most one branch runs.
      if(other.tag=="wall")//着陆
        {
            OstrichRunningSceneManager._Instance.LandInstantiate(other.transform.parent);
        } 

        if(other.tag=="alphabet") //进入一条线，产生新字母
        {
            OstrichRunningSceneManager._Instance.MeetAlphabet(other.gameObject);
        }
        if (other.tag == "obstacles")
        {
            OstrichRunningSceneManager._Instance.MeetObstacles(other.gameObject);
        }

    }
}
