/*
 * Fires an arrow prefab from the enemy's position every _timeBetweenShots seconds and mirrors the
 * enemy to face the player.
 */
using UnityEngine;

public class ShootingEnemy : MonoBehaviour
{
    public float _timeBetweenShots = 2f;
    private GameObject _player;
    public GameObject _prefabArrow;
    public float _actualTimeBetweenShots;

    private void Start()
    {
        _player = GameObject.FindWithTag("Player");
    }

    private void Update()
    {
        _actualTimeBetweenShots += Time.deltaTime;
        if (_actualTimeBetweenShots >= _timeBetweenShots)
        {
            Shoot();
            // Resetting to zero, rather than subtracting the interval, drops any time past the
            // interval.
            _actualTimeBetweenShots = 0f;
        }

        if (_player.transform.position.x > transform.position.x)
        {
            // A scale x of -1 mirrors the sprite when the player is to the right.
            transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        else
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    private void Shoot()
    {
        Instantiate(_prefabArrow, transform.position, Quaternion.identity);
    }
}
