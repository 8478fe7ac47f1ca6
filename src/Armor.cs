/*
 * Keeps a persisted armor pool for the hero in PlayerPrefs keys under "Armor": a piece count, a
 * level index and the remaining hp as a fraction of the level's hp. Start removes the component
 * unless the count is positive and the shop armor is equipped, then shows armorObjs and restores
 * hp from the saved fraction. OnReceiveDamage subtracts damage and calls DestroySelf at zero or
 * below. DestroySelf spends one piece, clears the saved fraction and hides the visuals. Update
 * saves the fraction once when the game ends.
 */
using UnityEngine;
using System;

[Serializable]
public class ArmorLevel : Level
{
    public float hp;
}

public class Armor : MonoBehaviour
{
	public GameObject armorItemObj;
	public ArmorLevel[] levels;
    /// <summary>
    /// Index into levels; GetCurrentLevel falls back to 0 for a stored value outside the array, so
    /// levels needs at least one entry.
    /// </summary>
    private int currentLevel;
	private float maxHp;
    private float hp;
    private Global global;
    /// <summary>
    /// Set by SaveState so the end-of-game save runs once, not on every later frame.
    /// </summary>
    private bool savedState;
    private string keyPath;
	public GameObject[] armorObjs;

    public AudioClip destroySound;
    public AudioClip hitSound;

    void Start()
    {
        keyPath = "Armor";

        int count = 0;
        if (PlayerPrefs.HasKey(keyPath + ".count"))
        {
            count = PlayerPrefs.GetInt(keyPath + ".count");
        }

        if (count <= 0)
        {
            enabled = false;
            Destroy (this);
            return;
        }

        if (!CheckEquipped.IsEquipped ("Prefabs/Defense/Shop/Armor", "EquippedDefense")) {
            enabled = false;
            Destroy (this);
            return;
        }

		foreach (GameObject obj in armorObjs) {
			if (obj) {
				obj.SetActive (true);
			}
		}

        currentLevel = GetCurrentLevel();
        maxHp = levels[currentLevel].hp;

        if (PlayerPrefs.HasKey(keyPath + ".state"))
        {
            // The stored value is a fraction: 0.5 with a level hp of 200 restores hp to 100.
            hp = PlayerPrefs.GetFloat(keyPath + ".state") * maxHp;
        }
        else
        {
            hp = maxHp;
        }

        // Looked up last; Update depends on it, and the early Destroy paths above disable this
        // component so they never reach Update.
        global = GameObject.Find("global").GetComponent<Global>();
    }

    void Update()
    {
        if (global.state == GameState.Ended && !savedState)
        {
            SaveState();
            return;
        }
    }

    int GetCurrentLevel()
    {
        int level = 0;

        if (PlayerPrefs.HasKey(keyPath + ".level"))
        {
            int lv = PlayerPrefs.GetInt(keyPath + ".level");
            // A stored level of -1 or levels.Length falls back to 0.
            if (lv >= 0 && lv < levels.Length)
            {
                level = PlayerPrefs.GetInt(keyPath + ".level");
            }
            else
            {
                level = 0;
            }
        }

        return level;
    }

    void SaveState()
    {       
        float state = hp / maxHp;
        PlayerPrefs.SetFloat(keyPath + ".state", state);
        savedState = true;
    }

	public void OnReceiveDamage(float damage)
	{
		if (this.hitSound != null)
		{
			GameSound.Instance.Play(this.hitSound);		
		}
        
        hp -= damage;
		if (this.hp <= 0)
		{
			this.DestroySelf();
		}
	}

    public float GetHP()
    {
        return hp;
    }

    void DestroySelf()
    {
        // Defaults to 1 so a missing key decrements to 0; the clamp below keeps the count from
        // going negative.
        int count = 1;
        
        if (PlayerPrefs.HasKey(keyPath + ".count"))
        {
            count = PlayerPrefs.GetInt(keyPath + ".count");
        }

        count -= 1;

        if (count < 0)
        {
            count = 0;
        }

        PlayerPrefs.SetInt(keyPath + ".count", count);

        // Spending the last piece unequips the shop item, so the next Start removes this
        // component.
        if (count == 0 && armorItemObj != null)
        {
			EquipItem.Unequip (armorItemObj.transform);
        }

        // With the fraction gone, the next piece starts at full hp.
        PlayerPrefs.DeleteKey(keyPath + ".state");

		foreach (GameObject obj in armorObjs) {
			if (obj) {
				obj.SetActive (false);
			}
		}

        if (destroySound != null)
        {
            GameSound.Instance.Play(destroySound);
        }

        Destroy(this);
    }

    public float GetState()
    {
        return hp / maxHp;
    }
}
