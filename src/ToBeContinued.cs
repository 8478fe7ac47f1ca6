/*
 * At the end of a level, pauses the game and records the outcome in PlayerPrefs: the level's
 * stars, unlocking of the next level, a survival streak, accumulated gold and the best hit
 * percentage. Activate fetches the Global singleton before CalculateScore, which reads it
 * throughout, so that order is required. A first clear (no ".stars" key) grants 1 star plus
 * goldReward. A replay grants 2 or 3 stars and no goldReward.
 */
using System;
using UnityEngine;

public class ToBeContinued : MonoBehaviour
{
    private Global          global;
    /// <summary>
    /// While false, any level that already has a ".stars" key takes the replay branch.
    /// </summary>
    private bool            alwaysGiveReward = false;

    private void Activate() 
    {
        this.global = Global.Instance;
        this.global.state = GameState.Paused;

        CalculateScore();
    }

    private void CalculateScore()
    {
        var goldEarned = this.global.goldEarned;
        var savedStars = 0;

        var hero = GameObject.Find("Hero").GetComponent<Hero>();

        // A dead hero loses goldReward, but goldEarned was read above and is still paid.
        if(hero.hp <= 0)
        {
            this.global.goldReward = 0;
        }

        if(PlayerPrefs.HasKey(Application.loadedLevelName + ".stars") && !alwaysGiveReward)
        {
            var oldSavedStars = PlayerPrefs.GetInt(Application.loadedLevelName + ".stars");
            if(hero.hp > 0)
            {
                // The progress marker moves to the next level only if that level was still locked
                // (key absent or 1).
                if(!PlayerPrefs.HasKey(this.global.nextLevel + ".locked") || PlayerPrefs.GetInt(this.global.nextLevel + ".locked") == 1)
                {
                    PlayerPrefs.SetString("Section[1].progress", this.global.nextLevel);
                }
                PlayerPrefs.SetInt(this.global.nextLevel + ".locked", 0);

                // Replay stars: full hp gives 3, partial hp gives 2, and a death gives 0 and
                // resets the streak. A stored value is replaced only by a higher one.
                if(hero.hp < hero.GetMaxHp())
                {
                    savedStars = 2;
                }
                else
                {
                    savedStars = 3;
                }
            }
            else
            {
                PlayerPrefs.SetInt("SurvivalSeries", 0);
            }

            if(savedStars > oldSavedStars)
            {
                PlayerPrefs.SetInt(Application.loadedLevelName + ".stars", savedStars);
            }

            this.global.goldReward = 0;
        }
        else if(hero.hp > 0)
        {
            if(!PlayerPrefs.HasKey(this.global.nextLevel + ".locked") || PlayerPrefs.GetInt(this.global.nextLevel + ".locked") == 1)
            {
                PlayerPrefs.SetString("Section[1].progress", this.global.nextLevel);
            }

            goldEarned += this.global.goldReward;
            PlayerPrefs.SetInt(this.global.nextLevel + ".locked", 0);
            PlayerPrefs.SetInt(Application.loadedLevelName + ".stars", 1);

            var survivalSeries = 0;
            if(PlayerPrefs.HasKey("SurvivalSeries"))
                survivalSeries = PlayerPrefs.GetInt("SurvivalSeries");
            survivalSeries++;

            PlayerPrefs.SetInt("SurvivalSeries", survivalSeries);
        }
        else
        {
            PlayerPrefs.SetInt("SurvivalSeries", 0);
        }

        var oldGold = PlayerPrefs.GetFloat("gold");

        // Gold is stored as a float sum, e.g. 100 old + 40 earned + 10 bonus = 150.
        PlayerPrefs.SetFloat("gold", oldGold + goldEarned + this.global.bonusGold);

        /*** WalletReport ***/
        WalletReport.WalletDeposit("LevelEarned", goldEarned + this.global.bonusGold, String.Empty, String.Empty);

        // Hit percentage, e.g. 7 of 10 shots gives 70. Only a value above the stored best is
        // saved.
        var score = (float)this.global.succsessShotsCount / this.global.shotsCount * 100;
        var oldScore = 0f;
        if(PlayerPrefs.HasKey(Application.loadedLevelName + ".score"))
        {
            oldScore = PlayerPrefs.GetFloat(Application.loadedLevelName + ".score");
        }
        if(score > oldScore)
        {
            PlayerPrefs.SetFloat(Application.loadedLevelName + ".score", score);
        }
    }
}
