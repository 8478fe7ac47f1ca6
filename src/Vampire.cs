/*
 * An enemy that, in its normal form, moves left every teleportInterval seconds until its first
 * melee attack, and breaks into bats once it has lost hpToTransmute since the last break or its hp
 * is at or below hpToEscape. Update runs a staged sequence held in transmuteAnimationProcess,
 * transmuted and transmutationState: rise on screen, release bats, then either wait for bats to be
 * lost, call the rest back and descend into the normal form, or send every bat away and
 * deactivate. Bats live under the "Bats" child and count only while active, and helpers toggle the
 * body's colliders, sprites and effects around each stage.
 */
using UnityEngine;

public class Vampire : Enemy {

    public float teleportInterval;
    public int batsCount = 5;
    /// <summary>
    /// During the active phase, once this many or fewer bats are still active, the survivors are
    /// called back to the vampire's position.
    /// </summary>
    public int batsCountToReturn = 2;
    public float teleportRange;
    /// <summary>
    /// Damage since the last transmutation that starts the next one, measured against
    /// hpAfterTransmute; with hp 1000 and 300 here, transmutations start at 700 and then at 400.
    /// </summary>
    public float hpToTransmute;
    public Transform batPrototype;
    public float flyAnimationSpeed;
    /// <summary>
    /// At or below this hp a transmutation starts regardless of hpToTransmute, and if hp is still
    /// at or below it when the bats are released they escape instead of returning.
    /// </summary>
    public float hpToEscape = 200;
    public ParticleSystem cloudAnimationPrototype;
    public ParticleSystem teleportAnimationPrototype;
    public AudioClip blinkSound;
    public AudioClip transmuteSound;

    private SpriteRenderer[] sprites;
    private Transform batsContainer;
    /// <summary>
    /// True only while the vampire rises before its bats appear; Update checks it before
    /// transmuted.
    /// </summary>
    private bool transmuteAnimationProcess = false;
    private bool transmuted = false;
    private TransmutationState transmutationState;
    /// <summary>
    /// Active bat count recorded when an assemble order is sent, so a later, lower count shows that
    /// bats have started to go inactive.
    /// </summary>
    private int tempBatsCount;
    /// <summary>
    /// Only y is used: the relative height to descend back to in the Returning state.
    /// </summary>
    private Vector2 beforeTransmutePoint;
    private float _teleportIntervalTimer = 0.0f;
    float hpAfterTransmute;
    /// <summary>
    /// Set by the first melee attack and never cleared here; from then on the vampire stops
    /// teleporting.
    /// </summary>
    bool reachedHero = false;
    ParticleSystem cloudAnimation;
    ParticleSystem teleportAnimaton;
    Transform body;
    HpWatcher hpBar;
    
    public override void Start () {
        base.Start();

        lifeTime = 99999;

        animator = GetComponentInChildren<Animator>();
        sprites = GetComponentsInChildren<SpriteRenderer>();

        // Bats are parented under one "Bats" child, reused if the prefab already has it, so
        // GetBatsCount and AssembleBats can walk them and SetEffectsVisibility can skip them.
        if (transform.FindChild("Bats")) {
            batsContainer = transform.FindChild("Bats");
        }
        else {
            GameObject obj = new GameObject("Bats");
            obj.transform.parent = transform;
            batsContainer = obj.transform;
        }

        _teleportIntervalTimer = teleportInterval;
        hpAfterTransmute = hp;

        // Both particle systems are instances parented to the vampire and stay silent until a
        // transmutation or teleport uses them.
        cloudAnimation = InitCompontent(cloudAnimationPrototype) as ParticleSystem;
        cloudAnimation.enableEmission = false;
        teleportAnimaton = InitCompontent(teleportAnimationPrototype) as ParticleSystem;
        teleportAnimaton.enableEmission = false;
        // The "Sprite" child holds the colliders and projectiles toggled during transmutation and
        // is hidden while bats are out.
        body = transform.FindChild("Sprite");
        hpBar = GetComponentInChildren<HpWatcher>();

        global = GameObject.Find("global").GetComponent<Global>();
    }

