/*
 * Keeps its object across scene loads and destroys it once the active scene is named ExitMenu,
 * checked on every physics step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DontDestroy : MonoBehaviour
{
    //----------------------
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
    
    //------------------------
    void FixedUpdate()
    {
        if(SceneManager.GetActiveScene().name == "ExitMenu")
        {
            Destroy(gameObject);
        }
    }
}
