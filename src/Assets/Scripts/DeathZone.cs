/*
 * Sends a player who touches this trigger back to the spawn point after a one-second fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeathZone : MonoBehaviour
{
    private Rigidbody2D _rb;
    private GameObject _playerSpawn;
    private Animator _fadeSystem;

    //---------------------
    void Start()
    {
        _rb = GameObject.FindWithTag("Player").GetComponent<Rigidbody2D>();
        _playerSpawn = GameObject.FindWithTag("PlayerSpawn");
        _fadeSystem = CanvaManager.instance._fadeSystem;
    }

    //------------------
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            StartCoroutine(ReplacePlayer(other));
        }        
    }

    //------------------
    IEnumerator ReplacePlayer(Collider2D other){
        // The coroutine lets the fade cover the screen before the player is moved.
        _fadeSystem.SetBool("GoFadeOut", true);
        _fadeSystem.SetTrigger("FadeIn");
        yield return new WaitForSeconds(1);
        // Velocity is zeroed before the move so the fall speed does not carry over after respawn.
        _rb.velocity = Vector2.zero;
        other.transform.position = _playerSpawn.transform.position;
    }
}
