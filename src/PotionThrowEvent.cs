/*
 * Runs a scripted sequence on the hero once its hp falls to hpPercentTrigger of the starting
 * value. It makes the hero very hard to kill, settles the level's stars, gold and score, and
 * pauses itself. It then waits until the "BlastPotion" lock key reads 0 and OnResume has cleared
 * the pause; the key is reread each time an "UnlockTooltip" object appears and then disappears.
 * After that it throws a copy of item in an arc from the hero. timeToProceed seconds after the
 * throw, it takes one BlastPotion from the stored count and loads levelName.
 */
using UnityEngine;

public class PotionThrowEvent : MonoBehaviour
{

	const float SECONDS_PER_FRAME = 0.016666668f;

	public string levelName = "PanoramaTestLevel";
	public float timeToProceed = 5f;
	public float hpPercentTrigger;
	public Transform item;

	Hero hero;
	Weapon weapon;
	float speed = 1.5f;
	float maxY = 70;
	float flyTime = 0.66f;
	float startHP;
	bool casted = false;
	bool castProcessing;
	float trajectoryHeight = 6f;

	Transform projectile;
	float lerpPos;
	Vector2 startPos;
	Vector2 targetPos;
	float elapsedTime;

	bool paused = false;
	bool waitForEvent = false;
	bool toolTipShown = false;
	GameObject toolTip;

	bool activated = false;

	/// <summary>
	/// While this key's value is anything other than 0, the sequence keeps waiting.
	/// </summary>
	string blastPotionLockedKey = "BlastPotion.locked";

	int locked = 1;

	// Use this for initialization
	void Start()
	{
		// The Hero must be on the same object; without one, this component removes itself.
		hero = GetComponent<Hero>();
		if(!hero)
		{
			Destroy(this);
			return;
		}

		// Takes the first active weapon under the hero's "Weapon" child and resets its cooldown;
		// its rotation is reused for the thrown copy.
		foreach(Transform weap in hero.transform.FindChild("Weapon"))
		{
			if(weap.gameObject.activeInHierarchy)
			{
				weapon = weap.GetComponent<Weapon>();
				weapon.ResetCooldown();
				
				break;
			}
		}

		startHP = hero.hp;
		startPos = new Vector2(0f, 0f);

		// Writing one star at start means the key exists later, so CalculateScore takes its
		// "already has stars" branch.
		PlayerPrefs.SetInt(Application.loadedLevelName + ".stars", 1);
	}
	
	// Update is called once per frame
	void Update()
	{
		// This check runs before the pause test, so the lock can be reread while the sequence is
		// paused.
		if(waitForEvent && locked == 1)
		{
			if(toolTipShown)
			{
				if(toolTip == null)
				{
					// Rereads the lock once the tooltip found earlier has been destroyed, treating
					// a missing key as locked.
					locked = PlayerPrefs.GetInt(blastPotionLockedKey, 1);
					toolTipShown = false;
				}
			}
			else
			{
				if(toolTip == null)
				{
					toolTip = GameObject.FindGameObjectWithTag("UnlockTooltip");
					if(toolTip != null)
					{
						toolTipShown = true;
					}
				}
			}
		}

		if(paused)
			return;

		if(waitForEvent)
		{
			if(!GUIDebug.message.Contains("wait for event"))
				GUIDebug.message += "wait for event\n";

			if(!GUIDebug.message.Contains(locked.ToString()))
				GUIDebug.message += locked.ToString() + "\n";

			if(locked == 1)
				return;

			// Ends the wait and hands control to ProcessCast on this and the following frames.
			castProcessing = true;
			waitForEvent = false;
		}

		if(castProcessing)
		{
			ProcessCast();
		}

		// The activated flag makes this fire only once. For example, with startHP 100 and
		// hpPercentTrigger 0.3, it fires when hp reaches 30 or less.
		if(hero.hp / startHP <= hpPercentTrigger && !activated)
		{
			// The lock is read here so an already unlocked potion skips the tooltip wait; the
			// pause still has to be cleared by OnResume.
			locked = 1;

			if(PlayerPrefs.HasKey(blastPotionLockedKey))
				locked = PlayerPrefs.GetInt(blastPotionLockedKey);

			Activate();
			activated = true;
			waitForEvent = true;
			paused = true;
		}
	}

