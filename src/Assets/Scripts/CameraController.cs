/*
 * Makes the camera follow the player with smoothed motion, keeping its target inside the rectangle
 * set by four named zone objects. FixCamera and ResetCamera switch between following and a fixed
 * framing: each tweens the position over one second and steps the orthographic size between the
 * size saved at Start and _cameraSize. The player is found once by tag in Awake, while the zones
 * are looked up again on every frame that any of them is missing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Transform _player;

    [Header("Camera info")]
    [Range(0.01f, 1f)]
    public float _timeOffset;
    public Vector3 _posOffset; //offset between the player and the camera, we need to add in the camera
    /// <summary>
    /// SmoothDamp's running velocity, carried between frames so the movement eases in and out.
    /// </summary>
    private Vector3 _velocity;
    //limites de la map (la camera ne va pas jusqu'a eux)
    private GameObject _downZone;   
    private GameObject _upZone;
    private GameObject _leftZone;
    private GameObject _rightZone;

    public bool _canFollow = true;

    public Vector3 _cameraPosition;
    public float _cameraSize;
    /// <summary>
    /// Size read at Start; ResetCamera steps back to this value.
    /// </summary>
    private float _initialCameraSize;

    //--------------------
    private void Awake()
    {
        _player = GameObject.FindWithTag("Player").transform; //va chercher le player a sa premiere action
    }

    //--------------------
    private void Start()
    {
        FindAllZones();
        _initialCameraSize = GetComponent<Camera>().orthographicSize;
    }

    //------------------
    private void FindAllZones(){
        _downZone = GameObject.Find("DownZone");
        _upZone = GameObject.Find("UpZone");
        _leftZone = GameObject.Find("LeftZone");
        _rightZone = GameObject.Find("RightZone");
    }
    
    //-------------------
    private void Update()
    {
        // A single missing zone triggers a lookup of all four, so zones that appear later are
        // picked up. FollowPlayer reads all four on every frame.
        if(_downZone == null || _upZone == null || _leftZone == null || _rightZone == null){
            FindAllZones();
        }
        if(_canFollow){
            FollowPlayer();
        }    
    }
    
    //--------------------
    private void FollowPlayer()
    {
        Vector3 movePoint = _player.transform.position + _posOffset;
        // Each axis is clamped to the zone positions. With the right zone at x 10 and a target at
        // x 12, the camera aims at x 10. Right is checked after left, so if the zones cross, the
        // right one wins. z is not clamped.
        if(movePoint.x < _leftZone.transform.position.x)
        {
            movePoint.x = _leftZone.transform.position.x;
        }
        if(movePoint.x > _rightZone.transform.position.x)
        {
            movePoint.x = _rightZone.transform.position.x;
        }
        if(movePoint.y > _upZone.transform.position.y)
        {
            movePoint.y = _upZone.transform.position.y;
        }
        if(movePoint.y < _downZone.transform.position.y)
        {
            movePoint.y = _downZone.transform.position.y;
        }
        transform.position = Vector3.SmoothDamp(transform.position, movePoint, ref _velocity, _timeOffset); //permet que la camera se deplace avec un delay "smooth"
    }
    //--------------------
    public void FixCamera()
    {
        _canFollow = false;        
        // Following is switched off first so that Update does not pull against the tween.
        iTween.MoveTo(gameObject, iTween.Hash("position", _cameraPosition, "time", 1f, "easetype", iTween.EaseType.easeInOutSine));
        StartCoroutine(ChangeSizeCamera(_initialCameraSize, _cameraSize));
    }
    //--------------------
    public void ResetCamera()
    {
        _canFollow = true;
        iTween.MoveTo(gameObject, iTween.Hash("position", _player.position + _posOffset, "time", 1f, "easetype", iTween.EaseType.easeInOutSine));
        // The size steps back starting from _cameraSize, not from the current size.
        StartCoroutine(ChangeSizeCamera(_cameraSize, _initialCameraSize));
    }
    //--------------------
    IEnumerator ChangeSizeCamera(float init, float newSize){
        // Waits half a second, then changes the size by 0.1 per step, at least 0.01 seconds apart,
        // until it passes the target. It can overshoot by up to 0.1: from 5 to 5.25 it goes 5.1,
        // 5.2, 5.3 and stops. Equal sizes take the else branch and still shrink by one step.
        yield return new WaitForSeconds(0.5f);
        if(init < newSize)
        {
            while(init <= newSize)
            {
                init += 0.1f;
                GetComponent<Camera>().orthographicSize = init;
                yield return new WaitForSeconds(0.01f);
            }
        }
        else
        {
            while(init >= newSize)
            {
                init -= 0.1f;
                GetComponent<Camera>().orthographicSize = init;
                yield return new WaitForSeconds(0.01f);
            }
        }
    }
}
