/*
 * Coats a GameCharacter with oil for the level's duration and turns into a burning IgniteDot when
 * OnIgnite arrives. Start finds the character on the parent or grandparent and marks it unholy
 * when its name matches an entry in unholyEnemies. Unholy targets lose hp every second and get a
 * stronger burn. Igniting clones the given burn under the same parent, adds this level's bonuses
 * to it and then destroys the oil.
 */
using UnityEngine;
using System;

public class Oil : MonoBehaviour
{
    public Transform ignitePrototype;
    public AudioClip unholyAffectSound;

    public OilLevel[] levels;

    public Transform[] unholyEnemies;

    public int currentLevel;
    private float _totalTime;

    GameCharacter character;
    bool isUnholy = false;

    float second = 1.0f;

    void Start()
    {
        _totalTime = levels[currentLevel].totalTime;

        // With no parent at all, character stays null and Update destroys the oil on its first
        // frame.
        if (transform.parent)
        {
            character = transform.parent.GetComponent<GameCharacter>();
            if (!character)
            {
                if (transform.parent.parent)
                {
                    character = transform.parent.parent.GetComponent<GameCharacter>();
                    if (!character)
                    {
                        Destroy(gameObject);
                        return;
                    }
                }
                else
                {
                    Destroy(gameObject);
                    return;
                }
            }
        }

        if (character)
        {
            foreach (Transform e in unholyEnemies)
            {
                if (character.transform.name == e.name)
                {
                    isUnholy = true;
                    if (unholyAffectSound != null)
                        GameSound.Instance.Play(unholyAffectSound);
                    break;
                }
            }
        }

        ParticleSystem oilPS = GetComponent<ParticleSystem>();
        if (oilPS)
        {
            if (isUnholy)
                oilPS.startColor = Color.white;            
            oilPS.enableEmission = true;            
        }
    }

    private void Update()
    {
        _totalTime -= Time.deltaTime;
        if (_totalTime <= 0 || character == null || character.hp <= 0)
        {
            Destroy(gameObject);
            return;
        }

        if (isUnholy)
        {
            // About once per second, unholyDamage is taken straight off hp, outside ReceiveDamage
            // and resists.
            if (second <= 0)
            {
                character.hp -= levels[currentLevel].unholyDamage;
                second = 1.0f;
            }
            else
            {
                second -= Time.deltaTime;
            }
        }
    }

    void OnRefresh()
    {
        _totalTime = levels[currentLevel].totalTime;
    }

    void OnIgnite()
    {
        OnIgnite(ignitePrototype.gameObject);
    }

    void OnIgnite(GameObject effect)
    {
        // Проверяем на наличые такого же эффекта
        foreach (Transform t in transform.parent)
        {
            if (t.name == effect.name)
            {
                return;
            }
        }

        // Создаем эффект
        GameObject go = Instantiate(effect);
        go.transform.parent = transform.parent;
        go.transform.localPosition = effect.transform.localPosition;

        // Левелинг
        IgniteDot effectLogic = go.GetComponent<IgniteDot>();
        // Carries the source burn's time and damage onto the clone before adding the oil's
        // bonuses; e.g. source damage 2, bonusFireDamage 3 and unholyDamage 1 give 6 per tick.
        effectLogic.TotalTime += effect.GetComponent<IgniteDot>().TotalTime;
        effectLogic.TotalTime += levels[currentLevel].bonusTime;
        effectLogic.Damage += effect.GetComponent<IgniteDot>().Damage;
        effectLogic.Damage += levels[currentLevel].bonusFireDamage;

        if (isUnholy)
            effectLogic.Damage += levels[currentLevel].unholyDamage;
        
        // Takes the source name so the duplicate check above finds this burn next time.
        go.name = effect.name;

        // Уничтожаем масло
        Destroy(gameObject);
    }

    void OnSetLevel(object value)
    {
        currentLevel = Convert.ToInt32(value);

        if (currentLevel < 0 || currentLevel >= levels.Length)
            currentLevel = 0;

        _totalTime = levels[currentLevel].totalTime;
    }
}
