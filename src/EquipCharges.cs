/*
 * Picks which charge prototype the character's socket weapon fires, and runs a cooldown for it.
 * Activate handles an instant charge by swapping it into the SocketWeapon for one Attack call and
 * then restoring the old charge. Any other charge becomes the weapon's lasting choice, and the
 * Selection highlight moves to this slot among its siblings. Both paths then send OnChargesChange
 * to the Hero object. OnSkillCheck starts a cooldown whose length is the prototype's
 * Charge.chargeTime, and Update counts it down while fading the image in; OnPause and OnResume
 * freeze that countdown.
 */
using UnityEngine;

public class EquipCharges : Activatable {

    public Transform chargePrototype;
    public GameCharacter character;
    InventoryItem item;

    TextMesh label;
    Quiver quiver;
    Transform inventory;
    int chargesCount;

    float skillCooldown;
    float _skillCooldown;
    SpriteRenderer image;
    SpriteRenderer selection;
    bool started;

    private bool paused;

    void Start()
    {
        image = transform.FindChild("Image").GetComponent<SpriteRenderer>();
        selection = transform.FindChild("Selection").GetComponent<SpriteRenderer>();
        skillCooldown = chargePrototype.GetComponent<Charge>().chargeTime;
        _skillCooldown = 0;
        started = true;
    }

    public override void Activate()
    {
        // Activate can arrive before Unity has called Start, so the cached renderers and the
        // cooldown length are set up here on demand.
        if (!started)
            Start();

		if (chargePrototype.name == "FireArrow")
		{
			var animTransform = GameObject.Find("ItemCastAnim2");
			if (animTransform)
			{
				Destroy(animTransform);
			}
		}
		
        if (chargePrototype.GetComponent<Charge>().isInstant)
        {
            var weapon = character.GetComponentInChildren<SocketWeapon>();
            if (weapon)
            {
                var defaultCharge = weapon.chargePrototype;
                // The previous charge is put back right after Attack, so only that one call sees
                // the instant charge and the selected charge stays in place.
                weapon.chargePrototype = chargePrototype;
                character.Attack();
                weapon.chargePrototype = defaultCharge;
            }
        }
        else
        {
            // Only one sibling slot shows its Selection renderer: all are switched off before this
            // slot's is turned on.
            foreach (Transform tr in transform.parent)
            {
                if (tr.FindChild("Selection"))
                    tr.FindChild("Selection").GetComponent<SpriteRenderer>().enabled = false;
            }
            selection.enabled = true;
            var weapon = character.GetComponentInChildren<Weapon>();
            if (weapon && weapon is SocketWeapon)
                ((SocketWeapon)weapon).chargePrototype = chargePrototype;
        }
        GameObject.Find("Hero").SendMessage("OnChargesChange", SendMessageOptions.DontRequireReceiver);
    }

    void Update()
    {
        if (paused)
            return;
        
        if (_skillCooldown > 0)
        {
            _skillCooldown -= Time.deltaTime;

            var color = image.color;
            // Alpha rises linearly from 0.3 to 1.0 on a grey tint as the cooldown runs out; with
            // skillCooldown 2 and 1.5 s left, fraction is 0.25 and alpha is 0.475.
            var fraction = 1 - (_skillCooldown / skillCooldown);
            color.a = fraction * 0.7f + 0.3f;
            color.r = 0.4f;
            color.g = 0.4f;
            color.b = 0.4f;

            image.color = color;

            // While cooling down, the Selection object is deactivated here, but Activate only
            // toggles its renderer, so the two settings are separate.
            if (selection.gameObject.activeInHierarchy)
                selection.gameObject.SetActive(false);
        }
        else
        {
            if (!selection.gameObject.activeInHierarchy)
                selection.gameObject.SetActive(true);

            var col = image.color;
            // An image whose alpha is exactly 0 stays transparent instead of being reset to opaque
            // white.
            if (col.a != 0)
            {
                col.a = 1f;
                col.r = 1f;
                col.g = 1f;
                col.b = 1f;
                image.color = col;
            }
        }
    }

    void OnSkillCheck()
    {
        // Cooldown ready: the Hero is told a skill is used and the full cooldown restarts.
        if (_skillCooldown <= 0)
        {
            GameObject.Find("Hero").SendMessage("OnSkillUse", SendMessageOptions.DontRequireReceiver);
            _skillCooldown = skillCooldown;
        }
        else
            foreach (Transform tr in transform.parent)
                if (tr.name == "SkillSlot")
                {
                    // While the cooldown is still running, the sibling named SkillSlot is
                    // activated instead.
                    tr.GetComponent<EquipCharges>().Activate();
                    break;
                }
    }

    void OnPause()
    {
        paused = true;
    }

    void OnResume()
    {
        paused = false;
    }
}
