/*
 * Sets the player's _isOnLadder flag while the Player-tagged collider is inside this trigger and
 * clears it on exit. The ladder-top platform reads that flag to let the player pass through.
 */
using UnityEngine;

public class LadderScript : MonoBehaviour
{
    public GameObject _player;

    //--------------
    void Start()
    {
        _player = GameObject.FindWithTag("Player");
    }

    //----------
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player"))
        {
            _player.GetComponent<PlayerController>()._isOnLadder = true;
        }
    }
    //-----------
    private void OnTriggerExit2D(Collider2D other)
    {
        if(other.CompareTag("Player"))
        {
            _player.GetComponent<PlayerController>()._isOnLadder = false;
        }
    }
}
