/*
 * Runs the end-of-level results screen. Start pauses the scene, marks the game ended and calls
 * CalculateScore. That method decides win or loss from the hero's hit points, saves stars, unlock
 * flags, gold and records to PlayerPrefs, reports the result and sets the targets for the
 * counters. Update then counts the earned gold up, plays the first-win reward and doubled-gold
 * bonuses in turn and shows the doubling popup. Only after that does it count shots and hits up,
 * finishing with accuracy and any new-record animation.
 */
using System;
using Playscape.Analytics;
using UnityEngine;
using System.Collections.Generic;

using Playscape;

public class NavigationWindow : MonoBehaviour, IToggle {


    public bool autoChangeButtonsTarget = true;
    public bool alwaysGiveReward = false;
    

    public void Start()
    {
        string sectionName;
        // Splitting on "Level" takes the section from the scene name: "Section2Level5" gives
        // "Section2", while a name such as "Level5" leaves one part and falls back to "Section1".
        var splitted_name = Application.loadedLevelName.Split(new string[] { "Level" }, System.StringSplitOptions.RemoveEmptyEntries);

        if (splitted_name.Length < 2)
            sectionName = "Section1";
        else
            sectionName = splitted_name[0];

        // The map button is pointed at the current section unless its sprite carries a
        // FinalLevelCheck.
        if (autoChangeButtonsTarget  && transform.FindChild("ds").FindChild("MapButton").FindChild("Sprite").GetComponent<FinalLevelCheck>()==null)
        {
            transform.FindChild("ds").FindChild("MapButton").FindChild("Sprite").GetComponent<LoadLevel>().levelName = sectionName;
        }
        
        // The finished scene is stored per section under "<section>.lastLevelPlayed".
        PlayerPrefs.SetString(sectionName + ".lastLevelPlayed", Application.loadedLevelName);
        
        if (GameObject.Find("global") != null)
        {
            global = GameObject.Find("global").GetComponent<Global>();
        }
        if (GameObject.Find("Hero") != null)
        {
            Hero hero = GameObject.Find("Hero").GetComponent<Hero>();
        }

        goldText = transform.FindChild("ds1").FindChild("GoldLabel").GetComponent<TextMesh>();

        shotsText = transform.FindChild("ds2").FindChild("Label1").GetComponent<TextMesh>();
        hitsText = transform.FindChild("ds2").FindChild("Label2").GetComponent<TextMesh>();
        accuracyText = transform.FindChild("ds2").FindChild("Label3").GetComponent<TextMesh>();

        GetComponent<PauseObjects>().Pause();
        if (global != null)
        {
            global.state = GameState.Ended;
        }

        bonusGoldAnimationObj = transform.FindChild("BonusGoldAnimation");

        CalculateScore();
    }

