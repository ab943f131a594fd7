/*
 * Exposes a public GotoScene that passes a scene name to AsyncLoad.AsyncLoading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Test : MonoBehaviour
{    
    void Start()
    {
        
    }

    void Update()
    {
        
    }
    public void GotoScene(string name)
    {
      
        AsyncLoad.AsyncLoading(name);
    }
}
