/*
 * Runs a spike trap that damages enemies touching its triggers and wears itself out. EnemyCollider
 * groups all colliders of one enemy so an enemy touching with several parts is tracked and hurt
 * once. A new enemy takes initial damage on first contact, and while any enemy is tracked,
 * Activate hits each one every interval. Every hit lowers the trap's hp, which moves its visual
 * state through ItemStatesController and deactivates the trap at zero. The damage and hp
 * properties must be set before Start, which copies startHP.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyCollider
{
    public Enemy enemy;
    public List<Collider2D> colliders;
    
    public EnemyCollider(Enemy enemy, Collider2D collider)
    {
        this.enemy = enemy;
        colliders = new List<Collider2D>();
        colliders.Add(collider);
    }

    public EnemyCollider(Enemy enemy, Collider2D[] colliders)
    {
        this.enemy = enemy;
        this.colliders = new List<Collider2D>();
        this.colliders.AddRange(colliders);
    }
}

public class Spikes : MonoBehaviour
{
    public AudioClip hitSound;
    public AudioClip endSound;

    public float interval;
    public float hpToDamage = 1;

    /// <summary>
    /// One entry per enemy currently touching the trap.
    /// </summary>
    private List<EnemyCollider> savedEnemies;
    private SpriteRenderer spriteRenderer;
    private SpecialDamageMultiplier specDamageMult;

    public float initialDamageMin { get; set; }
    public float initialDamageMax { get; set; }

    public float periodicDamageMin { get; set; }
    public float periodicDamageMax { get; set; }
    public float hp { get; set; }
    public float startHP { get; set; }

    private float _interval;
    private float _startHP;

    public GameObject stateObjPrototype;
    private GameObject stateObjInstance;
    private ItemStatesController statesController;

	void Start ()
    {
        savedEnemies = new List<EnemyCollider>();

        stateObjInstance = (GameObject)Instantiate(stateObjPrototype, Vector3.zero, Quaternion.identity);
        stateObjInstance.transform.parent = transform;
        stateObjInstance.transform.localPosition = Vector3.zero;

        specDamageMult = GetComponent<SpecialDamageMultiplier>();

        statesController = stateObjInstance.GetComponent<ItemStatesController>();

        // _interval is the countdown copy of interval, and _startHP is the base for the hp ratio
        // in UpdateState.
        _interval = interval;
        _startHP = startHP;
	}

    void Update()
    {
        CheckEnemies();
        UpdateState();

        // The periodic timer runs only while some enemy is touching.
        if (savedEnemies.Count > 0)
        {
            _interval -= Time.deltaTime;
            if (_interval <= 0)
            {
                Activate();
                _interval = interval;
            }
        }
    }

    void OnTriggerStay2D(Collider2D collider)
    {
        // A collider already tracked has been handled, so repeated stay calls cost only this
        // search.
        foreach (EnemyCollider ec in savedEnemies)
        {
            if (ec.colliders.Contains(collider))
            {
                return;
            }
        }
        // The Enemy is looked for on the collider's parent, grandparent and great-grandparent, not
        // on the collider's own object.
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
            // An enemy already tracked only gains this collider and takes no new initial damage.
            if (enemy && enemy.hp > 0)
            { 
                bool flagNew = true;
                foreach (EnemyCollider ec in savedEnemies)
                {
                    if (ec.enemy == enemy)
                    {
                        if (!ec.colliders.Contains(collider))
                        {                       
                            ec.colliders.Add(collider);
                        }
                        flagNew = false;
                        break;
                    }
                }
                if (flagNew)
                {
                    savedEnemies.Add(new EnemyCollider(enemy, collider));
                    float damage = Random.Range(initialDamageMin, initialDamageMax);
                    // The first entry whose key name equals the enemy's name scales the damage;
                    // with a range of 2 to 4 and a factor of 1.5 the hit falls between 3 and 6.
                    if (specDamageMult)
                    {
                        foreach (TransformFloat tf in specDamageMult.specialEnemies)
                        {
                            if (tf.key.name == enemy.transform.name)
                            {
                                damage *= tf.value;
                                break;
                            }
                        }
                    }
                    enemy.ReceiveDamage(damage);
                    ReduceHP();
                    print("initial damage");
                }
            }
        }
    }

    void Activate()
    {
        foreach (EnemyCollider ec in savedEnemies)
        {
            float damage = UnityEngine.Random.Range(periodicDamageMin, periodicDamageMax);
            if (specDamageMult)
            {
                foreach (TransformFloat tf in specDamageMult.specialEnemies)
                {
                    if (tf.key.name == ec.enemy.transform.name)
                    {
                        damage *= tf.value;
                        break;
                    }
                }
            }
            ec.enemy.ReceiveDamage(damage);
        }
        // Trap hp falls by hpToDamage per enemy hit; with 3 enemies and hpToDamage 1 it drops by
        // 3, though the hit sound plays once.
        ReduceHP(hpToDamage * savedEnemies.Count);
    }

    void DealDamage(float value, Enemy enemy)
    {
        enemy.ReceiveDamage(value);
        hp -= hpToDamage;
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        // The loop stops right after removing, so the list is not iterated after it changes.
        foreach (EnemyCollider ec in savedEnemies)
        {
            if (ec.colliders.Contains(collider))
            {
                ec.colliders.Remove(collider);
                if (ec.colliders.Count == 0)
                {
                    savedEnemies.Remove(ec);
                }
                break;
            }
        }
        // With nobody left the timer is reset, so the next enemy waits a full interval before
        // periodic damage.
        if (savedEnemies.Count == 0)
        {
            _interval = interval;
        }
    }

    private void CheckEnemies()
    {
        // Iterating backward keeps indices valid while entries are removed.
        for (int i = savedEnemies.Count - 1; i >= 0; i--)
        {
            if (savedEnemies[i].enemy.IsDead || !savedEnemies[i].enemy)
            {
                savedEnemies.Remove(savedEnemies[i]);
            }
        }
    }

    private void ReduceHP()
    {
        ReduceHP(hpToDamage);
    }

    private void ReduceHP(float value)
    {
        hp -= value;
        if (hitSound != null)
        {
            GameSound.Instance.Play(hitSound);
        }

        // Deactivating the object stops its Update and trigger callbacks.
        if (hp <= 0)
        {
            if (endSound != null)
            {
                GameSound.Instance.Play(endSound);
            }
            gameObject.SetActive(false);
        }
    }

    private void UpdateState()
    {
        // Example: _startHP 10 and hp 4 give 0.4; if the current state's value is 0.5, the
        // controller moves to the next state. At most one state change happens per frame.
        float startHPpercent = hp / _startHP;
        float stateValue = (statesController.GetCurrentState() as ItemStateWithValue).value;
        if (startHPpercent < stateValue)
        {
            if (endSound != null)
            {
                GameSound.Instance.Play(endSound);
            }
            statesController.NextState();
        }
    }
}
