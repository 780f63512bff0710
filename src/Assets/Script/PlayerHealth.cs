/*
 * Tracks the player's hit points and shows them on heart images taken from CanvaManager. It also
 * runs a timed death-and-respawn sequence. TakeDamage and Heal keep health between 0 and
 * _maxHealth and refresh the hearts. Reaching zero starts a coroutine that fades to black, freezes
 * movement and moves the player to the object tagged PlayerSpawn. It then shows one of three
 * message sequences, chosen by the death count. Each message coroutine clears _isDead when it
 * finishes, which lets the fade lift and the hearts refill one per second before movement returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour
{
    public PlayerController _playerController;
    public int _maxHealth = 3;
    public int _actualHealth;
    private GameObject[] _heartsImages;
    private GameObject _allHearts;
    private Animator _fadeSystem;
    private Text _textWhenDie;
    private GameObject _playerSpawn;
    public bool _isDead;
    private int _nbrOfDeath;

    public void Start()
    {
        _heartsImages = new GameObject[_maxHealth];

        _heartsImages[0] = CanvaManager.instance._heart1;
        _heartsImages[1] = CanvaManager.instance._heart2;
        _heartsImages[2] = CanvaManager.instance._heart3;

        _allHearts = CanvaManager.instance._allHearts;

        _actualHealth = _maxHealth;
        // UpdateHealthUI indexes _heartsImages for every slot below _maxHealth, so the array must
        // be filled before this call.
        UpdateHealthUI();

        _fadeSystem = CanvaManager.instance._fadeSystem;
        _textWhenDie = CanvaManager.instance._textWhenDie.GetComponent<Text>();

        // Cached spawn point; the death coroutine searches again if this reference is missing or
        // destroyed by then.
        _playerSpawn = GameObject.FindWithTag("PlayerSpawn");
    }

    public void TakeDamage(int damage)
    {
        _actualHealth -= damage;
        // Example: with 1 health, taking 3 damage gives -2, which is stored as 0 before Die runs.
        if (_actualHealth <= 0)
        {
            _actualHealth = 0;
            Die();
        }

        UpdateHealthUI();
    }

    public void Heal(int heal)
    {
        _actualHealth += heal;
        if (_actualHealth > _maxHealth)
        {
            _actualHealth = _maxHealth;
        }

        UpdateHealthUI();
    }

    private void UpdateHealthUI()
    {
        // Heart i is shown only while i < _actualHealth; with 2 health, hearts 0 and 1 show and
        // heart 2 is hidden.
        for (int i = 0; i < _maxHealth; i++)
        {
            if (i < _actualHealth)
            {
                _heartsImages[i].SetActive(true);
            }
            else
            {
                _heartsImages[i].SetActive(false);
            }
        }
    }

    private void Die()
    {
        _isDead = true;

        // The running count picks the message sequence: 1 gives the first text, 2 the second, and
        // any later death the third.
        _nbrOfDeath++;

        StartCoroutine(FadeSystemAndTextWhenDie());
    }

    private IEnumerator FadeSystemAndTextWhenDie()
    {
        _fadeSystem.SetBool("GoFadeOut", false);
        _fadeSystem.SetBool("StayBlack", true);
        _fadeSystem.SetTrigger("FadeIn");

        _playerController._canMove = false;

        yield return new WaitForSeconds(1.2f);

        _playerController._canMove = false;
        // Zeroing velocity stops leftover momentum from carrying the player away from the spawn
        // point after the teleport.
        _playerController._rigidbody.velocity = Vector2.zero;
        if (!_playerSpawn)
        {
            _playerSpawn = GameObject.FindWithTag("PlayerSpawn");
        }
        transform.position = _playerSpawn.transform.position;
        if (_nbrOfDeath == 1)
        {
            StartCoroutine(PrintFirstDeath());
        }
        else if (_nbrOfDeath == 2)
        {
            StartCoroutine(PrintSecondDeath());
        }
        else
        {
            StartCoroutine(PrintOtherDeath());
        }

        // Waits until the chosen message coroutine sets _isDead to false after its last line, so
        // the screen stays black for the whole message sequence.
        yield return new WaitUntil(() => !_isDead);

        _fadeSystem.SetBool("StayBlack", false);

        yield return new WaitForSeconds(1.5f);

        // Health stays at 0 until this refill starts, 1.5 seconds after StayBlack is cleared.
        StartCoroutine(GiveBackHealth());
    }

    private IEnumerator PrintFirstDeath()
    {
        _textWhenDie.text = "You died !";
        yield return new WaitForSeconds(2f);
        _textWhenDie.text = "I thought it was an easy level !";
        yield return new WaitForSeconds(6f);
        _textWhenDie.text = "I see I was wrong ...";
        yield return new WaitForSeconds(3f);
        _textWhenDie.text = "It's doesn't matter don't worry, you can try again :)";
        yield return new WaitForSeconds(3f);
        _textWhenDie.text = "";
        _isDead = false;
    }

    private IEnumerator PrintSecondDeath()
    {
        _textWhenDie.text = "You died AGAIN !";
        yield return new WaitForSeconds(2f);
        _textWhenDie.text = "Well ...";
        yield return new WaitForSeconds(2f);
        _textWhenDie.text = "It's ok !";
        yield return new WaitForSeconds(3f);
        _textWhenDie.text = "You can try as many times as you want";
        yield return new WaitForSeconds(4f);
        _textWhenDie.text = "";
        _isDead = false;
    }

    private IEnumerator PrintOtherDeath()
    {
        _textWhenDie.text = "...";
        yield return new WaitForSeconds(2f);
        _textWhenDie.text = "Don't worry, you can try again";
        yield return new WaitForSeconds(3f);
        _textWhenDie.text = "It's just that ...";
        yield return new WaitForSeconds(3f);
        _textWhenDie.text = "I wonder about your level in the game !";
        yield return new WaitForSeconds(3f);
        _textWhenDie.text = "";
        _isDead = false;
    }

    private IEnumerator GiveBackHealth()
    {
        float actualScale = 1f;
        // The hearts grow from scale 1 in steps of 0.1 every 0.02 seconds, about 20 steps to reach
        // 3, before any health is restored.
        while (actualScale <= 3f)
        {
            _allHearts.transform.localScale = new Vector3(actualScale, actualScale, actualScale);
            actualScale += 0.1f;
            yield return new WaitForSeconds(.02f);
        }

        for (int i = 0; i < _maxHealth; i++)
        {
            Heal(1);
            yield return new WaitForSeconds(1f);
        }
        // Movement comes back only after every heart has been refilled, about _maxHealth seconds.
        _playerController._canMove = true;

        // Shrinks the hearts by 0.1 per step from the scale where growth stopped, applying each
        // value down to the last one still at least 1.
        while (actualScale >= 1f)
        {
            _allHearts.transform.localScale = new Vector3(actualScale, actualScale, actualScale);
            actualScale -= 0.1f;
            yield return new WaitForSeconds(.02f);
        }
    }
}
