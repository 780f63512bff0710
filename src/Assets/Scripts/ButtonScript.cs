/*
 * Menu button handlers: play and play-again both fade the screen, wait 1.2 seconds and load
 * Level1, while quit closes the application.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class ButtonScript : MonoBehaviour
{
    public Animator _fadeSystem;
    private void Start()
    {
        _fadeSystem = GameObject.FindWithTag("FadeSystem").GetComponent<Animator>();
    }
    public void PlayGame()
    {
        StartCoroutine(LaunchFadeSystem());
    }
    public void QuitGame()
    {
        Application.Quit();
    }
    public void PlayAgain()
    {
        StartCoroutine(LaunchFadeSystem());
    }
    private IEnumerator LaunchFadeSystem()
    {
        _fadeSystem.SetBool("FadeOut", true);
        _fadeSystem.SetTrigger("FadeIn");
        // The wait lets the fade animation play before the scene is replaced.
        yield return new WaitForSeconds(1.2f);
        _fadeSystem.SetBool("FadeOut", false);
        SceneManager.LoadScene("Level1");
    }
}
