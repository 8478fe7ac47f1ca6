/*
 * Casts a stored consumable when its inventory button is dragged and released. Drop keeps the
 * button right of 22% of the screen width and starts DelayedDrop. DelayedDrop resets the active
 * weapon's cooldown, spends one unit of the item's PlayerPrefs count and launches a hidden
 * projectile from above the hero toward the release point. Start must run first, because it fixes
 * the rest position, the item and its count key.
 */
using UnityEngine;
using System.Collections;

public class CastItem : DropScript {

	private GameObject hero;
	private Weapon weapon;
	private Transform item;
	private Vector2 startPos;
	private Vector2 targetPos;
	private float elapsedTime;
	private Vector2 buttonStartPos;
	private Global globalData;
	private string keyName;
	private bool visible;
	public bool checkDistance = true;

	void Start () {
		buttonStartPos = transform.position;
		item = GetComponent<ItemReference>().item;
		keyName = UpdateKeyPath(item);
		Projectile itemProjectile = item.GetComponent<Projectile>();
		if ( itemProjectile && itemProjectile.isInstant ) checkDistance = false;
		startPos = new Vector2(0, 0);
	}

	public override void Drop() {
		Vector2 screenPos = Camera.main.WorldToScreenPoint(transform.position);
		// For example, x 100 on a 1000-pixel screen becomes 220.
		if ( screenPos.x / Screen.width < 0.22f ) {
			screenPos.x = Screen.width * 0.22f;
			transform.position = Camera.main.ScreenToWorldPoint(screenPos);
		}
		StartCoroutine(DelayedDrop());
	}

	private IEnumerator DelayedDrop() {
		GameObject itemCastAnim = GameObject.Find("ItemCastAnim");
		if ( itemCastAnim ) Destroy(itemCastAnim);

		hero = GameObject.Find("Hero");
		// The first active child under Hero/Weapon supplies the projectile's rotation.
		foreach ( Transform currWeapon in hero.transform.FindChild("Weapon") ) {
			if ( currWeapon.gameObject.activeInHierarchy ) {
				weapon = currWeapon.GetComponent<Weapon>();
				weapon.ResetCooldown();
				break;
			}
		}

		// A release within 0.4 units of the rest position casts nothing, unless checkDistance is
		// off.
		if ( Vector2.Distance(buttonStartPos, transform.position) > 0.4f || !checkDistance ) {
			if ( GetItem() ) {
				// (0,0) marks an unset start point; it is computed once, at the hero's x and a
				// RelativePositioning height of 70, then reused.
				if ( startPos.x == 0 && startPos.y == 0 ) {
					GameObject temp = new GameObject();
					temp.AddComponent<RelativePositioning>().y = 70;
					temp.GetComponent<RelativePositioning>().Start();
					temp.transform.position = new Vector3(hero.transform.position.x, temp.transform.position.y);
					startPos = temp.transform.position;
				}
				targetPos = transform.position;
				elapsedTime = 0;

				if ( Achievements.AchievementsController.Instance != null ) {
					Achievements.AchievementsController.Instance.OnEvent("OnPotionUsed", null);
				}

				Transform projectile = Instantiate(item, startPos, weapon.transform.rotation) as Transform;
				projectile.name = item.name;
				projectile.gameObject.GetComponent<Charge>().IgnoreSelfCollisions();
				projectile.gameObject.layer = 13;

				Color color = Color.white;
				color.a = 0;
				// The projectile starts invisible with gravity held at zero for 0.3 seconds, and
				// then OnThrow receives the start and target points.
				projectile.GetComponent<SpriteRenderer>().color = color;

				Sprite projectileSprite = null;
				if ( projectile.GetComponent<SpriteRenderer>() ) {
					projectileSprite = projectile.GetComponent<SpriteRenderer>().sprite;
				}
				if ( projectileSprite ) {
					hero.SendMessage("OnCasting", projectileSprite, SendMessageOptions.DontRequireReceiver);
				}

				if ( projectile.GetComponent<Rigidbody2D>() ) {
					projectile.GetComponent<Rigidbody2D>().gravityScale = 0;
				}
				yield return new WaitForSeconds(0.3f);
				if ( projectile.GetComponent<Rigidbody2D>() ) {
					projectile.GetComponent<Rigidbody2D>().gravityScale = 1;
				}
				projectile.SendMessage("OnThrow", new object[]{startPos, targetPos}, SendMessageOptions.DontRequireReceiver);
			}
		}

		// The hero gets OnDrop whether or not anything was cast.
		if ( GameObject.Find("Hero") ) {
			GameObject.Find("Hero").SendMessage("OnDrop", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// A missing key is saved as 0 and counts as none.
	/// </summary>
	private bool GetItem() {
		if ( PlayerPrefs.HasKey(keyName) ) {
			int count = PlayerPrefs.GetInt(keyName);
			if ( count > 0 ) {
				count--;
				PlayerPrefs.SetInt(keyName, count);
				return true;
			}
			return false;
		}
		PlayerPrefs.SetInt(keyName, 0);
		return false;
	}

	void Update () {
	}

	/// <summary>
	/// With temporary items the key becomes .tempCount, and that count is reset to 0 whenever the
	/// key is built, including on item updates.
	/// </summary>
	private string UpdateKeyPath(Transform item) {
		string key = item.name + ".count";
		if ( GameObject.Find("global") ) {
			globalData = GameObject.Find("global").GetComponent<Global>();
		}
		if ( globalData && globalData.useTempItems ) {
			key = item.name + ".tempCount";
			PlayerPrefs.SetInt(key, 0);
		}
		return key;
	}

	private void OnUpdateItemRef(Transform item) {
		this.item = item;
		keyName = UpdateKeyPath(item);
	}

	private void OnUpdateItemReference() {
		Transform reference = null;
		if ( GetComponent<ItemReference>() ) {
			reference = GetComponent<ItemReference>().item;
		}
		if ( reference != null ) OnUpdateItemRef(reference);
	}

}
