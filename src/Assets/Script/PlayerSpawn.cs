/*
 * On load, moves the object tagged Player to this spawn point and gets the FadeSystem animator. It
 * triggers FadeOut only when the active scene is Level1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerSpawn : MonoBehaviour
{
    private Animator _fadeSystem;

    private void Awake()
    {
        _fadeSystem = GameObject.Find("FadeSystem").GetComponent<Animator>();

        GameObject.FindGameObjectWithTag("Player").transform.position = transform.position;
    }

    private void Start()
    {
        if (SceneManager.GetActiveScene().name == "Level1")
        {
            _fadeSystem.SetTrigger("FadeOut");
        }
    }
}