	/// <summary>
	/// Hides the object tagged "DialogManager" if one exists.
	/// </summary>
	void ProcessEvent()
	{
		GameObject messageRect = GameObject.FindGameObjectWithTag("DialogManager");
		if(messageRect)
		{
			messageRect.gameObject.SetActive(false);
		}
	}

	void Activate()
	{
		GUIDebug.message += "activate\n";
		
		// Scaling both max hp and hp by 1000 keeps their ratio, so the star check in
		// CalculateScore sees the same ratio as before.
		hero.SetMaxHp(hero.GetMaxHp() * 1000);
		hero.hp *= 1000;

		if(GameObject.Find("EndWindowActivator"))
			GameObject.Find("EndWindowActivator").SetActive(false);

		if(GameObject.Find("EndWindow"))
			GameObject.Find("EndWindow").SetActive(false);

		foreach(Activatable component in GetComponents<Activatable>())
		{
			component.Activate();
		}

		CalculateScore();
	}

	void Cast()
	{
		GUIDebug.message += "cast\n";
		
		// A temporary object placed by RelativePositioning at y 0 supplies the throw's baseline
		// height; its x is then set to the hero's x.
		GameObject heroPos = new GameObject();
		heroPos.AddComponent<RelativePositioning>().y = 0f;
		heroPos.GetComponent<RelativePositioning>().Start();
		heroPos.transform.position = new Vector3(hero.transform.position.x, heroPos.transform.position.y);
		
		startPos = heroPos.transform.position;
		targetPos = new Vector2(0.5f, 0f);
		elapsedTime = 0f;

		projectile  = (Transform)Instantiate(item, new Vector3(startPos.x, startPos.y), weapon.transform.rotation);
		projectile.name = item.name;
		projectile.gameObject.GetComponent<Charge>().IgnoreSelfCollisions();
		projectile.gameObject.layer = 13;
		casted = true;
		lerpPos = 0f;

		Destroy(heroPos);

		// The level change is timed from the throw, not from the end of the flight.
		Invoke("ProceedToLevel", timeToProceed);
	}
	