    public void Update()
    {
        if (timeDelay > 0)
        {
            timeDelay -= Time.deltaTime;
            return;
        }

        if (bonusGoldAnimationObj && bonusGoldAnimation)
        {
            if (bonusGoldAnimationObj.gameObject.activeInHierarchy)
            {
                return;
            }
            else
            {
                bonusGoldAnimation = false;
            }
        }

        // Gold counts up by goldAnimationDelta each frame. When it reaches the target, each
        // pending bonus is shown once, added to the target and followed by a return, so the count
        // resumes from the old value towards the new one.
        if (goldAnimation)
        {
            if (goldAnimationValue < earnedGold)
            {
                goldAnimationValue += goldAnimationDelta;
            }
            else
            {  
                // goldReward is still positive only after a first win, because CalculateScore
                // zeroes it on a loss or a replay; it was left out of the first count so it can
                // appear as a separate bonus.
                if (global.goldReward > 0)
                {
                    ShowBonusGoldAnimation(global.goldReward);
                    earnedGold += global.goldReward;
                    global.goldReward = 0;
                    // The step becomes a hundredth of the new total, so with 40 counted and a
                    // target of 50 the last 10 take 20 frames.
                    goldAnimationDelta = earnedGold / 100.0f;

                    return;
                }

                if (flagGoldX2) {
					flagGoldX2 = false;
					if (x2GoldAnimator != null)
						x2GoldAnimator.SetTrigger ("FadeUp");

					// The doubling bonus shows the current total, then the target doubles; the
					// wallet was already credited with the doubled amount in CalculateScore.
					ShowBonusGoldAnimation (earnedGold);
					earnedGold = earnedGold * 2;
					global.goldReward = 0;
					goldAnimationDelta = earnedGold / 100.0f;
					return;
				}
				

                // The doubling offer appears only after every bonus has played, and the shot and
                // hit counters start only then.
                PopupManagerButton.Instance.ShowPopup("x2gold", "gettwice", 0);

                goldAnimation = false;
                shotsAnimation = true;
                hitsAnimation = true;
            }

            // Overshoot from the last step is clamped so the label stops at the target.
            if (goldAnimationValue > earnedGold)
            {
                goldAnimationValue = earnedGold;
            }            
            goldText.text = "+" + Mathf.RoundToInt(goldAnimationValue);

            if (goldDisplayText != null)
            {
                // The total gold display shows the balance from before this level plus the amount
                // counted so far.
                goldDisplayText.text = ((int)prevGoldValue + (int)goldAnimationValue).ToString();
            }
        }

        if (shotsAnimation)
        {
            if (shotsAnimationValue < global.shotsCount)
            {
                shotsAnimationValue += shotsAnimationDelta;
            }
            else
            {
                shotsAnimation = false;

                if (global.shotsCount != 0)
                {
                    // Accuracy is computed only when at least one shot was fired; 7 hits out of 10
                    // shots give 0.7, and the label reads 70%.
                    float accuracy = (float)(global.succsessShotsCount) / global.shotsCount;
                    float accuracyPercent = accuracy*100;

                    var levelData = new Achievements.PostLevelData();
                    levelData.accuracy = accuracy;
                    levelData.levelName = UnityEngine.Application.loadedLevelName;

                    // The completion event goes to achievements only on a win.
                    if (levelWon && Achievements.AchievementsController.Instance != null)
                    {
                        Achievements.AchievementsController.Instance.OnEvent("OnLevelCompleted", levelData);
                    }

                    accuracyText.text = (int)(accuracyPercent) + "%";

                    if (newHighScore)
                    {
                        transform.FindChild("newRecordAnim").gameObject.SetActive(true);
                    }
                }
            }
            if (shotsAnimationValue > global.shotsCount)
            {
                shotsAnimationValue = global.shotsCount;
            }
            shotsText.text = Convert.ToInt32(shotsAnimationValue).ToString();
        }
        if (hitsAnimation)
        {
            if (hitsAnimationValue < global.succsessShotsCount)
            {
                hitsAnimationValue += hitsAnimationDelta;
            }
            else
            {
                hitsAnimation = false;
            }
            if (hitsAnimationValue > global.succsessShotsCount)
            {
                hitsAnimationValue = global.succsessShotsCount;
            }
            hitsText.text = Convert.ToInt32(hitsAnimationValue).ToString();
        }
    }

    public void Activate()
    {
    }

