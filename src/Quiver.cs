/*
 * Quiver tracks a weapon's loaded shots and the stock of charges behind them, and it refills one
 * shot at a time after a pause. Each unpaused frame, CheckCharges reloads the stock from
 * PlayerPrefs under a key chosen by Global.useTempItems and by whether the equipped charge is the
 * first entry in chargesSet. Update then waits out a delay that restarts whenever currentAmmo
 * changes, and after that adds shots at a fixed interval. DecrementCharges is the firing side: it
 * lowers the loaded ammo and the saved count.
 */
using UnityEngine;

public class Quiver : MonoBehaviour
{
	public int maxAmmo;
	public int currentAmmo;
	public float reload;
	public float reloadDelay;
	public bool autoDecreaseCount = true;

	/// <summary>
	/// This holds the last currentAmmo that Update saw; a mismatch means a shot or an outside
	/// change happened, and it restarts the delay.
	/// </summary>
	private float _currentAmmo;
	private float reloadDelayTimer;
	private float reloadTimer;
	private bool reloading;

	/// <summary>
	/// count is the charge stock; -1 means unlimited, and Reload never decrements it.
	/// </summary>
	public int count;

	private bool paused;
	private Global global;
	private string keyPath;
	private string keySuffix;

	private SocketWeapon weapon;

	private void Start()
	{
		weapon = this.GetComponent<SocketWeapon>();
		_currentAmmo = currentAmmo;
		reloadDelayTimer = reloadDelay;
		reloadTimer = 0;

		global = GameObject.Find("global").GetComponent<Global>();
		if (global.useTempItems) {
			keyPath = transform.name + ".tempCharges";
			keySuffix = ".tempCount";
		} else {
			keyPath = transform.name + ".charges";
			keySuffix = ".count";
		}
		CheckCharges ();
	}

	public void Update()
	{
		if (paused) {
			return;
		}

		CheckCharges ();

		if (currentAmmo != maxAmmo && !reloading)
		{
			// Example: with reloadDelay 1, reload 0.5 and 1 of 3 ammo, reloading starts after 1 s
			// with no shots. The next frame adds a shot because reloadTimer starts at 0, and
			// another follows 0.5 s later.
			if (count > 0 || count == -1)
			{
				if (_currentAmmo != currentAmmo)
				{
					reloadDelayTimer = reloadDelay;
					_currentAmmo = currentAmmo;
				}

				reloadDelayTimer-=Time.deltaTime;

				if (reloadDelayTimer <= 0)
				{
					_currentAmmo = currentAmmo;
					reloadDelayTimer = reloadDelay;
					reloading = true;
				}
			}
		}

		if (reloading)
		{
			// A shot, or a change made by CheckCharges, during reloading cancels it and sends
			// Update back to the delay phase.
			if (_currentAmmo != currentAmmo)
			{
				reloading = false;
				reloadDelayTimer = reloadDelay;
				return;
			}

			reloadTimer-=Time.deltaTime;
			if (reloadTimer <= 0)
			{
				if (Reload())
				{
					_currentAmmo = currentAmmo;
					reloadTimer = reload;
				}
				else
				{
					reloading = false;
					reloadDelayTimer = reloadDelay;
				}
			}
		}


	}

	private bool Reload()
	{
		// A finite count must be above 1 for a shot to be added, and each added shot takes one
		// from count.
		if (count > 1 || count == -1)
		{
			if (currentAmmo != maxAmmo) {	
				if (count > 1) {
					count--;
				}
				currentAmmo++;
				return true;
			}
		}

		return false;
	}

	private void CheckCharges()
	{
		if (weapon == null)
		{
			return;
		}

		if (weapon.chargePrototype != null && weapon.chargesSet != null && weapon.chargesSet.Length > 0 && weapon.chargePrototype.name == weapon.chargesSet[0].name)
		{
			if (PlayerPrefs.HasKey(keyPath)) {
				if (transform.name=="Simple bow" && weapon.chargePrototype.name == weapon.chargesSet[0].name) {
					count = -1;
				} else {
					count = PlayerPrefs.GetInt (keyPath);
				}
				// The stock overwrites loaded ammo only when it is 0 to 2, so a larger stock
				// leaves currentAmmo as it is.
				if (count<3 && count>=0 && count!=-1) {
					currentAmmo = count;
				}
			} 
			else {
				if (transform.name=="Simple bow" && weapon.chargePrototype.name == weapon.chargesSet[0].name) {
					count = -1;
				} else {
					count = 0;
				}
				if (autoDecreaseCount) {
					PlayerPrefs.SetInt (keyPath, count);
				}
			}
		} 
		else if (PlayerPrefs.HasKey(weapon.chargePrototype.name + keySuffix)) {

			count = PlayerPrefs.GetInt (weapon.chargePrototype.name + keySuffix);
			if (count<3 && count>=0) {
				currentAmmo = count;
			}
		} else {
			
			count = 0;
			if (autoDecreaseCount) {
				PlayerPrefs.SetInt (weapon.chargePrototype.name + keySuffix, count);
			}
		}
	}

	public void DecrementCharges()
	{
		currentAmmo--;
		// For this named bow firing SimpleArrow no saved stock is kept, so only the loaded ammo
		// drops.
		if (transform.name=="Simple bow" && weapon.chargePrototype.name == "SimpleArrow") {
			return;
		} 
		if (weapon.chargePrototype.name == weapon.chargesSet[0].name) {
			if (autoDecreaseCount) {
				PlayerPrefs.SetInt (keyPath, PlayerPrefs.GetInt (keyPath) - 1);
			}
		} else {
			if (autoDecreaseCount) {
				PlayerPrefs.SetInt (weapon.chargePrototype.name + keySuffix, PlayerPrefs.GetInt (weapon.chargePrototype.name + keySuffix) - 1);
			}
		}
	}

	private void OnPause()
	{
		paused = true;
	}

	private void OnResume()
	{
		paused = false;
	}
}
