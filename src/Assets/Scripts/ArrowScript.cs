/*
 * Flies an arrow in a straight line toward where the player stood when it spawned, and removes it
 * after a set travel distance or when it leaves a ShootingEnemy trigger.
 */
using UnityEngine;

public class ArrowScript : MonoBehaviour
{
    public float _speed = 5.0f;
    public float _distanceBeforeDestroy = 15;
    private Transform _target;
    private Vector3 _positionOfTarget;
    private Vector3 _directionOfTarget;
    private float _actualDistance = 0;
    public float _startAngle;
    
    //---------------------
    private void Start()
    {
        _target = GameObject.FindWithTag("Player").transform;
        _positionOfTarget = new Vector3(_target.position.x, _target.position.y - 0.5f, 0);
        // The aim point is pushed 15 offsets out from the start, so MoveTowards does not stop at
        // the target: from (0,0) toward (2,1) it heads for (30,15).
        _directionOfTarget = transform.position + (_positionOfTarget - transform.position) * 15;
        Vector3 direction = _positionOfTarget - transform.position;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, angle + _startAngle);
    }

    //---------------------
    private void Update()
    {
        // Distance grows by speed times frame time, so with 5 and 15 the arrow lasts about 3
        // seconds.
        _actualDistance += _speed * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, _directionOfTarget, _speed * Time.deltaTime);
        if(_actualDistance >= _distanceBeforeDestroy)
        {
            Destroy(gameObject);
        }
    }

    //---------------------
    private void OnTriggerExit2D(Collider2D other)
    {
        if(other.CompareTag("ShootingEnemy")){
            Destroy(gameObject);
        }
    }
}
