/*
 * Runs a boss fight as a timed loop of attack phases. Each phase number sets how many fireballs
 * are thrown and how many enemies are spawned per cycle, alternating every _speedOfPhase seconds.
 * A hit that leaves health above zero plays a punch and an animator trigger, recolours the sprite,
 * raises _phase and restarts the loop with one more of each. Spawned enemies and shooters sit
 * under _parentOfEnemies, so StopPhase can clear them all while resetting phase and health. At
 * zero health the boss flags itself and its BossManager as dead, shrinks over two seconds, swaps
 * to particles and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossScript : MonoBehaviour
{
    public int _intialHealth = 3;
    public int _health; //publique pour voir s'il est d'accord avec l'initialHealth
    public Animator _animator;
    public SpriteRenderer _spriteRenderer;
    public BossManager _bossManager;

    //attack
    public int _phase = 1;
    public bool _stopPhase = false;
    /// <summary>
    /// Handle to the running Phase loop, kept so LaunchNewPhase can stop it before starting the
    /// next one.
    /// </summary>
    private Coroutine _phaseCoroutine;
    
    //fireball projectiles
    public GameObject _fireball;
    public GameObject _enemy;

    //shooter
    public GameObject _shooter;
    /// <summary>
    /// Shooters still alive. While a slot's shooter exists, that slot spawns a plain enemy instead.
    /// Unity treats destroyed objects as false in the checks below, so a killed or cleared shooter
    /// is spawned again on the next cycle.
    /// </summary>
    private GameObject _shooter1;
    private GameObject _shooter2;

    //spwan points
    public GameObject _spwanPoint;
    public GameObject _shooterSpwanPoint1;
    public GameObject _shooterSpwanPoint2;
    public GameObject _parentOfEnemies;

    //particles
    public GameObject _particles;

    public float _speedOfPhase = 5f;

    public bool _bossIsDead = false;

    public Color[] _colorPhase;

    //-------------------
    void Start()
    {
        _health = _intialHealth;
    }
    
    //-------------------
    public void LaunchNewPhase(int phase)
    {
        // Cleared first because StopPhase leaves it true, which would end the new loop at its
        // first check.
        _stopPhase = false;
        // After a hit, BossTakeDamage raises _phase and then passes the new value here, so the old
        // loop is stopped before it reaches its pending enemy spawn.
        if(phase == _phase && _phaseCoroutine != null) { //the loop still running stops first: one phase at a time
            StopCoroutine(_phaseCoroutine);
        }
        _phaseCoroutine = StartCoroutine(Phase(phase));
    }

    //--------------
    private IEnumerator Phase(int phase)
    {
        // One cycle lasts twice _speedOfPhase, which is 10 seconds with the default 5. The
        // conditions are only checked between cycles, so a changed phase, a stop request or a
        // death takes effect at the next check.
        while(phase == _phase && !_stopPhase && !_bossIsDead){
            ThrowProjectiles(phase);
            yield return new WaitForSeconds(_speedOfPhase);
            SpwanEnemies(phase);
            yield return new WaitForSeconds(_speedOfPhase);
        }
        
        // A loop that ends because _phase changed or the boss died leaves its enemies in place;
        // only a stop request runs the reset here.
        if(_stopPhase) {
            StopPhase();
        }
    }

    //--------------
    private void ThrowProjectiles(int nbrOfProjectiles)
    {
        // Offsets by index: i = 0 is at the boss, 1 is below-right and 2 is above-right. Phase 3
        // throws at (x, y), (x+1, y-1) and (x+1, y+1); indices from 3 upward fall back to the boss
        // position.
        for(int i = 0; i < nbrOfProjectiles ; i++){
            Vector3 spwanPoint = transform.position;
            spwanPoint.z = 0f;
            switch(i){
                case 1 :
                    spwanPoint.x += 1;
                    spwanPoint.y -= 1;
                break;
                case 2 :
                    spwanPoint.x += 1;
                    spwanPoint.y += 1;
                break;
            }
            Instantiate(_fireball, spwanPoint, Quaternion.identity);
        }
    }

    //--------------
    private void SpwanEnemies(int nbrOfEnemies)
    {
        GameObject spwanedEnemy = null;
        for(int i = 0; i < nbrOfEnemies; i++){
            Vector3 spwanPoint; //on la met en relative pour plus de facilité pour setup le spwan au bon endroit
            // Slot 0 is always a plain enemy at _spwanPoint. Slots 1 and 2 each spawn a half-scale
            // shooter at their own point unless that slot's shooter is still alive.
            if(i == 0) {
                spwanPoint = _spwanPoint.transform.position;
                spwanedEnemy = Instantiate(_enemy, spwanPoint, Quaternion.identity);
            }
            else if(i == 1) {
                if (_shooter1)
                {
                    spwanPoint = _spwanPoint.transform.position;
                    spwanedEnemy = Instantiate(_enemy, spwanPoint, Quaternion.identity);
                }
                else
                {
                    spwanPoint = _shooterSpwanPoint1.transform.position;
                    spwanedEnemy = Instantiate(_shooter, spwanPoint, Quaternion.identity);
                    _shooter1 = spwanedEnemy;
                    _shooter1.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                }           
            }
            else if(i == 2) {
                if (_shooter2)
                {
                    spwanPoint = _spwanPoint.transform.position;
                    spwanedEnemy = Instantiate(_enemy, spwanPoint, Quaternion.identity);
                }
                else
                {
                    spwanPoint = _shooterSpwanPoint2.transform.position;
                    spwanedEnemy = Instantiate(_shooter, spwanPoint, Quaternion.identity);
                    _shooter2 = spwanedEnemy;
                    _shooter2.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                }
            }
            
            // Parenting is what lets StopPhase and BossDeath find and clear every spawn.
            spwanedEnemy.transform.parent = _parentOfEnemies.transform;
        }
    }

    //--------------
    public void TakeDamage(int damage)
    {
        _health -= damage;
        // With _intialHealth 3 and damage 1, the first two hits move the boss to phases 2 and 3,
        // and the third hit kills it.
        if(_health <= 0)
        {
            BossDeath();
        }
        else{
            StartCoroutine(BossTakeDamage());
        }
    }

    //--------------
    private IEnumerator BossTakeDamage()
    {
        iTween.PunchScale(gameObject, iTween.Hash("amount", new Vector3(0.5f, 0.5f, 0.5f), "time", 0.5f));
        yield return new WaitForSeconds(0.5f);
        _animator.SetTrigger("TakeDamage");
        yield return new WaitForSeconds(0.5f);
        // The colour index is the phase being left, read before the increment: leaving phase 1
        // uses _colorPhase[1], so the array needs an entry for every phase that can be left.
        _spriteRenderer.color = _colorPhase[_phase];
        // Raising _phase also breaks the running loop's condition. The new loop starts about two
        // seconds after the hit.
        _phase++;
        yield return new WaitForSeconds(1f);
        LaunchNewPhase(_phase);
        yield return new WaitForSeconds(0.1f);
    }

    //--------------
    public void StopPhase(){
        // Any running loop sees the stop flag at its next check and exits. Phase and health return
        // to their starting values.
        _phase = 1;
        _stopPhase = true;
        _health = _intialHealth;
        foreach (Transform enemy in _parentOfEnemies.transform)
        {
            Destroy(enemy.gameObject);
        }
    }

    //--------------
    private void BossDeath()
    {
        _bossIsDead = true;
        _bossManager._bossIsDead = true;
        // Deactivating the parent hides every spawned enemy at once, before StopPhase destroys
        // them.
        _parentOfEnemies.SetActive(false);
        StopPhase();
        StartCoroutine(ReduceSize());
        iTween.ShakeScale(gameObject, iTween.Hash("amount", new Vector3(1,1,1), "time", 2));
    }
    private IEnumerator ReduceSize(){
        float time = 0;
        float duration = 2f;
        Vector3 initialScale = transform.localScale;
        Vector3 finalScale = new Vector3(0.1f, 0.1f, 0.1f);
        // The lerp fraction on the last frame is just under 1, so the scale ends near 0.1, not
        // exactly on it, before the sprite is made fully transparent.
        while(time < duration){
            transform.localScale = Vector3.Lerp(initialScale, finalScale, time / duration);
            time += Time.deltaTime;
            yield return null;
        }
        GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
        StopPhase();
        // The particles stay for 2.5 seconds and are then removed together with the boss.
        GameObject go = Instantiate(_particles, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(2.5f);
        Destroy(go);
        StopPhase();
        Destroy(gameObject); 
    }
}
