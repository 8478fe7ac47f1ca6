/*
 * Adds a value to the saved "gold" float, starting from 0 if the key is missing, and reports it to
 * WalletReport before saving. Activate uses the inspector value with empty report fields;
 * achievement bounties call Add directly.
 */
using UnityEngine;
using Achievements;

public class AddGold : Activatable
{
    
    public float value;

	public override void Activate ()
	{
	    Add (value, string.Empty, string.Empty, string.Empty);
	}
	
	public static void Add (float value, string dealType, string source, string item) 
	{
        float deposit = 0;

        if (PlayerPrefs.HasKey("gold"))
        {
            deposit = PlayerPrefs.GetFloat("gold");
        }

        deposit += value;
        
        WalletReport.WalletDeposit (dealType, value, source, item);

        PlayerPrefs.SetFloat("gold", deposit);
	}
}
