/*
 * A SocketWeapon that throws several charges per shot, fanned vertically around the aim point.
 * Start and GetDamage keep currentLevel inside levels, and GetDamage rolls between the level's min
 * and max damage. Fire jitters the aim by the level's divergence. Once cooldown_timer has reached
 * cooldown, it fires chargesCount shells between screen points below and above the target. Each
 * shell after the first spends one charge stored in PlayerPrefs.
 */
using UnityEngine;
using System;
 
public class ThrowingObjs : SocketWeapon {

	public ThrowingWeaponLevel[] levels;
    public float pixelRadius = 1f;
    public int chargesCount = 3;

	protected override void Start () {
		base.Start();

		if (PlayerPrefs.HasKey (this.transform.name + ".level")) {
			int level = PlayerPrefs.GetInt(this.transform.name + ".level");
			if (level >= 0 && level < levels.Length) {
				currentLevel = PlayerPrefs.GetInt (this.transform.name + ".level");
			} else {
				currentLevel = 0;
			}
		} else {
			currentLevel = 0;
		}
	}

	public override float GetDamage ()
	{

		if (currentLevel < 0 || currentLevel > levels.Length - 1) {
			currentLevel = 0;
		}
		return UnityEngine.Random.Range (levels [currentLevel].minDamage, levels [currentLevel].maxDamage);
	}

    public override void Fire(Transform location)
    {
        if (audio != null)
        {
            audio.Play();
        }        
        // Divergence is a fraction of y: y 2 with divergence 0.1 gives 1.8 to 2.2; an aim at y 0
        // gets no jitter.
        lookPosition = new Vector3(lookPosition.x, UnityEngine.Random.Range(lookPosition.y - lookPosition.y * levels[currentLevel].divergence,lookPosition.y + lookPosition.y * levels[currentLevel].divergence));

        transform.LookAt(lookPosition);


        if (cooldown_timer >= cooldown)
        {
            
            Vector3 scrPos = Camera.main.WorldToScreenPoint(lookPosition);

            float dist = Vector2.Distance(Camera.main.WorldToScreenPoint(transform.position), scrPos);

            // Half-spread is pixelRadius plus a third of the screen distance: 300 px away with
            // radius 1 gives ±101 px.
            Vector3 bottomVariant = new Vector3(scrPos.x, scrPos.y - (pixelRadius + dist / 3));
            Vector3 topVariant = new Vector3(scrPos.x, scrPos.y + (pixelRadius + dist / 3));

            for (int i = 0; i < chargesCount; i++)
            {
                // A missing key reads as 0.
                int charges = PlayerPrefs.GetInt(this.transform.name + ".charges");

                float dist_rate;
                if (chargesCount == 1) dist_rate = 1f;
                else dist_rate = (float)i / (chargesCount - 1);

                // With no charges stored, the single shell goes to the middle and the loop returns
                // after it.
                if (charges == 0) dist_rate = 0.5f;

                float drop_y = Mathf.Lerp(bottomVariant.y, topVariant.y, dist_rate);
                
                scrPos.y = drop_y;

                Vector3 lp = Camera.main.ScreenToWorldPoint(scrPos);

                GameObject shell = new GameObject();               
                
                # region FIRING
                shell.transform.position = this.transform.position;
                shell.transform.LookAt(lp);
                chargePower = 1;
                cooldown_timer = cooldown;

				Fire(shell.transform, this.transform.position, this.chargePrototype, this.GetDamage());//FIRING!

                Destroy(shell.gameObject);
                # endregion

                // The first shell is free; each later one spends a charge, and firing stops when
                // none are left.
                if (i != 0)
                {
                    charges--;  
                    PlayerPrefs.SetInt(this.transform.name + ".charges", charges);
                }
                if (charges == 0) return;
            }
        }
    }
}
