/*
 * Runs the boss arena. While the player is inside and the boss lives, it boosts the player's jump
 * force, raises both walls after a second, fixes the camera and starts phase 1 after three
 * seconds. On leaving or when the boss dies, it restores the jump force, drops the walls after a
 * second and resets the camera three seconds later. _isInside and _bossIsDead are only read here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossManager : MonoBehaviour
{
    public float _initialJumpForce = 7f;
    public float _newJumpForce = 12f;

    public GameObject _boss;
    private CameraController _camera;
    private GameObject _player;

    public GameObject _leftWall;
    public GameObject _rightWall;
    private bool _wallIsUp = false;
    public bool _bossIsDead = false;

    public bool _isInside = false;

    //-------------------
    void Start()
    {
        _player = GameObject.FindWithTag("Player");
        _camera = GameObject.FindWithTag("MainCamera").GetComponent<CameraController>();
        _leftWall.SetActive(false);
        _rightWall.SetActive(false);
    }

    //-------------------
    void Update()
    {
        // _wallIsUp is set before the coroutine's first yield, so this block runs on a single
        // frame instead of restarting the phase timer and wall coroutine every frame.
        if(_isInside && !_bossIsDead && !_wallIsUp)
        {
            StartCoroutine(LaunchFirstPhase());
            _player.GetComponent<PlayerController>()._jumpForce = _newJumpForce;
                StartCoroutine(ActivateOrDesactiveWalls(true));
        }

        if(!_isInside || _bossIsDead)
        {
            if(_wallIsUp)
            {
                _player.GetComponent<PlayerController>()._jumpForce = _initialJumpForce;
                StartCoroutine(ActivateOrDesactiveWalls(false));
            }
        }

        // This is checked every frame, so StopPhase is called again on each frame while the player
        // stays dead.
        if(_player.GetComponent<PlayerHealth>()._isDead)
        {
            _boss.GetComponent<BossScript>().StopPhase();
        }
    }

    //---------------
    private IEnumerator LaunchFirstPhase()
    {
        yield return new WaitForSeconds(3);
        _boss.GetComponent<BossScript>().LaunchNewPhase(1);
    }

    //---------------
    IEnumerator ActivateOrDesactiveWalls(bool activate)
    {
        _wallIsUp = activate;
        yield return new WaitForSeconds(1);
        _leftWall.SetActive(activate);
        _rightWall.SetActive(activate);
        if(!activate){
            yield return new WaitForSeconds(3);
            ResetCamera();
        }
        else{
            FixCamera();
        }
    }
    
    //------------------
    private void FixCamera(){
        _camera.FixCamera();
    }
    //------------------
    private void ResetCamera(){
        _camera.ResetCamera();
    }
}
