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
    private void OnTriggerEnter(Collider game)
    {
      if(game.tag=="wall")//着陆
        {
            OstrichRunningSceneManager._Instance.LandInstantiate(game.transform.parent);
        } 

        if(game.tag=="alphabet") //进入一条线，产生新字母
        {
            OstrichRunningSceneManager._Instance.MeetAlphabet(game.gameObject);
        }
        if (game.tag == "obstacles")
        {
            OstrichRunningSceneManager._Instance.MeetObstacles(game.gameObject);
        }

    }
}
