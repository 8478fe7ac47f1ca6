/*
 * Deals periodic damage of one type to the GameCharacter on its parent until its time runs out or
 * that character is gone or dead. Start runs its setup once: it adds the level's duration, and it
 * sends OnIgnite carrying this object to the grandchildren of the grandparent, so oil on nearby
 * characters can catch fire. OnSetLevel and Oil stack time and damage through TotalTime and
 * Damage.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class IgniteDot : MonoBehaviour {

    public DamageType type;
    public DamageOverTimeLevel[] levels;
    public float period;
    
    private float _totalTime;
    private float _period;

    bool started = false;

    public int currentLevel;

    GameCharacter character;
    
    public float TotalTime
    {
        get { return _totalTime; }
        set { _totalTime = value; }
    }

    float damage = 0.0f;
    public float Damage
    {
        get { return damage; }
        set { damage = value; }
    }

    public void Start()
    {
        if (!started)
        {
            // Adds rather than sets, so time already given through TotalTime before Start is kept.
            _totalTime += levels[currentLevel].totalTime;

            if (transform.parent)
                character = transform.parent.GetComponent<GameCharacter>();

            if (transform.parent && transform.parent.parent)
            {
                foreach (Transform t in transform.parent.parent)
                {
                    foreach (Transform t1 in t)
                    {
                        t1.SendMessage("OnIgnite", gameObject, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }

            if (Achievements.AchievementsController.Instance != null)
            {
                Achievements.AchievementsController.Instance.OnEvent("OnFlamedEnemy", null);
            }

            started = true;
        }
    }

    private void Update()
    {
        _totalTime -= Time.deltaTime;        
        if (_totalTime <= 0 || character == null || character.hp <= 0)
        {
            Destroy(gameObject);
        }

        // Продолжительность цикла нанесения урона
        _period -= Time.deltaTime;
        // _period starts at 0, so the first tick lands on the first Update. For example, Damage 5
        // with a 0.4 resist of this type deals 3 per tick.
        if (_period <= 0)
        {
            _period = period;

            if (character)
            {
                float res = 0;
                List<Resist> resists = new List<Resist>();
                resists.AddRange(character.GetComponentsInChildren<Resist>());
                foreach (Resist r in resists)
                {
                    if (r.type == type)
                    {
                        res += r.value;
                    }
                }
                character.ReceiveDamage(damage - (res*damage));
            }
        }
    }

    void OnSetLevel(object value)
    {
        currentLevel = System.Convert.ToInt32(value);

        if (currentLevel < 0 || currentLevel >= levels.Length)
            currentLevel = 0;

        // Each call stacks the level's time and damagePerTick onto what is already there.
        _totalTime += levels[currentLevel].totalTime;

        damage += levels[currentLevel].damagePerTick;
    }

    void OnRefresh()
    {
        // Resets to the bare level duration and drops any time added through TotalTime.
        _totalTime = levels[currentLevel].totalTime;
    }
}