    protected override void Update() {
        if(paused) {
            return;
        }

        if (global.state == GameState.Ended) {
            return;
        }

        // Rising stage: r.y drops by flyAnimationSpeed per frame and is clamped at 30; from 60
        // with speed 4 it goes 56, 52, ... 32, then 28 clamped to 30, and on the next frame the
        // bats are released.
        if (transmuteAnimationProcess) {
            RelativePositioning r = GetComponent<RelativePositioning>();
            if (r.y > 30) {
                r.y = r.y -= flyAnimationSpeed;

                if (r.y < 30) {
                    r.y = 30;
                }

            } else {    
                body.gameObject.SetActive(false);
                ReleaseBats();
                transmuted = true;
                // The hp check made here picks the phase: above hpToEscape the bats fight and
                // later return, otherwise they are all sent away and the vampire does not come
                // back.
                if (hp > hpToEscape) { 
                    transmutationState = TransmutationState.ActivePhase;
                }
                else {
                    // Each active bat gets its own random target with x at 10 and y between 0 and
                    // 3.
                    AssembleBats(new Vector2(10, 0), new Vector2(10, 3));
                    transmutationState = TransmutationState.Escaping;
                    tempBatsCount = GetBatsCount();
                }
                transmuteAnimationProcess = false;
                cloudAnimation.enableEmission = false;
            }
        } else if (transmuted) {
            switch (transmutationState) {
                case TransmutationState.ActivePhase:
                    if (GetBatsCount() <= batsCountToReturn) {
                        AssembleBats(transform.position);
                        transmutationState = TransmutationState.Assembling;
                        tempBatsCount = GetBatsCount();
                    }

                    break;
                case TransmutationState.Assembling:
                    // The first drop below the recorded count turns on the cloud and plays the
                    // sound; the enableEmission check stops both from repeating every frame.
                    if (GetBatsCount() < tempBatsCount) {
                        if (!cloudAnimation.enableEmission) {
                            cloudAnimation.enableEmission = true;
                            if(transmuteSound!=null) {
                                GameSound.Instance.Play(transmuteSound);
                            }
                        }
                    }

                    // With no active bats left, the vampire starts descending to the height it had
                    // before transmuting.
                    if (GetBatsCount() == 0) {
                        transmutationState = TransmutationState.Returning;
                        cloudAnimation.enableEmission  = true;
                    }

                    break;
                case TransmutationState.Returning:
                    RelativePositioning r = GetComponent<RelativePositioning>();

                    // Mirror of the rising stage: r.y grows by flyAnimationSpeed per frame,
                    // clamped to beforeTransmutePoint.y, and then everything hidden or disabled at
                    // the start is restored.
                    if (r.y < beforeTransmutePoint.y) {
                        r.y = r.y += flyAnimationSpeed;
                        if (r.y > beforeTransmutePoint.y) {
                            r.y = beforeTransmutePoint.y;
                        }

                    } else {
                        // Removing the component lets the next transmutation add a fresh one at
                        // the vampire's current screen position.
                        Object.Destroy(r);
                        SetSpriteAlpha(1);
                        SetEffectsVisibility(true);
                        body.gameObject.SetActive(true);
                        transmutationState = TransmutationState.Normal;
                        cloudAnimation.enableEmission = false;
                        transmuted = false;

                        _teleportIntervalTimer = teleportInterval;
                        SetCollidersState(true);
                    }

                    break;
                case TransmutationState.Escaping:
                    if (GetBatsCount() < tempBatsCount) {
                        if (!cloudAnimation.enableEmission) {
                            cloudAnimation.enableEmission = true;
                        }
                    }

                    if (GetBatsCount() == 0) {
                        // The escape ends only when every bat has gone inactive; tempBatsCount
                        // holds the count of bats sent off when the escape began.
                        gameObject.SetActive(false);
                    }
                    break;
            }

        } else  {
            if (!reachedHero) {
                if (_teleportIntervalTimer <= 0.0f) {
                    Teleport();
                    _teleportIntervalTimer = teleportInterval;
                } else {
                    _teleportIntervalTimer -= Time.deltaTime;
                }  
            }

            // A triggered transmutation replaces base.Update for this frame.
            if (hpAfterTransmute - hp >= hpToTransmute || hp <= hpToEscape) {
                transmuteAnimationProcess = true;
                // The screen position becomes percentages of screen size with y flipped; e.g.
                // pixel (400, 240) on an 800x600 screen gives x 50, y 40, so r.y is 60.
                Vector2 screenPos = Camera.main.WorldToScreenPoint(transform.position);
                screenPos = new Vector2(screenPos.x / Screen.width * 100, screenPos.y / Screen.height * 100);
                RelativePositioning r = gameObject.AddComponent<RelativePositioning>();
                r.x = screenPos.x;
                r.y = 100 - screenPos.y;
                beforeTransmutePoint.y = 100 - screenPos.y;
                r.destroyOnStart = false;

                cloudAnimation.enableEmission = true;
                // Moving the baseline here means the next trigger needs another hpToTransmute of
                // damage.
                hpAfterTransmute = hp;
                // The body's colliders stay off and its Charge objects are deactivated until the
                // Returning stage finishes.
                SetCollidersState(false);
                RemoveProjectiles();

                SetSpriteAlpha(0);
                SetEffectsVisibility(false);

                if (transmuteSound != null) {
                    GameSound.Instance.Play(transmuteSound);
                }

            } else {
                base.Update();
            }
            
        }
    }

    public override void Move() {
        base.Move();
    }

