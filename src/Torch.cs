/*
 * A placed item that burns enemies touching its trigger. Start reads the upgrade level from
 * "<item>.level", falling back to 0 when the value is out of range, and deactivates the object
 * when no levels are set. OnTriggerStay2D handles each collider once: it finds an Enemy up to
 * three parents up, damages the enemy once if its name is listed in vulnerableEnemies, and sends
 * OnIgnite to its children. Each hit costs the torch hpDamage. CheckHP, run every Update, then
 * consumes one stored item and deactivates the torch once hp reaches 0.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class TorchLevel : Level
{
    /// <summary>
    /// Damage dealt per hit at this upgrade level.
    /// </summary>
    public float damage;
}

public class Torch : MonoBehaviour
{
    public Transform        itemReference;
    public AudioClip        hitSound;
    public AudioClip        endSound;
    public Transform[]      vulnerableEnemies;
    public TorchLevel[]     levels;

    public float            hp;
    public float            hpDamage;

    private List<Collider2D>    savedColliders;
    private List<Enemy>         savedEnemies;
    private int                 currentLevel = 0;

    private void Start()
    {
        this.savedColliders = new List<Collider2D>();
        this.savedEnemies = new List<Enemy>();

        // Without a saved level, currentLevel stays at 0.
        if(this.levels != null && this.levels.Length > 0)
        {
            if(PlayerPrefs.HasKey(this.itemReference.name + ".level"))
            {
                var lvl = PlayerPrefs.GetInt(this.itemReference.name + ".level");

                if(lvl >= 0 && lvl < this.levels.Length)
                {
                    this.currentLevel = PlayerPrefs.GetInt(this.itemReference.name + ".level");
                }
                else
                {
                    this.currentLevel = 0;
                }
            }
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        this.CheckHP();
    }

    private void OnTriggerStay2D(Collider2D collider)
    {
        // Colliders with no parent or no Enemy are recorded too, so they are skipped on later
        // frames.
        if(!this.savedColliders.Contains(collider))
        {
            if(collider.transform.parent)
            {
                var enemy = collider.transform.parent.GetComponent<Enemy>();

                // The search goes parent, then grandparent, then great-grandparent; the first
                // Enemy found wins.
                if(!enemy && collider.transform.parent.parent)
                {
                    enemy = collider.transform.parent.parent.GetComponent<Enemy>();

                    if(!enemy && collider.transform.parent.parent.parent)
                    {
                        enemy = collider.transform.parent.parent.parent.GetComponent<Enemy>();
                    }
                }

                if(enemy && enemy.hp > 0)
                {
                    var isVulnerable = false;
                    foreach(var vulnerableEnemy in vulnerableEnemies)
                    {
                        // Matching is by name, not by reference, so listed prefabs match scene
                        // enemies with the same name.
                        if(vulnerableEnemy.name == enemy.transform.name)
                        {
                            isVulnerable = true;
                            break;
                        }
                    }
                    
                    // Only vulnerable enemies are added here. A non-vulnerable enemy is ignited
                    // again whenever one of its colliders is seen for the first time.
                    if(!this.savedEnemies.Contains(enemy))
                    {
                        if(isVulnerable)
                        {
                            this.savedEnemies.Add(enemy);
                            this.DealDamage(enemy);
                        }

                        this.SendIgnite(enemy);
                    }
                }
            }

            this.savedColliders.Add(collider);
        }
    }

    private void DealDamage(Enemy enemy)
    {
        enemy.ReceiveDamage(this.levels[this.currentLevel].damage);

        // Example: hp 10 and hpDamage 4 drop to -2 on the third hit, and the next Update
        // deactivates the torch.
        this.hp -= this.hpDamage;

        if(this.hitSound != null)
            GameSound.Instance.Play(this.hitSound);
    }

    private void CheckHP()
    {
        if(this.hp <= 0)
        {
            var count = PlayerPrefs.GetInt(this.itemReference.name + ".count");
            // The pre-decrement makes a stored count of 1 become 0, which triggers the unequip.
            PlayerPrefs.SetInt(this.itemReference.name + ".count", --count);
            if(count == 0)
            {
                EquipItem.Unequip(this.itemReference);
            }

            // Deactivating stops Update, so the count is decremented only once.
            this.gameObject.SetActive(false);

            if(this.endSound != null)
                GameSound.Instance.Play(this.endSound);
        }
    }

    private void SendIgnite(Enemy enemy)
    {
        foreach(Transform part in enemy.transform)
        {
            // Parts without an OnIgnite handler are skipped without error.
            part.SendMessage("OnIgnite", SendMessageOptions.DontRequireReceiver);
        }
    }
}
