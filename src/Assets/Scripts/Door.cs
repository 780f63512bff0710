/*
 * When the player presses E inside this door's trigger, the door freezes the player, plays its
 * opening animation, fades the screen and loads the scene named in _sceneName. The shared canvas
 * prompt is shown on entering and cleared on leaving or on use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Door : MonoBehaviour
{
    private GameObject _player;
    public Animator _openDoor;//door anim
    
    private Animator _fadeSystem; //fondu sur la scene

    /// <summary>
    /// Must name a scene that SceneManager.LoadScene can load.
    /// </summary>
    public string _sceneName;
    
    private Text _textOCC;
    
    private bool _inRange = false;
    
    //----------------
    void Start()
    {
        _player = GameObject.FindWithTag("Player");
        _fadeSystem = CanvaManager.instance._fadeSystem;
        _textOCC = CanvaManager.instance._textOCC;
    }
    
    //------------------
    private void Update()
    {
        // _inRange is cleared at once, so further E presses during the sequence start no second
        // coroutine.
        if(Input.GetKeyDown(KeyCode.E) && _inRange)
        {
            StartCoroutine(EnterInTheDoor());
            _inRange = false;
            _textOCC.text = "";
        }
    }

    //----------------
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player"))
        {
            _inRange = true;
            _textOCC.text = "Press E to enter";
        }
    }

    //----------------
    private void OnTriggerExit2D(Collider2D other)
    {
        if(other.CompareTag("Player"))
        {
            _inRange = false;
            _textOCC.text = "";
        }
    }

    //-----------------
    private IEnumerator EnterInTheDoor(){
        _player.GetComponent<PlayerController>()._canMove = false;
        _openDoor.SetTrigger("OpenDoor");
        // 0.7 s for the door animation, then 1 s for the fade, so the load comes about 1.7 s after
        // the press.
        yield return new WaitForSeconds(0.7f);
        _fadeSystem.SetBool("GoFadeOut", true);
        _fadeSystem.SetBool("StayBlack", false);
        _fadeSystem.SetTrigger("FadeIn");
        yield return new WaitForSeconds(1f);
        _player.GetComponent<PlayerController>()._canMove = true; //avant d'etre destroy le player, on fait en sorte qu'il puisse bouger. Car destroy appelle le OnDestroy du PlayerController, et le changement de scene datant de loin avant
        LoadNewScene();
    }
    //----------------
    private void LoadNewScene()
    {
        SceneManager.LoadScene(_sceneName);
    }
}
