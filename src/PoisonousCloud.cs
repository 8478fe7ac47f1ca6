/*
 * Runs a poison cloud that slows and damages every living GameCharacter inside its trigger for a
 * set time, using stats from the chosen entry of levels. The trigger callbacks add characters to
 * savedEnemies or drop them. Update prunes dead ones and deals damage about once a second. When
 * time runs out it restores speeds, stops emission and destroys the object two seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stats of one cloud level: damage per tick, duration in seconds, divisor applied to speed, and
/// size in cells.
/// </summary>
[System.Serializable]
public class PoisonousCloudLevel
{
public float dps;
public float time;
public float slowFactor;
public float cellRadius;

}

public class PoisonousCloud : MonoBehaviour {

	public PoisonousCloudLevel[] levels;
	public AudioClip soundEffect;

	int currentLevel=0;
	Global global;
	float actualRadius=0;
	ParticleSystem cloudPS;
	List<CharacterColliderTemp> savedEnemies;
	/// <summary>
	/// Countdown to the next damage tick; because it starts at 0, the first character to enter is
	/// hit on the first frame it is counted.
	/// </summary>
	float second;
	float time;

	BoxCollider2D boxCollider;
	// Use this for initialization
	void Start () {
	Init();
	}
	
	// Update is called once per frame
	void Update () {
	if(time>0)
	{
	
	CheckEnemies();
	if(savedEnemies.Count>0)
	{
	if(second<=0)
	{
	DealDamage();
	second=1;
	}
	else
	{
	second-=Time.deltaTime;
	}
	}
	
	CheckAndRepair();
	time-=Time.deltaTime;
	
	if(time<=0)
	{
		// Speeds are restored before clearing, because the stored differences are lost with the
		// entries.
		foreach(CharacterColliderTemp e in savedEnemies)
		{
			RestoreSpeed(e);
		}
		boxCollider.enabled=false;
		savedEnemies.Clear();
		cloudPS.enableEmission=false;
		// time is now at or below zero, so Update does nothing more during the two seconds before
		// destruction.
		Destroy(this.gameObject,2);
	}
	}
	}

	
	void OnSetLevel(object value)
	{
	 // Values outside levels fall back to level 0. Duration and size are read in Init, so a level
	 // set after Start only changes damage and slow strength.
	 currentLevel = System.Convert.ToInt32(value);
       if (currentLevel < 0 || currentLevel >= levels.Length)
       { currentLevel = 0; }
	}

	void Init()
	{
	 global = GameObject.Find("global").GetComponent<Global>();
	 cloudPS =GetComponent<ParticleSystem>();
	Projectile proj=GetComponentInParent<Projectile>();
	if(proj!=null)
	{
	// The carrying projectile is kept alive five seconds beyond the cloud's duration.
	proj._lifeTime=levels[currentLevel].time+5;
	}
	SpriteSizing ss= GetComponent<SpriteSizing>();
	ss.width=levels[currentLevel].cellRadius*global.cellSize;
	  boxCollider =gameObject.AddComponent<BoxCollider2D>();
	 boxCollider.isTrigger=true;
	 boxCollider.size = new Vector2(3,3);
	 time = levels[currentLevel].time;
	 savedEnemies=new List<CharacterColliderTemp>(); 
	 if(soundEffect)
	 GameSound.Instance.Play(soundEffect);
	}
	
	float ConvertCellToActualRadius(float cellRadius)
	{
		float result=0;
		float screenRadius = cellRadius*global.cellSize*0.01f*Screen.width;//convert cells to pixels
		result = Camera.main.ScreenToWorldPoint(new Vector2(screenRadius,screenRadius)).x;
		result+=7.22f; //fix for gap, 7.22
		print("cell radius : "+cellRadius+"; pixels : "+screenRadius+"; actualRadius : "+result);
		return result;
	}
	void OnTriggerStay2D(Collider2D collider)
	{
		// A collider already tracked for some character needs no work on later stay callbacks.
		foreach (CharacterColliderTemp item in savedEnemies)
		{
		    if (item.characterCollider.colliders.Contains(collider))
		    {
		        return;
		    }
		}


		if (collider.transform.parent)
		{
		    GameCharacter character = collider.GetComponentInParent<GameCharacter>();

		    if (character && character.hp>0)
		    {
		        bool alreadyExists = false;
		        // A character with several colliders keeps one entry, so it is slowed once and
		        // leaves only when its last collider exits.
		        foreach (CharacterColliderTemp item in savedEnemies)
		        {
		            if (item.characterCollider.character == character)
		            {
		                if (!item.characterCollider.colliders.Contains(collider))
		                {
		                    item.characterCollider.colliders.Add(collider);
		                }
		                alreadyExists = true;
		                break;
		            }
		        }
		        if (!alreadyExists)
		        {
		            CharacterColliderTemp coll = new CharacterColliderTemp();
		            coll.characterCollider= new CharacterCollider(character, collider);
		            savedEnemies.Add(coll);
		            SlowDown(coll);
		            		                           
		        }

		    }
		}
		
	}
	
    void OnTriggerExit2D(Collider2D collider)
    {

        // The loop breaks right after changing savedEnemies, since continuing a foreach over a
        // modified List throws.
        foreach (CharacterColliderTemp characterColliderTemp in savedEnemies)
        {
            if (characterColliderTemp.characterCollider.colliders.Contains(collider))
            {

                characterColliderTemp.characterCollider.colliders.Remove(collider);

                if (characterColliderTemp.characterCollider.colliders.Count == 0)
                {
                    RestoreSpeed(characterColliderTemp);
                    savedEnemies.Remove(characterColliderTemp);
                    
                    if(savedEnemies.Count==0)
                    {
                    	// With the cloud empty, the next character to enter waits a full second
                    	// before its first damage tick.
                    	second=1;
                    }
                }
                break;
            }
        }

    }
	
	
	    void SlowDown(CharacterColliderTemp enemyColliderTemp)
    {
        // A nonzero stored difference means this entry is already slowed, so it is not slowed
        // twice.
        if (enemyColliderTemp.tempValue != 0)
            return;
        float savedSpeed = enemyColliderTemp.characterCollider.character.speed;
        float newSpeed = savedSpeed / levels[currentLevel].slowFactor;
        enemyColliderTemp.characterCollider.character.speed = newSpeed;
        // Only the difference is stored: speed 6 with slowFactor 2 becomes 3 and tempValue 3,
        // which RestoreSpeed adds back, keeping speed changes made meanwhile.
        enemyColliderTemp.tempValue = savedSpeed - newSpeed;
    }

    void RestoreSpeed(CharacterColliderTemp enemyColliderTemp)
    {
        float savedSpeed = enemyColliderTemp.characterCollider.character.speed + enemyColliderTemp.tempValue;
        enemyColliderTemp.characterCollider.character.speed = savedSpeed;
        enemyColliderTemp.tempValue = 0;
    }
	
	
	    void CheckEnemies()
    {
        // Walking backwards lets entries be removed without skipping the one that follows.
        for (int i = savedEnemies.Count - 1; i >= 0; i--)
        {
            if (savedEnemies[i].characterCollider.character.IsDead
                || !savedEnemies[i].characterCollider.character)
            {
                savedEnemies.Remove(savedEnemies[i]);
            }
        }
    }
    
    
    void DealDamage()
    {
            for (int i = 0; i < savedEnemies.Count; i++)
            {
                savedEnemies[i].characterCollider.character.ReceiveDamage(levels[currentLevel].dps);
       		}
    }
	
	bool rigidBodyDestroyed;
    void CheckAndRepair()
    {
       
        // Emission and the trigger are switched back on every frame while the cloud lasts.
        if (!cloudPS.enableEmission)
        {
            cloudPS.enableEmission = true;
        }

        if (!boxCollider.enabled)
        {
            boxCollider.enabled = true;
        }
                        
        // The parent's Rigidbody2D is removed once, on the first pass, unless it sits on layer 9.
        if (!rigidBodyDestroyed)
        {
        	Rigidbody2D rg=GetComponentInParent<Rigidbody2D>();
            if (rg && rg.gameObject.layer!=9)//9 - layer EnemyCollider
            {
	          Destroy(rg);                
            }
            rigidBodyDestroyed = true;           
        }
    }
}
