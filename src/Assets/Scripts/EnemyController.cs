/*
 * Moves an enemy around its waypoints in a loop, or, when none are set, horizontally toward the
 * player, flipping its sprite to face the way it goes.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    private GameObject _player;
    public SpriteRenderer _spriteRenderer;

    //-------------------
    public float _moveSpeed = 250;
    public Transform[] _waypoints; //pour les zones de patrol (si pas assigne et que est posee sur le level, va se diriger vers le player)
    private Transform _target; 
    private int _targetIndex; //pour savoir a quelle zone de patrol on est rendu

    //---------------------
    private void Awake()
    {
        _player = GameObject.FindWithTag("Player");
    }

    //-------------------------
    void Start()
    {
        if(_waypoints.Length > 0)
        {
            _target = _waypoints[0];
        }
    }
    //--------------------------
    void Update()
    {
        if(_waypoints.Length == 0) {
            FollowPlayer();
            return;
        }
        Move();
    }
    //---------------------------
    private void Move()
    {
        Vector3 dir = _target.position - transform.position;
        transform.Translate(dir.normalized * _moveSpeed * Time.deltaTime);

        if(Vector3.Distance(transform.position, _target.position) < 0.3f)
        {
            // Wraps to the first waypoint: with 3 waypoints, index 2 becomes (2+1)%3 = 0. The flip
            // on every arrival fits a path that turns back at each waypoint.
            _targetIndex = (_targetIndex + 1) % _waypoints.Length;
            _target = _waypoints[_targetIndex];
            _spriteRenderer.flipX = !_spriteRenderer.flipX;
        }
    }

    //--------------------------
    private void FollowPlayer()
    {
        Vector3 dir = _player.transform.position - transform.position;
        dir.y = 0;
        transform.Translate(dir.normalized * _moveSpeed * Time.deltaTime);

        // If the player is no more than 0.2 to the right, or anywhere to the left, the sprite
        // faces left.
        if(dir.x > 0.2f)
        {
            _spriteRenderer.flipX = false;
        }
        else
        {
            _spriteRenderer.flipX = true;
        }
    }
}
