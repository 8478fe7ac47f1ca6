/*
 * Freezes the game character it sits under for a time set by level, then restores it. Start finds
 * the character on the parent or grandparent, saves its speed and sets it to zero. Enemies not
 * listed as immune also lose their animator and movement, and unless they stand on an
 * EnemyPlatform they get a LoopTranslate matching the background's speed. Update counts the time
 * down and calls EndEffect, which restores the speed and destroys the effect object. OnSetLevel
 * and OnRefresh reset the timer.
 */
using UnityEngine;
using System;

/// <summary>
/// A level entry that adds the freeze duration, counted down in seconds by Update.
/// </summary>
[Serializable]
public class DurationLevel : Level
{
	public float totalTime;
}

public class ColdSnapEffect : MonoBehaviour {

	public Transform[] invulnerableEnemies;
	public DurationLevel[] levels;
	public float period;
	private float _totalTime;
	private float _period;
    public int currentLevel;
    GameCharacter character;
    LoopTranslate loopTranslate;
	
	float speed;
	// Use this for initialization
	void Start () 
	{
        
		// Reads levels at currentLevel, so levels must not be empty and currentLevel must be in
		// range before Start.
		_totalTime = levels[currentLevel].totalTime;
        if (transform.parent)
        {
            character = transform.parent.GetComponent<GameCharacter>();
            // The grandparent is checked as well; if neither holds a character, the effect
            // destroys itself.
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
			// The original speed is kept so that EndEffect can restore it.
			speed = character.speed;
			character.speed = 0;
			if(character is Enemy)
			{
				foreach(Transform invulnerableEnemy in invulnerableEnemies)
				{
					// Immunity is matched by name: a character whose name equals any listed
					// transform's name gets its speed back, and the effect is removed.
					if(character.transform.name == invulnerableEnemy.name)
					{
						character.speed = speed;
						Destroy(gameObject);
						return;
					}
				}
				
                ((Enemy)character).GetComponentInChildren<Animator>().enabled = false;
                ((Enemy)character).RememberedSpeed = 0;
                ((Enemy)character).Stoped = true;

                GameObject background = GameObject.Find("Background");
                if (background)
                {
                    LoopTranslate bcgLoopTranslate = background.GetComponent<LoopTranslate>();
                    if (bcgLoopTranslate)
                    {
                        EnemyPlatform platform = null;
                        if (character.transform.parent)
                        {
                            platform = character.transform.parent.GetComponent<EnemyPlatform>();
                        }
                        if (!platform)
                        {
                            // The added component copies the background's scroll speed, so the
                            // frozen enemy moves along with the scenery.
                            loopTranslate = character.gameObject.AddComponent<LoopTranslate>();
                            loopTranslate.speed = bcgLoopTranslate.speed;
                        }
                    }
                }

			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		_totalTime -= Time.deltaTime;

        if (_totalTime <= 0)
        {
            EndEffect();
        }
        else if(character is Enemy)
        {
            ((Enemy)character).Reload();           
        }

        Vector2 pos = Camera.main.WorldToScreenPoint(character.transform.position);
        // If a drifting enemy passes 1.3 screen widths, the effect ends and the character dies;
        // e.g. on a 1000 px wide screen this happens at x 1300 or more.
        if (loopTranslate && pos.x >= Screen.width * 1.3f)
        {
            EndEffect();
            character.Die();
        }
	}
	
	void OnSetLevel(object value)
	{
		// A level out of range falls back to 0, e.g. 5 with three levels gives level 0. In every
		// case the timer restarts at that level's duration.
		currentLevel = Convert.ToInt32(value);
		if (currentLevel < 0 || currentLevel >= levels.Length)
		{
			currentLevel = 0;
		}
		_totalTime = levels[currentLevel].totalTime;
	}
	
	void OnSetRange(object value)
	{
		foreach (Transform child in transform)
		{
			child.SendMessage("OnSetRange", value, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnRefresh()
	{
		_totalTime = levels[currentLevel].totalTime;
	}

    void EndEffect()
    {
        character.speed = speed;
        if (character is Enemy)
        {
            ((Enemy)character).GetComponentInChildren<Animator>().enabled = true;
            ((Enemy)character).RememberedSpeed = speed;
            ((Enemy)character).Stoped = false;
        }

        // The added LoopTranslate is removed only from characters that are still alive.
        if (loopTranslate && !character.IsDead)
        {
            Destroy(loopTranslate);
        }

        Destroy(gameObject);
    }
}
