/*
 * Reacts when the player enters an enemy's weak-spot trigger. For a Boss-tagged enemy, it deals
 * one damage, makes both boss and player invincible and carries the player along the _respawnPoint
 * path for one second. For Enemy or ShootingEnemy tags, it spawns particles, destroys the enemy
 * and bounces the player with a jump.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeakSpot : MonoBehaviour
{
    public GameObject _particles;
    public GameObject _enemy;
    public Transform[] _respawnPoint;
    public GameObject _bow;
    private bool _bossInvincible;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            if (_enemy.CompareTag("Boss"))
            {
                // _bossInvincible allows one hit per touch until MovePlayer clears it a second
                // later.
                if (!_bossInvincible)
                {
                    _bossInvincible = true;
                    _enemy.GetComponent<BossScript>().TakeDamage(1);
                    other.GetComponent<PlayerCollision>()._isInvincible = true;
                    StartCoroutine(MovePlayer(other));
                }
            }
            else if (_enemy.CompareTag("Enemy") || _enemy.CompareTag("ShootingEnemy"))
            {
                // Particle and enemy death
                LaunchParticles();

                // The bounce is skipped when the player is already jumping, so impulses do not
                // stack.
                if (!other.GetComponent<PlayerController>()._isJumping)
                {
                    other.GetComponent<PlayerController>().Jump();
                }
            }
        }
    }

    private void LaunchParticles()
    {
        Instantiate(_particles, transform.position, Quaternion.identity);
        Destroy(_enemy);
    }

    private IEnumerator MovePlayer(Collider2D other)
    {
        // iTween's oncomplete calls EnableMovement by name on the moved player object, which
        // PlayerCollision provides.
        iTween.MoveTo(other.gameObject, iTween.Hash("path", _respawnPoint, "time", 1f, "easetype", iTween.EaseType.linear, "oncomplete", "EnableMovement"));

        yield return new WaitForSeconds(1f);

        GameObject.FindWithTag("Player").GetComponent<PlayerController>()._canMove = true;
        _bossInvincible = false;
        other.GetComponent<PlayerCollision>()._isInvincible = false;
    }
}