    /// <summary>
    /// Replaces the tint of each sprite found at Start with white at the given alpha; bats created
    /// later are not in that array.
    /// </summary>
    void SetSpriteAlpha(float a) {
        Color color = Color.white;
        color.a = a;

        foreach (SpriteRenderer s in sprites) {
            s.color = color;
        }
    }

    /// <summary>
    /// Inactive bats remain children of the container but are not counted.
    /// </summary>
    int GetBatsCount() {
        int count = 0;
        foreach (Transform t in batsContainer) {
            if (t.gameObject.activeInHierarchy) {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// No melee attack while transmuted; the first call that gets past that check sets reachedHero.
    /// </summary>
    public override void MeleeAttack() {
        if (transmuted) {
            return;
        }
        base.MeleeAttack();

        if (!reachedHero) {
            reachedHero = true;
        }
    }

    /// <summary>
    /// Moves left by teleportRange unless that would pass the hero's x, then lands on it; e.g. x
    /// 10, range 3, hero at 8: 10 - 3 = 7 &lt; 8, so range becomes 2 and x becomes 8. 50 particles
    /// are emitted before and after the move.
    /// </summary>
    void Teleport() {
        teleportAnimaton.Emit(50);
        if (blinkSound != null) {
            GameSound.Instance.Play(blinkSound);
        }

        GameObject heroContainer = GameObject.Find("ReduceHeroHpEvent");
        Vector2 heroPosition = heroContainer.transform.position;
        float range;
        if (transform.position.x - teleportRange < heroPosition.x) {
            range = transform.position.x - heroPosition.x;
        } else {
            range = teleportRange;
        }

        transform.position = new Vector2(transform.position.x - range, transform.position.y);

        teleportAnimaton.Emit(50);
    }

    /// <summary>
    /// Each call instantiates batsCount new bats at the vampire's position under the container.
    /// </summary>
    void ReleaseBats() {
        for (int i = 0; i < batsCount; i++) {
            Transform obj = Instantiate(batPrototype);
            obj.position = transform.position;
            obj.parent = batsContainer;

        }
    }

    /// <summary>
    /// Sends every active bat the same target; bats without an OnAssemble receiver are passed over.
    /// </summary>
    void AssembleBats(Vector2 point) {
        foreach(Transform t in batsContainer) {
            if (t.gameObject.activeInHierarchy) {
                t.SendMessage("OnAssemble", point, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Draws a separate random point inside the rectangle from minPoint to maxPoint for each child
    /// and sends it only to active ones.
    /// </summary>
    void AssembleBats(Vector2 minPoint, Vector2 maxPoint) {
        foreach (Transform t in batsContainer) {
            Vector2 point = new Vector2(Random.Range(minPoint.x, maxPoint.x), Random.Range(minPoint.y, maxPoint.y));
            if (t.gameObject.activeInHierarchy) { 
                t.SendMessage("OnAssemble", point, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Packs the point and a speed into an object array as the single message argument.
    /// </summary>
    void AssembleBats(Vector2 minPoint, Vector2 maxPoint, float speed) {
        foreach (Transform t in batsContainer) {
            Vector2 point = new Vector2(Random.Range(minPoint.x, maxPoint.x), Random.Range(minPoint.y, maxPoint.y));
            if (t.gameObject.activeInHierarchy) {
                t.SendMessage("OnAssemble", new object[] {point, speed}, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    void EscapeBats() {

    }

    /// <summary>
    /// Instantiates a copy of the given component's object at the vampire's position, parents it to
    /// the vampire and returns the new component.
    /// </summary>
    Component InitCompontent(Component prototype) {
        Component c = Instantiate(prototype);
        c.transform.position = transform.position;
        c.transform.parent = transform;
        return c;
    }

    /// <summary>
    /// Only colliders under the body are switched; bats and effects keep theirs.
    /// </summary>
    void SetCollidersState(bool state) {
        Collider2D[] colliders = body.GetComponentsInChildren<Collider2D>();
        foreach(Collider2D c in colliders) {
            c.enabled = state;
        }
    }

    void RemoveProjectiles() {
        Charge[] ps = body.GetComponentsInChildren<Charge>();
        foreach(Charge p in ps) {
            p.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Toggles particle systems on each direct child and its descendants, plus the hp bar, skipping
    /// the bats container and the cloud, which stays visible during the transmutation.
    /// </summary>
    void SetEffectsVisibility(bool value) {
        foreach(Transform t in transform) {
            if (t.name == "Bats") {
                continue;
            }

            if (t == cloudAnimation.transform) {
                continue;
            }

            ParticleSystem ps = t.GetComponent<ParticleSystem>();
            if (ps) {
                ps.gameObject.SetActive(value);
            }

            ParticleSystem[] childPS = t.GetComponentsInChildren<ParticleSystem>();
            foreach(ParticleSystem p in childPS) {
                p.gameObject.SetActive(value);
            }
        }


        if (hpBar) {
            hpBar.gameObject.SetActive(value);
        }
    }
}
