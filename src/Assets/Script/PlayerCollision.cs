/*
 * Handles the player's contacts with the world. Entering or leaving a BossZone trigger sets that
 * BossManager's _isInside flag. Touching an Enemy or Arrow while health is above zero costs one
 * health point, starts a red blinking invincible period and knocks the player one unit away while
 * PlayerController movement is locked. The knockback tween restores movement through
 * EnableMovement, and the blink coroutine clears _isInvincible when it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerCollision : MonoBehaviour
{
    // Do a little animation like invincible 
    public PlayerHealth _playerHealth;
    public PlayerController _playerController;
    public SpriteRenderer _spriteRenderer;

    /// <summary>
    /// While true, TouchByEnemy ignores hits. WeakSpot also sets and clears this flag from outside.
    /// </summary>
    public bool _isInvincible;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("BossZone"))
        {
            other.GetComponent<BossManager>()._isInside = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("BossZone"))
        {
            other.GetComponent<BossManager>()._isInside = false;
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Enemy") || other.gameObject.CompareTag("Arrow"))
        {
            if (_playerHealth._actualHealth > 0)
            {
                if (other.gameObject.CompareTag("Arrow"))
                    Destroy(other.gameObject);

                TouchByEnemy(other.gameObject.transform);
            }
        }
    }

    private void TouchByEnemy(Transform enemyPosition)
    {
        if (!_isInvincible)
        {
            _playerHealth.TakeDamage(1);
            StartCoroutine(InvincibleAndBlink());
            _isInvincible = true;

            _playerController._canMove = false;

            // Pushing the player behind 
            Vector3 targetPosition;
            // The push goes away from the enemy along the player's right axis. With the enemy at x
            // 2 and the player at x 3, the target is one unit further right.
            if (transform.position.x > enemyPosition.position.x)
            {
                targetPosition = transform.position + transform.right;
            }
            else
            {
                targetPosition = transform.position - transform.right;
            }

            iTween.MoveTo(gameObject, iTween.Hash("position", targetPosition, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "EnableMovement"));
        }
    }

    private IEnumerator InvincibleAndBlink()
    {
        _spriteRenderer.color = Color.red;

        // Ten toggles at 0.2 s each take two seconds. Because the count is even, the renderer ends
        // enabled, as it started.
        for (int i = 0; i < 10; i++)
        {
            _spriteRenderer.enabled = !_spriteRenderer.enabled;

            yield return new WaitForSeconds(0.2f);
        }

        _spriteRenderer.color = Color.white;

        _isInvincible = false;
    }

    /// <summary>
    /// iTween's oncomplete calls this by name, so renaming it stops movement from coming back after
    /// knockback.
    /// </summary>
    private void EnableMovement()
    {
        _playerController._canMove = true;
    }
}