	void ProcessCast()
	{
		if(!GUIDebug.message.Contains("process cast"))
			GUIDebug.message += "process cast\n";

		if(!casted)
		{
			Cast();
		}

		// Once the thrown copy no longer exists, EnemyWaves receives OnPause and the flight
		// processing stops.
		if(projectile == null)
		{
			if(GameObject.Find("EnemyWaves"))
				GameObject.Find("EnemyWaves").SendMessage("OnPause", SendMessageOptions.DontRequireReceiver);
			
			castProcessing = false;
			
			return;
		}
		
		// At speed 1.5, lerpPos reaches 1 after about 0.67 seconds of game time.
		lerpPos = Mathf.Clamp(lerpPos + Time.deltaTime * speed, 0, 1);
		projectile.position = Vector3.Lerp(startPos, targetPos, lerpPos);
		
		// Gives the baseline offset: the absolute world y of the screen point at 22 percent of the
		// screen height.
		float yOffset = Mathf.Abs(Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height * 0.22f)).y);
		
		// The height follows a sine arch, 0 above the baseline at both ends and trajectoryHeight
		// (6) at lerpPos 0.5, while x moves linearly toward 0.5.
		projectile.position = new Vector3(
			projectile.position.x, 
			trajectoryHeight * Mathf.Sin(lerpPos * Mathf.PI) - yOffset
			);
		
		// The clamp makes lerpPos exactly 1 at the end, so this equality test does end the flight.
		if(lerpPos == 1)
			castProcessing = false;
	}

	void ProceedToLevel()
	{
		print("proceed to level");
		
		int potionCount = 0;
		
		// A count of 0 stays 0, and -1, which the potion list shows as unlimited, is left
		// unchanged.
		if(PlayerPrefs.HasKey("BlastPotion.count"))
		{
			potionCount = PlayerPrefs.GetInt("BlastPotion.count");
			if(potionCount > 0)
				PlayerPrefs.SetInt("BlastPotion.count", --potionCount);
		}
		
		Application.LoadLevel(levelName);
	}

	void OnPause()
	{
		paused = true;
	}

	void OnResume()
	{
		paused = false;
	}

	/// <summary>
	/// Writes the level result to PlayerPrefs: next-level unlock and progress, stars, survival
	/// streak, gold balance and best hit percentage.
	/// </summary>
	void CalculateScore()
	{
		Global global
			= Global.Instance;
		
		bool isTest
			= false;
		
		Hero hero
			= GameObject.Find("Hero").GetComponent<Hero>();
		
		if(hero.hp <= 0) {
			global.goldReward = 0;
		}
		
		float goldEarned
			= global.goldEarned;
		
		// Define stars
		int newStars
			= 0;
		
		// When the level already has stars, no reward is added and stars can only rise. For
		// example, stored 1 and a living hero below max hp gives 2, which is saved.
		if(PlayerPrefs.HasKey(Application.loadedLevelName + ".stars") && !isTest)
		{
			int oldStars
				= PlayerPrefs.GetInt(Application.loadedLevelName + ".stars");
			
			if(hero.hp > 0) {
				// Progress moves to the next level only while that level's key is missing or still
				// reads 1.
				if(!PlayerPrefs.HasKey(global.nextLevel + ".locked")
					|| PlayerPrefs.GetInt(global.nextLevel + ".locked")
					== 1 ) {
					PlayerPrefs.SetString("Section[1].progress", global.nextLevel);
				}
				
				PlayerPrefs
					.SetInt(global.nextLevel + ".locked", 0);
				
				if(hero.hp < hero
					.GetMaxHp()){
					newStars = 2;
				} else {
					newStars = 3;
				}
			} else {
				PlayerPrefs.SetInt("SurvivalSeries", 0);
			}
			
			if(newStars > oldStars)
				PlayerPrefs.SetInt(Application.loadedLevelName + ".stars", newStars);
			
			global.goldReward
				= 0;
		} else if(hero.hp > 0){
			if(!PlayerPrefs.HasKey(global.nextLevel + ".locked")
			   || PlayerPrefs.GetInt(global.nextLevel + ".locked")
				== 1) {
				PlayerPrefs.SetString("Section[1].progress", global.nextLevel);
			}
			goldEarned
				+= global.goldReward;
			
			PlayerPrefs
				.SetInt(global.nextLevel + ".locked", 0);
			
			PlayerPrefs
				.SetInt(Application.loadedLevelName + ".stars", 1);
			
			int surSeries = 0;
			if(PlayerPrefs.HasKey("SurvivalSeries"))
				surSeries = PlayerPrefs.GetInt("SurvivalSeries");
			
			surSeries++;
			PlayerPrefs.SetInt("SurvivalSeries", surSeries);

		} else
		{
			PlayerPrefs.SetInt("SurvivalSeries", 0);
		}
		
		float oldBalance
			= PlayerPrefs.GetFloat("gold");
		
		// The balance grows by earnings plus bonusGold, and the same amount is reported as a
		// "LevelEarned" deposit.
		PlayerPrefs
			.SetFloat("gold", oldBalance
				+ goldEarned
				+ global.bonusGold);
		
		WalletReport.WalletDeposit(
			"LevelEarned",
			goldEarned + global.bonusGold,
			string.Empty,
			string.Empty
			);
		
		
		
		// Hit percentage: for example, 8 of 10 shots gives 80. With 0 of 0 shots the result is
		// NaN, which fails the comparison below, so it is never stored.
		float newScore
			= (float)global.succsessShotsCount
				/ global.shotsCount
				* 100;
		
		float oldScore
			= 0;
		
		if(PlayerPrefs.HasKey(Application.loadedLevelName + ".score")) {
			oldScore
				= PlayerPrefs
					.GetFloat(Application.loadedLevelName + ".score");
		}
		
		// Only a higher percentage replaces the stored one.
		if(newScore > oldScore){
			
			PlayerPrefs
				.SetFloat(Application.loadedLevelName + ".score", newScore);
		}
	}
}
