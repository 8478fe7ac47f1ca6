/*
 * Makes the shield absorb enemy attacks. Enemies whose colliders stay in its trigger are
 * collected, and each frame those not reloading attack it: after a delay, the attacker takes the
 * level's damage and the shield loses one hit. The level and the remaining hit fraction are read
 * from PlayerPrefs keys built from the object name, and the fraction is saved once when the game
 * ends. CheckState changes the sprite as hits fall. At zero hits the shield frees its enemies,
 * decrements a stored count and deactivates. OnPause and OnResume stop and restart all of this
 * per-frame work.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Per-level settings: the damage returned to an attacker on each hit, and how many hits the shield
/// takes before breaking.
/// </summary>
[System.Serializable]
public class ShieldLevel : Level
{
    public float damage;
    public int hits;
}

public class Shield : MonoBehaviour
{
    public GameObject shopObj;
    public ShieldLevel[] levels;
    public ObjectStates[] states;
    public AudioClip hitSound;
    public AudioClip endSound;

    /// <summary>
    /// Enemies in contact, each stored with every collider of it seen touching the shield, so an
    /// enemy with several colliders is tracked only once.
    /// </summary>
    private List<EnemyCollider> savedEnemies;
    private int currentLevel;
    private int maxHits;
    private int hits;
    private bool paused;
    private Global global;
    private bool savedState;

    /// <summary>
    /// Hit fraction before the latest hit. It starts at 1 so that a state loaded on start is
    /// compared against full.
    /// </summary>
    private float prevHPpercent = 1;

    /// <summary>
    /// Remaining hits as a fraction of the level's maximum; for example, 3 of 4 hits gives 0.75.
    /// </summary>
    public float GetState()
    {
        return (float)hits / maxHits;
    }

    void Start()
    {
        savedEnemies = new List<EnemyCollider>();
        currentLevel = GetCurrentLevel();
        maxHits = levels[currentLevel].hits;
        if (PlayerPrefs.HasKey(transform.name + ".state"))
        {
            // The saved fraction times the max, rounded to the nearest integer with ties to even.
            // For example, 0.5 of 5 hits is 2.5, which becomes 2. CheckState then shows the
            // matching sprite.
            hits = System.Convert.ToInt32(PlayerPrefs.GetFloat(transform.name + ".state") * (float)maxHits);
            CheckState();
        }
        else
        {
            hits = maxHits;
        }

        // Requires a scene object named "global" that has a Global component.
        global = GameObject.Find("global").GetComponent<Global>();
    }

    void Update()
    {
        if (paused)
        {
            return;
        }

        // Saves once when the game ends; savedState blocks repeat saves, and no damage is
        // processed in that frame.
        if (global.state == GameState.Ended && !savedState)
        {
            SaveState();
            return;
        }

        if (global.state == GameState.GameOver)
        {
            return;
        }

        // Order matters here: the break check runs first, so a shield at zero hits deactivates
        // before contacts are pruned or new attacks are started.
        CheckHP();
        CheckEnemies();
        ProcessDamage();
    }

    /// <summary>
    /// With no saved key, or a saved level outside 0 to levels.Length - 1, the level is 0.
    /// </summary>
    private int GetCurrentLevel()
    {
        int level = 0;
        if (PlayerPrefs.HasKey(transform.name + ".level"))
        {
            int index = PlayerPrefs.GetInt(transform.name + ".level");
            if (index >= 0 && index < levels.Length)
            {
                level = PlayerPrefs.GetInt(transform.name + ".level");
            }
            else
            {
                level = 0;
            }
        }

        return level;
    }

    private void OnPause()
    {
        paused = true;
    }

    private void OnResume()
    {
        paused = false;
    }

    /// <summary>
    /// Runs for each collider inside the trigger on every physics step. Colliders already recorded
    /// return at once.
    /// </summary>
    void OnTriggerStay2D(Collider2D collider)
    {
        foreach (var savedEnemy in savedEnemies)
        {
            if (savedEnemy.colliders.Contains(collider))
            {
                return;
            }
        }

        // Looks for an Enemy component up to three levels above the touching collider, so
        // colliders on nested children count for their enemy.
        if (collider.transform.parent)
        {
            Enemy enemy = collider.transform.parent.GetComponent<Enemy>();
            if (!enemy && collider.transform.parent.parent)
            {
                enemy = collider.transform.parent.parent.GetComponent<Enemy>();

                if (!enemy && collider.transform.parent.parent.parent)
                {
                    enemy = collider.transform.parent.parent.parent.GetComponent<Enemy>();
                }
            }
            
            // Only enemies with hp above zero are recorded. Another collider of a known enemy
            // joins that enemy's entry instead of creating a new one.
            if (enemy && enemy.hp > 0)
            {
                bool newEnemy = true;
                foreach (var savedEnemy in savedEnemies)
                {
                    if (savedEnemy.enemy == enemy)
                    {
                        if (!savedEnemy.colliders.Contains(collider))
                        {
                            savedEnemy.colliders.Add(collider);
                        }
                        
                        newEnemy = false;
                        break;
                    }
                }
                
                if (newEnemy)
                {
                    savedEnemies.Add(new EnemyCollider(enemy, collider));
                }
            }
        }
    }

    /// <summary>
    /// Drops entries whose enemy is dead, destroyed or at zero hp, so they make no further attacks.
    /// </summary>
    void CheckEnemies()
    {
        for (int i = 0; i < savedEnemies.Count; i++)
        {
            if (savedEnemies[i].enemy.IsDead || !savedEnemies[i].enemy || savedEnemies[i].enemy.hp <= 0)
            {
                savedEnemies.Remove(savedEnemies[i]);
            }
        }

    }

    /// <summary>
    /// Lets every recorded enemy that is not reloading attack, stopping early once hits are already
    /// at zero.
    /// </summary>
    private void ProcessDamage()
    {
        for (int i = 0; i < savedEnemies.Count; i++)
        {
            if (!savedEnemies[i].enemy.IsReloading)
            {
                EnemyAttack(savedEnemies[i].enemy);
            }

            if (hits <= 0)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Enemies with zero damage never attack. Both attack types play "MeleeAttack", schedule the
    /// hit after attackAnimationDelay and set the enemy's speed to 0. They then call Reload, so
    /// ProcessDamage skips the enemy while IsReloading is true.
    /// </summary>
    private void EnemyAttack(Enemy enemy)
    {
        if (enemy.damage > 0)
        {
            switch (enemy.attackType)
            {
                case AttackType.Melee:
                    {
                        enemy.GetAnimator().SetTrigger("MeleeAttack");
                        StartCoroutine(ReceiveDamage(enemy.attackAnimationDelay, enemy));
                        enemy.SetSpeed(0);
                        break;
                    }
                case AttackType.Platform:
                    {
                        enemy.GetAnimator().SetTrigger("MeleeAttack");
                        StartCoroutine(ReceiveDamage(enemy.attackAnimationDelay, enemy));
                        if (enemy.speed != 0)
                        {
                            enemy.SetSpeed(0);
                        }
                        break;
                    }
            }

            enemy.Reload();
        }
    }

    /// <summary>
    /// Stored as a fraction, which Start scales by the current level's max hits on load; for
    /// example, 3 of 4 saves 0.75.
    /// </summary>
    private void SaveState()
    {
        float precent = (float)hits / maxHits;
        PlayerPrefs.SetFloat(transform.name + ".state", precent);
        savedState = true;
    }

    /// <summary>
    /// The hit lands after the animation delay: the attacker takes the current level's damage and
    /// the shield loses one hit. This happens even if the enemy has left contact in the meantime.
    /// </summary>
    private IEnumerator ReceiveDamage(float delay, Enemy attacker)
    {
        yield return new WaitForSeconds(delay);
        attacker.ReceiveDamage(levels[currentLevel].damage);
        ReduceHits();
    }

    private void CheckHP()
    {
        if (hits <= 0)
        {
            DestroySelf();
        }
    }

    private void ReduceHits()
    {
        // Records the fraction before the hit so CheckState can tell whether the state changed;
        // for example, 4 then 3 of 4 compares 1.0 with 0.75.
        prevHPpercent = (float)hits / maxHits;
        hits--;
        if (hitSound != null)
        {
            GameSound.Instance.Play(hitSound);
        }
        CheckState();
    }

    /// <summary>
    /// Picks the state with the lowest hpLimit at or above the current fraction, and swaps the
    /// sprite only when that differs from the state before the hit. On load prevHPpercent is 1, as
    /// when full, so a saved state below full is shown.
    /// </summary>
    private void CheckState()
    {
        if (states.Length > 0)
        {
            float HPpercent = (float)hits / maxHits;
            int prevState = -1;

            int currState = -1;
            float currStatePercent = 1f;

            float prevStatePercent = 1f;

            for (int i = 0; i < states.Length; i++)
            {
                // Order of states does not matter. With limits 0.75, 0.5 and 0.25 and a fraction
                // of 0.4, both 0.75 and 0.5 qualify and 0.5 wins. A limit of 1 or more never
                // qualifies, because the starting value of 1 must be strictly greater.
                if (HPpercent <= states[i].hpLimit && currStatePercent > states[i].hpLimit)
                {
                    currState = i;
                    currStatePercent = states[i].hpLimit;
                }

                if (prevHPpercent <= states[i].hpLimit && prevStatePercent > states[i].hpLimit)
                {
                    prevState = i;
                    prevStatePercent = states[i].hpLimit;
                }
            }
            
            // A currState of -1, meaning the fraction is above every limit, leaves the sprite
            // unchanged.
            if (prevState != currState && currState >= 0 && currState < states.Length)
            {
                GetComponent<SpriteRenderer>().sprite = states[currState].image;
            }
        }
    }

    private void DestroySelf()
    {
        if (endSound != null)
        {
            GameSound.Instance.Play(endSound);
        }
        // A missing count counts as 1, so a lone shield unequips its shop item when it breaks. A
        // stored 3 becomes 2, and the item stays equipped.
        int count = 1;
        if (PlayerPrefs.HasKey(transform.name + ".count"))
        {
            count = PlayerPrefs.GetInt(transform.name + ".count");
        }
        count--;
        PlayerPrefs.SetInt(transform.name + ".count", count);
        // Clears the saved fraction, so the next shield loaded under this name starts at full
        // hits.
        PlayerPrefs.DeleteKey(transform.name + ".state");

        foreach (var savedEnemy in savedEnemies)
        {
            // Enemies halted against the shield are set moving again at speed 2.
            savedEnemy.enemy.SetSpeed(2);
        }

        if (count == 0)
        {
            EquipItem.Unequip(shopObj.transform);
        }
        
        gameObject.SetActive(false);
    }
}
