/*
 * An Enemy that runs toward a list of stop cells, holds each one for a set time while repeating a
 * boss attack, then runs on. Mode 0 watches the screen distance to the next stop and switches to
 * mode 1 once that distance stops shrinking. Mode 1 counts down the stop time and starts
 * BossAttack whenever its cooldown runs out. BossAttack triggers the animation and schedules
 * DealBossDamage 3.6 s later. A critical hit can cancel that damage, and the inherited Stoped flag
 * holds it back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class StopPositions
{
    /// <summary>
    /// cell counts cellSize steps in from the right screen edge; time is the seconds spent there.
    /// </summary>
    public float cell;
    public float time;
}

public class BarbarianBoss : Enemy
{
    public List<StopPositions> attackPositions;

    public float bossAttackCooldown;
    public float bossAttackDamage;

    private float _bossAttackCooldown;
    int mode = 0; // 0 - sprinting; 1 - safe mode (on position)

    float attackPhaseTime;

    bool attackCanceled;

    bool died;

    // post freeze turns the boss attack into a slightly more complex one
    bool isPostFreeze;

    /// <summary>
    /// Last frame's screen distance to the stop; reset to MaxValue per stop so the first frame
    /// always counts as approaching.
    /// </summary>
    float oldDistance = float.MaxValue;

    public override void Start()
    {
        base.Start();
        animator = GetComponentInChildren<Animator>();
        lifeTime = 99999;
    }

    protected override void Update()
    {

        base.Update();

        switch (mode)
        {
                #region SPRINTING
            case 0:
                if (!IsDead)
                {
                    if (attackPositions.Count > 0)
                    {
                        // With a 1920 px screen, cellSize 100 and cell 3, the stop is at x = 1620
                        // px; the boss halts on the first frame it gets no closer, that is, on
                        // reaching or passing that point.
                        float x = UnityEngine.Screen.width - cellSize * attackPositions[0].cell;
                        float screenX = Camera.main.WorldToScreenPoint(transform.position).x;
                        float dist = Mathf.Abs(x - screenX);
                        if (dist >= oldDistance)
                        {
                            mode = 1;
                            attackPhaseTime = attackPositions[0].time;
                            // The reached stop is dropped; with the list empty the boss stays in
                            // mode 0 and keeps running.
                            attackPositions.RemoveAt(0);
                            animator.SetTrigger("Stop");
                            oldDistance = float.MaxValue;
                        }
                        else
                        {
                            oldDistance = dist;
                        }
                    }
                }
                else if (!died)
                {
                    if (!animator.enabled) animator.enabled = true;
                    animator.SetTrigger("Death1");
                    died = true;
                }
                break;
                #endregion

                #region ON POSITION
            case 1:
                if (!IsDead)
                {
                    attackPhaseTime -= Time.deltaTime;
                    if (attackPhaseTime <= 0)
                    {
                        // It leaves only once no attack animation is playing, so a swing is never
                        // cut off by the timer.
                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("BossAttack"))
                        {
                            mode = 0;
                            animator.SetTrigger("Move");
                        }
                    }
                    else
                    {
                        _bossAttackCooldown -= Time.deltaTime;

                        // The cooldown starts at 0, so the boss attacks on its first frame at the
                        // first stop.
                        if (_bossAttackCooldown <= 0)
                        {
                            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("BossAttack"))
                            {
                                BossAttack();
                                _bossAttackCooldown = bossAttackCooldown;
                            }
                        }
                    }
                }
                else if (!died)
                {
                    if (!animator.enabled) animator.enabled = true;
                    animator.SetTrigger("Death2");
                    died = true;
                }
                break;
                #endregion
        }
    }

    public override void Move()
    {
        // The boss does not move while holding a stop.
        if (mode == 1) return;
        base.Move();
    }

    void BossAttack()
    {
        attackCanceled = false;
        animator.SetTrigger("BossAttack");
        // Scheduled by name; the damage lands when the swing connects, 3.6 s after the trigger.
        Invoke("DealBossDamage", 3.6f);
    }

    void DealBossDamage()
    {
        if (attackCanceled)
        {
            isPostFreeze = false;
            return;
        }
        // While Stoped, the attack is polled every 0.1 s as long as the animation is still in
        // BossAttack; if it has left, the damage is dropped.
        if (Stoped)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("BossAttack"))
            {
                isPostFreeze = true;
                Invoke("DealBossDamage", 0.1f);
            }
            return;
        }
        if (isPostFreeze)
        {
            isPostFreeze = false;
            // Resumes the rest of the 3.6 s from the animation's progress: at normalizedTime 0.75
            // the damage comes 0.9 s later.
            Invoke("DealBossDamage", 3.6f * (1 - animator.GetCurrentAnimatorStateInfo(0).normalizedTime));
            return;
        }
        Hero hero = GameObject.Find("Hero").GetComponent<Hero>();
        hero.ReceiveDamage(bossAttackDamage, false);
    }

    public override void ReceiveDamage(float damage, bool isCritical)
    {
        base.ReceiveDamage(damage, isCritical);

        if (isCritical && mode == 1)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("BossAttack"))
            {
                // cancel the attack only by switching the animation
                if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.3f)
                {
                    animator.Play("AttackCanceled", 0, animator.GetCurrentAnimatorStateInfo(0).normalizedTime);
                    attackCanceled = true;
                    _bossAttackCooldown = bossAttackCooldown;
                }
            }
        }
    }
}