    private void CalculateScore()
    {
        // scores starts as the gold earned during play; only a first win adds goldReward to it.
        float scores = global.goldEarned;
        int stars = 0;

        Hero hero = GameObject.Find("Hero").GetComponent<Hero>();

        if (hero.hp <= 0)
        {
            global.goldReward = 0;
        }
        else
        {
            levelWon = true;
        }

        // An existing star key marks a replay; alwaysGiveReward sends every run down the first-win
        // path instead.
        if (PlayerPrefs.HasKey(Application.loadedLevelName + ".stars") && !alwaysGiveReward)
        {

            int curStars = PlayerPrefs.GetInt(Application.loadedLevelName + ".stars");

            if (hero.hp > 0)
            {
                // Progress moves to the next level only when that level's lock key is missing or
                // still 1, so replaying an older level leaves it unchanged.
                if (!PlayerPrefs.HasKey(global.nextLevel + ".locked") || PlayerPrefs.GetInt(global.nextLevel + ".locked") == 1)
                {
                    PlayerPrefs.SetString("Section[1].progress", global.nextLevel);
                }

                PlayerPrefs.SetInt(global.nextLevel + ".locked", 0);

                // On a replay win, full hit points give 3 stars and any damage gives 2; the saved
                // count is only raised.
                if (hero.hp < hero.GetMaxHp()) stars = 2;
                else stars = 3;
            }
            else
            {
                PlayerPrefs.SetInt("SurvivalSeries", 0);
            }

            if (stars > curStars) PlayerPrefs.SetInt(Application.loadedLevelName + ".stars", stars);

            // Clearing goldReward keeps replays from paying the reward or animating it as a bonus.
            global.goldReward = 0;

        }
        else if (hero.hp > 0)
        {
            if (!PlayerPrefs.HasKey(global.nextLevel + ".locked") || PlayerPrefs.GetInt(global.nextLevel + ".locked") == 1)
            {
                PlayerPrefs.SetString("Section[1].progress", global.nextLevel);
            }
            scores = scores + global.goldReward;
            PlayerPrefs.SetInt(global.nextLevel + ".locked", 0);
            // A first win records 1 star and extends the run of levels won in a row; a loss resets
            // that run to 0.
            PlayerPrefs.SetInt(Application.loadedLevelName + ".stars", 1);

            int survivalSeriesLevels = 0;
            if (PlayerPrefs.HasKey("SurvivalSeries"))
            {
                survivalSeriesLevels = PlayerPrefs.GetInt("SurvivalSeries");
            }
            survivalSeriesLevels++;
            PlayerPrefs.SetInt("SurvivalSeries", survivalSeriesLevels);
        }
        else
        {
            PlayerPrefs.SetInt("SurvivalSeries", 0);
        }

        GameObject goldDisplay = GameObject.Find("GoldDisplay");
        if (goldDisplay != null)
        {
            Transform goldText = goldDisplay.transform.FindChild("GoldText");
            if (goldText != null)
            {
                goldDisplayText = goldText.GetComponent<TextMesh>();
                // The GoldDisplay component is removed so this screen controls that text while it
                // counts.
                if (goldText.GetComponent<GoldDisplay>()) Destroy(goldText.GetComponent<GoldDisplay>());
                if (goldDisplayText != null)
                {
                    goldDisplayText.text = PlayerPrefs.GetFloat("gold").ToString();
                }
            }
        }

        float prevGold = PlayerPrefs.GetFloat("gold");
        prevGoldValue = prevGold;

        earnedGold = scores;
        goldAnimation = true;
        shotsAnimationDelta = global.shotsCount / 100.0f;
        hitsAnimationDelta = global.succsessShotsCount / 100.0f;
        // earnedGold still holds the full amount here, so the first step leaves out goldReward:
        // with 40 gold earned and a reward of 10, scores is 50, the step is 0.4 and the first
        // count stops at 40.
        goldAnimationDelta = (earnedGold-global.goldReward) / 100.0f;

        AddScoresToHighscores(highScoresEnemies, global.kills, "LEADERBOARD_ENEMIES_ID");
        AddScoresToHighscores(highScoresShots, global.shotsCount, "LEADERBOARD_SHOTS_ID");
		
		// With doubling active the saved balance gains twice scores plus bonusGold, so 50 and a
		// bonus of 5 store 110 extra, and the doubling flag is cleared.
		if (AdsPlayscape.Instance.IsGoldX2 ()) {
			flagGoldX2 = true;
			PlayerPrefs.SetFloat ("gold", prevGold + (scores + global.bonusGold)*2);
			WalletReport.WalletDeposit("LevelEarnedx2", (scores + global.bonusGold) * 2, String.Empty, String.Empty);

            AdsPlayscape.Instance.ResetGoldX2();
		} else {
			PlayerPrefs.SetFloat("gold", prevGold + scores + global.bonusGold);
			WalletReport.WalletDeposit("LevelEarned", scores + global.bonusGold, String.Empty, String.Empty);
		}
        
		earnedGold = earnedGold - global.goldReward;

        // With no shots and no hits this ratio is NaN, which never compares greater, so no record
        // is stored.
        float currentLevelAccuracy = (float)global.succsessShotsCount / global.shotsCount * 100;

        float levelScore = 0;
        if (PlayerPrefs.HasKey(Application.loadedLevelName + ".score"))
        {
            levelScore = PlayerPrefs.GetFloat(Application.loadedLevelName + ".score");
        }

        Dictionary<string, double> conversionValues = new Dictionary<string, double>();
        
        var levelPart = Application.loadedLevelName.Replace("Level", string.Empty);
        if (levelWon)
        {
            // The record is the best accuracy percentage on a win, and beating it turns on the
            // new-record animation once the shot counter finishes.
            if (currentLevelAccuracy > levelScore)
            {
                newHighScore = true;
                PlayerPrefs.SetFloat(Application.loadedLevelName + ".score", currentLevelAccuracy);
            }

            
            Report.Instance.ReportLevelCompleted(levelPart, conversionValues); 
        }
        else
        {
            Report.Instance.ReportLevelFailed(levelPart, conversionValues);
        }

        if (GameObject.Find("Localization"))
        {
            LocalizationManager locManager = GameObject.Find("Localization").GetComponent<LocalizationManager>();

            if (transform.FindChild("ds").FindChild("ResultLabel"))
            {
                TextMesh ResTextMesh = transform.FindChild("ds").FindChild("ResultLabel").GetComponent<TextMesh>();

                if (ResTextMesh)
                {
                    if (hero.hp > 0)
                    {
                        ResTextMesh.text = locManager.Text("PauseMenu", "win");
                    }
                    else
                    {
                        ResTextMesh.text = locManager.Text("PauseMenu", "fail");
                    }
                }
            }
        }
    }
    
