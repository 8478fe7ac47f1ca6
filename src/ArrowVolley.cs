/*
 * Rains a volley of arrows from above the screen, fired from an object that also carries a Charge.
 * Start reads the level stored under the object's name, copies the hero's "Weapon" child to fire
 * through, and clones this object as a charge. Update releases one row every delay seconds until
 * volleyRows rows have fallen. It then destroys the object, the weapon copy and the clone. Each
 * row picks a random screen x and fires volleyColumns arrows fanned around it.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System;

[Serializable]
public class VolleyLevel : Level
{
	public float minDamage;
	public float maxDamage;
	public int volleyColumns = 5;
	public int volleyRows = 7;
	public float offset = 0.1f;
}

public class ArrowVolley : MonoBehaviour
{
    public AudioClip soundEffect;
    public VolleyLevel[] levels;
    private int currentLevel;
	private GameObject hero;
	private Weapon weapon;
	private Transform fromSkyCharge;
	private int rowsCount;
	private float _delay;
	/// <summary>
	/// Seconds between rows; _delay starts at 0, so the first row falls on the first Update.
	/// </summary>
	private float delay = 0.5f;

	void Start()
	{
        if (soundEffect != null)
        {
            GameSound.Instance.Play(soundEffect);   
        }

		currentLevel = 0;
		if (PlayerPrefs.HasKey(transform.name + ".level"))
		{
			int level = PlayerPrefs.GetInt(transform.name + ".level");
			if (level >= 0 && level < levels.Length)
			{
				currentLevel = PlayerPrefs.GetInt(transform.name + ".level");
			}
		}

		hero = GameObject.Find ("Hero");
		if (hero) {
			weapon = Instantiate (hero.transform.FindChild ("Weapon")).GetComponentInChildren<Weapon>();
			(weapon as SocketWeapon).chargePower = 0.6f;
			fromSkyCharge = Instantiate (this.transform);

			if (levels.Length > 0)
			{
				fromSkyCharge.GetComponent<Charge>().IncreasePower(UnityEngine.Random.Range(levels[currentLevel].minDamage, levels[currentLevel].maxDamage));
			}
			// Removed at once rather than at frame end, so the clone cannot start a volley of its
			// own.
			DestroyImmediate (fromSkyCharge.GetComponent<ArrowVolley>());
			rowsCount = levels [currentLevel].volleyRows;

			if (GetComponent<Rigidbody2D>())
			{
				GetComponent<Rigidbody2D>().gravityScale = 0;
			}
		}
	}

	void Update()
	{
		// With delay 0.5 and 7 rows, rows fall at about 0, 0.5, … 3.0 s, and the objects are
		// destroyed at the next expiry.
		if (_delay <= 0) {
			if (rowsCount > 0) {
				ReleaseRow ();
				_delay = delay;
				rowsCount--;
			} else {
				Destroy (this.gameObject);
				Destroy(weapon.gameObject);
				Destroy(fromSkyCharge.gameObject);
			}
		} else {
			_delay -= Time.deltaTime;
		}
	}

	void ReleaseRow()
	{
		// Fraction of screen width where this row is centred.
		float x = UnityEngine.Random.Range (0f, 1f);
		Vector3 pos = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width * x, Screen.height, 0));

		pos.z = 0;

		GameObject shell = new GameObject();
		shell.transform.position = pos;
		shell.transform.LookAt (new Vector3 (0, 0));

		for (int i = 0; i < levels[currentLevel].volleyColumns; i++) {
			// Column step is offset percent of screen width, centred by integer division: 5
			// columns give i - 2 = -2..2, so the middle arrow sits at the row's x, then everything
			// shifts 5 units left.
			float lp_x = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * x, 0, 0)).x + Screen.width * (levels[currentLevel].offset / 100f) * (i - levels[currentLevel].volleyColumns / 2) - 5;
			// Start height is randomised per arrow between 1 and 1.7 screen heights, above the top
			// edge.
			float lp_y = Camera.main.ScreenToWorldPoint(new Vector3(0, UnityEngine.Random.Range(1f,1.7f) * Screen.height, 0)).y;

			pos.x = lp_x;
			pos.y = lp_y;

			shell.transform.position = pos;

			Vector3 pos_look = new Vector3 (0, 0);
			// The aim point gets the same column step around x = 0, so the arrows keep their
			// spread as they fall.
			pos_look.x += Screen.width * (levels[currentLevel].offset / 100f) * (i - levels[currentLevel].volleyColumns / 2);
			
			shell.transform.LookAt(pos_look);

			Transform fromSkyCharge = Instantiate(this.transform);

			if (levels.Length > 0)
			{
				// Damage is rolled separately for each arrow.
				fromSkyCharge.GetComponent<Charge>().IncreasePower(UnityEngine.Random.Range(levels[currentLevel].minDamage, levels[currentLevel].maxDamage));
			}
			DestroyImmediate (fromSkyCharge.GetComponent<ArrowVolley>());

			weapon.Fire (shell.transform, pos_look, fromSkyCharge, 0, false);
		
			Destroy (fromSkyCharge.gameObject);
		}

		// The shell only carried the aim position and direction for Fire.
		Destroy (shell);
	}
}
