/*
 * Manages a placed puddle. On start it reads its stock, level and saved hp from PlayerPrefs and
 * spawns the level's prototype in the matching visual state. While the game runs, enemies touching
 * its trigger are slowed, oiled when oil is equipped, and the puddle loses one hp per second of
 * occupancy. At zero hp it spends one unit of stock and oil, frees the enemies and hides itself.
 * If the game ends first, the remaining hp fraction is saved.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks one enemy caught by the puddle with the speed taken from it, so it can be given back.
/// </summary>
public class EnemyColliderTemp
{
    public EnemyCollider enemyCollider;
    public float tempValue;
}

/// <summary>
/// Groups every collider of one character seen by a trigger, so a character with several colliders
/// is counted once and released only when the list empties.
/// </summary>
public class CharacterCollider
{
    public GameCharacter character;
    public List<Collider2D> colliders;

    public CharacterCollider(GameCharacter character, Collider2D collider)
    {
        this.character = character;
        colliders = new List<Collider2D>();
        colliders.Add(collider);
    }

    public CharacterCollider(GameCharacter character, Collider2D[] colliders)
    {
        this.character = character;
        this.colliders = new List<Collider2D>();
        this.colliders.AddRange(colliders);
    }
}

/// <summary>
/// Pairs a CharacterCollider with the speed removed from that character; zero means not slowed.
/// </summary>
public class CharacterColliderTemp
{
    public CharacterCollider characterCollider;
    public float tempValue;
}

/// <summary>
/// Per-level puddle stats: hp in seconds of occupancy, speed divisor, and the prefab spawned as its
/// visual.
/// </summary>
[System.Serializable]
public class PoolLevel :Level {
   public float hp;   
   public float slowFactor;
   public float sizeInPercents;   
   public GameObject prototype;
}

public class Pool : MonoBehaviour {

public AudioClip endPoolSound;	
public GameObject shopObj;
public PuddleState state;
public PoolLevel[] levels;
public Transform oilPoolPrototype;
public Transform oilDripPrototype;
List<EnemyColliderTemp> savedEnemies;
int currentLevel;

float maxHP;
float hp;
/// <summary>
/// Countdown in seconds to the next hp loss while enemies are inside.
/// </summary>
float second=1;

Global global;
	// Use this for initialization
	void Start () {
        transform.localScale = new Vector3(1, 1, 1);
        
        int count=0;
        // With no stock the puddle is hidden and Start stops before savedEnemies is created;
        // Update does not run on an inactive object.
        if (PlayerPrefs.HasKey(transform.name + ".count")) {
            count = PlayerPrefs.GetInt(transform.name + ".count");
        }

        if (count <= 0)
        {
			gameObject.SetActive(false);
			return;
        }

        savedEnemies = new List<EnemyColliderTemp>();

        // Oil is checked before the prototype is spawned so SetState receives the oiled state.
        CheckOil();

        currentLevel = GetCurrentLevel();
        maxHP = levels[currentLevel].hp;
        if (PlayerPrefs.HasKey(transform.name+".hpState"))
        {
            // A saved fraction restores partial hp: maxHP 20 with hpState 0.5 gives 10.
            hp=maxHP * PlayerPrefs.GetFloat(transform.name + ".hpState");
        }
        else
        {
            hp=maxHP;
        }

        GameObject p = Instantiate(levels[currentLevel].prototype);
        p.transform.parent = transform;
        p.transform.localPosition = new Vector3(0, 0, 0);
        p.GetComponent<PuddlesController>().SetState(state);
		if(GameObject.Find("global"))
		global = GameObject.Find("global").GetComponent<Global>();
	}
	
	// Update is called once per frame
	void Update () {
    // The global object is looked up again until it is found; nothing runs until then.
    if(global==null)
	{
	  GameObject globalObj = GameObject.Find("global");
	  if(!globalObj)
	  return;
	  global = globalObj.GetComponent<Global>();
	}
	// When the game ends the hp fraction is saved once, guarded by savedState.
	if(global.state==GameState.Ended && !savedState)
	{
		SaveState();
		return;
	}	
	
	if(global.state==GameState.NotStarted)
	return;
	
	// CheckHP runs first, so a puddle that reached zero is used up and its list cleared before the
	// later steps of this frame.
	CheckHP();
	CheckEnemies();
	if(isOiled)
    UpdateOil();
    ProcessDamage();	
    }
    
    bool savedState=false;
    bool isOiled = false;
    void SaveState()
    {
    	float state = hp / maxHP;
    	PlayerPrefs.SetFloat(transform.name + ".hpState", state);
    	savedState=true;
    }

    void CheckOil()
    {
        int count = 0;
        if (PlayerPrefs.HasKey(oilPoolPrototype.name + ".count"))
        {
            count = PlayerPrefs.GetInt(oilPoolPrototype.name + ".count");
        }
        if (count > 0 && EquipItem.IsEquipped(oilPoolPrototype))
        {
            if (state == PuddleState.CleanNight)
                state = PuddleState.NightOiled;
            else
                state = PuddleState.Oiled;
            isOiled = true;
        }
    }

    /// <summary>
    /// Using up an oiled puddle spends one oil and unequips it when none remain.
    /// </summary>
    void CleanOil()
    {
        int count = PlayerPrefs.GetInt(oilPoolPrototype.name + ".count");
        if (count > 0 && isOiled)
        {
            count--;
            PlayerPrefs.SetInt(oilPoolPrototype.name + ".count", count);
            if (count == 0)
            {
                EquipItem.Unequip(oilPoolPrototype);
            }
        }
        // isOiled is cleared even when no oil stock was left to spend.
        isOiled = false;
    }

    void SetOil(Enemy enemy)
    {
        if (oilDripPrototype)
        {
            Transform t = Instantiate(oilDripPrototype);
            // The instance is renamed to the prototype name, dropping Unity's "(Clone)" suffix, so
            // it can be matched against the enemy's children.
            t.name = oilDripPrototype.name;
            bool isOil=false;
            foreach(Transform tt in enemy.transform){
            	if(tt.name==t.name)
            	{
            	isOil=true;
            	// An enemy already carrying a drip gets it refreshed with OnRefresh, and the new
            	// instance is destroyed instead of stacking a second one.
            	tt.SendMessage("OnRefresh",SendMessageOptions.DontRequireReceiver);
            	break;
            	}
            }
            if (!isOil)
            {
                t.parent = enemy.transform;
                // Adding the enemy position keeps the prototype's position as an offset from the
                // enemy; the drip is then moved 5 units toward negative z in its own space.
                t.position += enemy.transform.position;
                t.Translate(0, 0, -5);
            }
            else
            {
                Destroy(t.gameObject);
            }
        }
    }

    void UpdateOil()
    {
    	// Runs every frame while oiled, so each enemy inside keeps its drip refreshed, except one
    	// with an "Ignite" child.
    	foreach(EnemyColliderTemp e in savedEnemies)
    	{
        	Enemy enemy = e.enemyCollider.enemy;
        
        	bool isIgnite=false;
        	foreach(Transform tt in enemy.transform){
        		if(tt.name=="Ignite")
        		{
        		isIgnite=true;
        		break;
        		}
        	}
        	if(!isIgnite)
        		SetOil(enemy);
    	}
    }


    void CheckEnemies()
    {
        for (int i = savedEnemies.Count - 1; i >= 0; i--)
        {
            if (savedEnemies[i].enemyCollider.enemy.IsDead || !savedEnemies[i].enemyCollider.enemy)
            {
                savedEnemies.Remove(savedEnemies[i]);                
            }
        }
    }

   
    void OnTriggerStay2D(Collider2D collider)
    {
        foreach (EnemyColliderTemp item in savedEnemies)
        {
            if (item.enemyCollider.colliders.Contains(collider))
            {
                return;
            }
        }


        // The Enemy is looked for on the collider's parent, then on up to two more ancestors; a
        // collider with no parent is ignored.
        if (collider.transform.parent)
        {
            Enemy enemy = collider.transform.parent.GetComponent<Enemy>();
            if (enemy == null && collider.transform.parent.parent)
            {
                //if collider is in child node
                enemy = collider.transform.parent.parent.GetComponent<Enemy>();
                if (enemy == null && collider.transform.parent.parent.parent)
                {
                    //if collider is in child node
                    enemy = collider.transform.parent.parent.parent.GetComponent<Enemy>();
                }
            }
            if (enemy && enemy.hp>0)
            {
                bool alreadyExists = false;
                foreach (EnemyColliderTemp item in savedEnemies)
                {
                    if (item.enemyCollider.enemy == enemy)
                    {
                        if (!item.enemyCollider.colliders.Contains(collider))
                        {
                            item.enemyCollider.colliders.Add(collider);
                        }
                        alreadyExists = true;
                        break;
                    }
                }
                 // A new enemy is slowed once and, on an oiled puddle, oiled right away.
                 if (!alreadyExists)
                {
                     EnemyColliderTemp coll = new EnemyColliderTemp();
                     coll.enemyCollider = new EnemyCollider(enemy, collider);
                     savedEnemies.Add(coll);
                     SlowDown(coll);
                     if (isOiled)
                     {
                         SetOil(enemy);
                     }            
                 }
                                
            }
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        // Breaking right after changing savedEnemies avoids continuing a foreach over a modified
        // List, which throws.
        foreach (EnemyColliderTemp enemyColliderTemp in savedEnemies)
        {
            if (enemyColliderTemp.enemyCollider.colliders.Contains(collider))
            {
                enemyColliderTemp.enemyCollider.colliders.Remove(collider);
                if (enemyColliderTemp.enemyCollider.colliders.Count == 0)
                {
                    RestoreSpeed(enemyColliderTemp);
                    savedEnemies.Remove(enemyColliderTemp);
                }
                break;
            }
        }
    }


    void SlowDown(EnemyColliderTemp enemyColliderTemp)
    {
        if (enemyColliderTemp.tempValue != 0)
            return;
        float savedSpeed = enemyColliderTemp.enemyCollider.enemy.speed;
        float newSpeed = savedSpeed / levels[currentLevel].slowFactor;
        enemyColliderTemp.enemyCollider.enemy.speed = newSpeed;
        // Only the removed amount is kept: speed 4 with slowFactor 2 leaves 2 and stores 2, which
        // RestoreSpeed adds back to whatever speed the enemy has then.
        enemyColliderTemp.tempValue = savedSpeed - newSpeed;
    }

    void RestoreSpeed(EnemyColliderTemp enemyColliderTemp)
    {
        float savedSpeed = enemyColliderTemp.enemyCollider.enemy.speed + enemyColliderTemp.tempValue;
        enemyColliderTemp.enemyCollider.enemy.speed = savedSpeed;
        enemyColliderTemp.tempValue = 0;
    }

    int GetCurrentLevel()
    {
        //load current level        
        int currentLevel = 0;
        // A missing key or a saved level outside levels gives level 0.
        if (PlayerPrefs.HasKey(transform.name + ".level"))
        {
            int level = PlayerPrefs.GetInt(transform.name + ".level");
            if (level >= 0 && level < levels.Length)
            {
                currentLevel = PlayerPrefs.GetInt(transform.name + ".level");
            }
            else
            {
                currentLevel = 0;
            }
        }
        return currentLevel;
    }


    /// <summary>
    /// Uses up one puddle: lowers stock, unequips at zero, clears saved hp, frees slowed enemies
    /// and spends the oil if it was oiled.
    /// </summary>
    void DestroySelf()
    {
        // A missing count key is treated as one item, so it drops to zero and unequips the shop
        // object.
        int count = 1;
        if (PlayerPrefs.HasKey(transform.name + ".count"))
        {
            count = PlayerPrefs.GetInt(transform.name + ".count");
        }
        count--;

        PlayerPrefs.SetInt(transform.name + ".count", count);
        
        if (count == 0)
        {
            EquipItem.Unequip(shopObj.transform);
        }
        
        // Saved hp is deleted so the next placement starts at full hp.
        if (PlayerPrefs.HasKey(transform.name + ".hpState"))
        {
            PlayerPrefs.DeleteKey(transform.name + ".hpState");
        }
        
        foreach (EnemyColliderTemp enemyColliderTemp in savedEnemies)
        {
            RestoreSpeed(enemyColliderTemp);
        }
        savedEnemies.Clear();

        CleanOil();

        GameSound.Instance.Play(endPoolSound);
        this.gameObject.SetActive(false);
    }

    void ProcessDamage()
    {
        if (savedEnemies.Count > 0)
        {
            // While occupied, hp drops by one each time the countdown passes zero, so hp 3 lasts
            // about three seconds of continuous occupancy.
            if (second > 0)
            {
                second -= Time.deltaTime;
            }
            else
            {
                hp--;
                second = 1;
            }
        }
        else
        {
            // An empty puddle resets the countdown, so the next enemy gets a full second before hp
            // drops.
            if (second != 1)
            {
                second = 1;
            }
        }
    }

    void CheckHP()
    {
        if (hp <= 0)
        {
            hp = 0;
            DestroySelf();
        }
    }

}
