/*
 * Collects enemies whose colliders reach this trigger and keeps them attacking. OnTriggerStay2D
 * handles each collider once and finds its Enemy on the parent, grandparent or great-grandparent.
 * It then either stores and stops the enemy when heroHpEventStop is set, or has a melee enemy
 * attack once. Update, unless paused, makes every stored living enemy attack and, with isMaterial,
 * sets its speed to 0. DestroyEnemies kills the stored enemies that lack hpPotionProtection.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReduceHeroHp : MonoBehaviour
{
    Hero hero;
    public bool isMaterial;

    List<Enemy> savedEnemies;
    List<Collider2D> savedColliders;

	private bool paused;

	Global global;

    public void Start ()
    {		
        savedEnemies = new List<Enemy>();
        savedColliders = new List<Collider2D>();

        hero = GameObject.Find("Hero").GetComponent<Hero>();
        // Turns off collisions between layers 0 and 11 for the whole 2D physics scene, not only
        // for this object.
        Physics2D.IgnoreLayerCollision(0, 11);
		
		if (GameObject.Find("global"))
		{
			global = GameObject.Find("global").GetComponent<Global>();
		}
	}

    void Update()
    {
	    if (paused)
	        return;

        for (int i = 0; i < savedEnemies.Count; i++)
        {
            if (savedEnemies[i] && savedEnemies[i].hp > 0)
            {
                EnemyAttack(savedEnemies[i]);
            }
            else {
                savedEnemies.Remove(savedEnemies[i]);
            }
        }
    }

    void OnTriggerStay2D(Collider2D collider)
    {
        // A collider is recorded even when no enemy is found and is never removed, so it is
        // processed once for the lifetime of this component.
        if (!savedColliders.Contains(collider))
        {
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

                if (enemy && enemy.hp > 0)
                {
                    if (enemy.heroHpEventStop && !savedEnemies.Contains(enemy))
                    {
                        savedEnemies.Add(enemy);
                        enemy.StopTransport();
                    }
                    else
                    if (enemy.attackType == AttackType.Melee)
                    {
                        enemy.MeleeAttack();
                    }
                }
            }

            savedColliders.Add(collider);
        }
    }

    private void EnemyAttack(Enemy enemy)
    {
        switch (enemy.attackType)
        {
            case AttackType.Melee:
                enemy.MeleeAttack();
                if (isMaterial)
                    enemy.SetSpeed(0);
                break;

            case AttackType.Platform:
                enemy.MeleeAttack();
                // Platform enemies are stopped only while moving, Melee ones get SetSpeed(0) every
                // frame, and other attack types do nothing.
                if (isMaterial && enemy.speed != 0)
                {
                    enemy.SetSpeed(0);
                }
                break;
        }
    }

    public void DestroyEnemies()
    {
        // i advances only when an enemy is kept, because RemoveAt shifts the next enemy into slot
        // i.
        for (int i = 0; i < savedEnemies.Count;)
        {
            if (!savedEnemies[i].hpPotionProtection)
            {
                global.kills++;
                savedEnemies[i].ReceiveDamage(999999);
                savedEnemies.RemoveAt(i);
            }
            else
                i++;
        }
    }

    void OnPause()
    {
        paused = true;
    }

    void OnResume()
    {
        paused = false;
    }
}
