/*
 * Resolves a one-shot area blast when it starts: it may vibrate the device, gathers enemy
 * rigidbodies within the current level's radius in screen pixels, can narrow them to the nearest
 * one, and applies resisted damage to each. Effect templates under the child "Effects" are cloned
 * onto each hit enemy, or refresh a matching effect already there. Fire blasts then send OnIgnite
 * to the enemy's children. OnSetLevel must arrive before Start, which reads currentLevel once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class ExplosionPhysicsForce : MonoBehaviour
{
   public ExplosionLevel[] levels;
   public bool singleTarget;
   public int currentLevel;
   public bool destroyFlyingUnits;
   public AudioClip soundEffect;
   public bool enableVibro = true;

    public DamageType type = DamageType.Physic;

	void Start ()
    {
        if(enableVibro)
        {
            // A missing "Vibro" preference counts as 1, so vibration is on by default; any other
            // stored value turns it off.
            int vibroSettings = 1;
            if (PlayerPrefs.HasKey("Vibro"))
            {
                vibroSettings = PlayerPrefs.GetInt("Vibro");
            }

            if (vibroSettings == 1)
            {
                Handheld.Vibrate();
            }
        }

        Destroy(transform.parent.GetComponent<SpriteRenderer>());
        Destroy(transform.parent.GetComponent<Animator>());
        
        transform.parent.rotation = Quaternion.identity;

        // calculate radius in pixels
        float r = GameObject.Find("global").GetComponent<Global>().cellSize;        
        // cellSize is read as a percentage of screen width; e.g. a 1000 px screen and cellSize 8
        // give r = 80, so a cellRadius of 1.5 reaches 120 px.
        r = Screen.width * (r / 100);

        Vector3 p = Camera.main.WorldToScreenPoint(transform.position);

        // The 100-unit world circle only collects candidates; the real cut is the pixel test below
        // on the screen points of the collider transforms.
        var overlaps = Physics2D.OverlapCircleAll(transform.position, 100);
        List<Rigidbody2D> hits = new List<Rigidbody2D>();
        
        foreach (var h in overlaps)
        {
            if(h.attachedRigidbody != null)
            {
                if(!hits.Contains(h.attachedRigidbody))
                {
                    Vector3 c = Camera.main.WorldToScreenPoint(h.transform.position);

                    // Flying enemies found here die at once, whatever the pixel radius, and are
                    // skipped so they get no damage or effects.
                    if (destroyFlyingUnits && h.attachedRigidbody)
                    {
                        var e = h.attachedRigidbody.GetComponent<Enemy>();
                        if (e && e.movementType == MovementType.Flying)
                        {
                            e.Die();
                            continue;
                        }
                    }

                    if (Vector3.Distance(p, c) <= r * levels[currentLevel].cellRadius)
                    {
                        hits.Add(h.attachedRigidbody);
                    }
                }
            }
        }

        if(singleTarget)
        {
            Rigidbody2D target = null;
            float lDist = float.MaxValue;

            // Keeps the hit closest on screen; the strict comparison keeps the first of equal
            // distances, and with no hits the list stays empty.
            foreach (var h in hits)
            {
                Vector3 c = Camera.main.WorldToScreenPoint(h.position);
                var distance = Vector3.Distance(p, c);

                if(distance < lDist)
                {
                    target = h;
                    lDist = distance;
                }
            }

            if(target != null)
            {
                hits.Clear();
                hits.Add(target);
            }
        }

		Transform effectsPrefab = transform.FindChild("Effects");

        float damage = levels[currentLevel].explosionDamage;

		foreach (var h in hits)
        {
            Enemy e = h.GetComponent<Enemy>();
            if (e)
            {
                float res = 0;
                List<Resist> resists = new List<Resist>();
                resists.AddRange(e.GetComponentsInChildren<Resist>());
                foreach (Resist resist in resists)
                {
                    if (resist.type == type)
                    {
                        res += resist.value;
                    }
                }
                // Matching resist values add up to a fraction; e.g. damage 10 with resists 0.2 and
                // 0.3 deals 10 - 0.5*10 = 5.
                e.ReceiveDamage(damage - (res*damage));
                
                if(effectsPrefab)
				{
					for(int i = 0; i < effectsPrefab.childCount; i++)
					{
                        Transform effect = effectsPrefab.GetChild(i);
						Transform nEffect = Instantiate(effect);
						nEffect.gameObject.SendMessage("OnSetLevel", currentLevel, SendMessageOptions.DontRequireReceiver);
                        nEffect.gameObject.SendMessage("OnSetRange", levels[currentLevel].cellRadius, SendMessageOptions.DontRequireReceiver);
						// The clone takes the template's name, without the suffix Instantiate
						// adds, because the name is how an effect already on the enemy is found.
						nEffect.name = effect.name;

						bool exists = false;
						foreach(Transform t in e.transform)
						{
							if(t.name == nEffect.name)
							{
								exists = true;
								t.SendMessage("OnRefresh", SendMessageOptions.DontRequireReceiver);
								break;
							}
						}
						
						// A new effect is parented to the enemy, with the template's position used
						// as an offset, and moved 5 units toward negative z. A duplicate clone is
						// destroyed once the existing effect has had OnRefresh.
						if(!exists)
						{
							nEffect.parent = e.transform;
                            nEffect.position += e.transform.position;

                            nEffect.Translate(0, 0, -5);
						}
						else
						{
							Destroy(nEffect.gameObject);
						}
					}
				}

                // Если эффект огонь, то поджигаем эффекты на цели
                if (type == DamageType.Fire)
                {
                    // Runs after the effects are attached, so children added above also get
                    // OnIgnite.
                    foreach (Transform t in e.transform)
                    {
                        t.SendMessage("OnIgnite", SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }

		if(effectsPrefab)
		{
			for(int i = 0; i < effectsPrefab.childCount; i++)
			{
				// Templates are removed once every enemy has its clones.
				Destroy(effectsPrefab.GetChild(i).gameObject);
			}
		}

        if(soundEffect)
        {
            GameSound.Instance.Play(soundEffect);
        }

        Destroy(gameObject, 10);
	}

    public static void AddExplosionForce(Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius)
    {
        var dir = body.transform.position - explosionPosition;
        // Force falls off linearly with distance; e.g. distance 2 in radius 8 gives 0.75 of
        // explosionForce, directed outward.
        var wearoff = 1 - (dir.magnitude / explosionRadius);

        body.AddForce((dir.normalized * explosionForce * wearoff));
    }

    void OnSetLevel(object value)
    {
        currentLevel = System.Convert.ToInt32(value);

        // An out-of-range level falls back to 0, so levels needs at least one entry.
        if (currentLevel < 0 || currentLevel >= levels.Length)
            currentLevel = 0;

        Transform effectsPrefab = transform.FindChild("Effects");

        if (effectsPrefab)
        {
            foreach(Transform t in effectsPrefab)
            {
                t.gameObject.SendMessage("OnSetLevel", currentLevel, SendMessageOptions.DontRequireReceiver);
                t.gameObject.SendMessage("OnSetRange", levels[currentLevel].cellRadius, SendMessageOptions.DontRequireReceiver);
            }
        }

        foreach (Transform t in transform)
        {
            t.SendMessage("OnSetLevel", currentLevel, SendMessageOptions.DontRequireReceiver);
            t.SendMessage("OnSetRange", levels[currentLevel].cellRadius, SendMessageOptions.DontRequireReceiver);
        }
    }
}