    public void Deactivate()
    {
    }

    void ShowBonusGoldAnimation(float gold)
    {
        if (bonusGoldAnimationObj)
        {
            bonusGoldAnimationObj.gameObject.SetActive(true);
            bonusGoldAnimation = true;
            bonusGoldAnimationObj.SendMessage("OnSetGold", gold, SendMessageOptions.DontRequireReceiver);
            // Both messages are optional for the receiver; Update waits while the bonus object
            // stays active.
            bonusGoldAnimationObj.SendMessage("OnStart", SendMessageOptions.DontRequireReceiver);
        }
    }

    private void AddScoresToHighscores(string playerPrefsKey, int additionalScores, string leaderboardID)
    {
        int scores = 0;
        if (PlayerPrefs.HasKey(playerPrefsKey))
        {
            // Totals accumulate across levels, so the leaderboard gets the running sum rather than
            // this level's count.
            scores = PlayerPrefs.GetInt(playerPrefsKey) + additionalScores;
        }
        else
        {
            scores = additionalScores;
        }
        PlayerPrefs.SetInt(playerPrefsKey, scores);

        PostScoresToLeaderboard(scores, leaderboardID);
    }
    
    private void PostScoresToLeaderboard(int scores, string leaderboardID)
    {
        // Scores are posted only when the local user is signed in, and the report's result is
        // ignored.
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(scores, leaderboardID, success => { });
        }
    }
    
    private const string highScoresEnemies = "HighScoresEnemies";
    private const string highScoresShots = "HighScoresShots";

    private Global global;

    private float earnedGold;
    private float goldAnimationValue;
    private float shotsAnimationValue;
    private float hitsAnimationValue;
    private float goldAnimationDelta;
    private float shotsAnimationDelta;
    private float hitsAnimationDelta;
    private bool goldAnimation;
    private bool shotsAnimation;
    private bool hitsAnimation;
    private TextMesh goldText;
    private TextMesh shotsText;
    private TextMesh hitsText;
    private TextMesh accuracyText;
    private bool newHighScore;

    private float timeDelay;

    private TextMesh goldDisplayText;
    private float prevGoldValue;

	private bool bonusGoldAnimation;
	private Transform bonusGoldAnimationObj;
    
    /// <summary>
    /// Set in CalculateScore when the hero ends the level with hit points above zero.
    /// </summary>
    private bool levelWon;

    private bool flagGoldX2;

    public Animator x2GoldAnimator;
}
