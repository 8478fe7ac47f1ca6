/*
 * Spawns a squad of allied knights with a banner, sized by the level saved under the object's name
 * plus ".level". Init builds the banner and knights and plays the sound. Update then checks every
 * two seconds and, once no knight is active, destroys this object and hides the banner.
 */
using UnityEngine;
using System.Collections.Generic;

public class KnightsHelp : MonoBehaviour {
  public KnightsLevel[] levels;
  public FallingBanner bannerPrototype;
  public AudioClip soundEffect;
  public Sprite bannerSprite;
  public Transform knightPrototype;
  public float knightsDistanceX;

  FallingBanner banner;
  int currentLevel;

  List<Transform> knights;
  void Start () {
    Init();
  }
	
  float _interval;
  float seconds = 2f;

  /// <summary>
  /// Counts down with deltaTime so the knight check runs about every two seconds rather than every
  /// frame.
  /// </summary>
  void Update () {
    if (_interval <= 0f)
    {
      if (GetActiveKnightsCount(knights) == 0) {
      Destroy(gameObject);
      banner.gameObject.SetActive(false);
      }
      _interval = seconds;
    }
    else
      _interval -= Time.deltaTime;
  }

  void Init () {
    _interval = seconds;
    Projectile projectile = GetComponent<Projectile>();
    if (projectile) {
      // A very large lifetime keeps a Projectile on this object from expiring while the knights
      // fight.
      projectile._lifeTime = 9999999f;
    }
    knights = new List<Transform>();
    banner = CreateBanner(bannerPrototype, bannerSprite);
    // The level key is built from this object's name, so objects with different names keep
    // separate levels.
    currentLevel = GetCurrentLevel(transform.name + ".level");
    CreateKnights(levels[currentLevel]);
    if (soundEffect != null) {
      GameSound.Instance.Play(soundEffect);
    }
  }

  /// <summary>
  /// Places the banner at (50, -10) by default. When an "Environment" object exists, it also
  /// removes CustomPhysics from this helper. If Environment's "Background" child has a
  /// LoopTranslate, the banner moves to x 10, its maxY is capped at 60 and it is drawn on the GUI
  /// layer behind order 0.
  /// </summary>
  FallingBanner CreateBanner (FallingBanner bannerPrototype, Sprite bannerSprite) {
    FallingBanner banner = Instantiate(bannerPrototype);
    banner.transform.name = bannerPrototype.transform.name;
    banner.GetComponent<SpriteRenderer>().sprite = bannerSprite;
    RelativePositioning relativePositioning = banner.GetComponent<RelativePositioning>();
    relativePositioning.x = 50;
    relativePositioning.y = -10;
    GameObject environment = GameObject.Find("Environment");
    if (environment) {
      if (GetComponent<CustomPhysics>()) {
        GameObject.Destroy(GetComponent<CustomPhysics>());
      }
      Transform background = environment.transform.FindChild("Background");
      if (background) {
        LoopTranslate loopTranslate = background.GetComponent<LoopTranslate>();
        if (loopTranslate) {
          relativePositioning.x = 10;
          banner.maxY = 60f;
          banner.GetComponent<SpriteRenderer>().sortingLayerName = "GUI";
          banner.GetComponent<SpriteRenderer>().sortingOrder = -1;
        }
      }
    }
    return banner;
  }

  int GetCurrentLevel (string keyName) {
    int result = 0;
    if (PlayerPrefs.HasKey(keyName)) {
      int storedKeyValue = PlayerPrefs.GetInt(keyName);
      // A missing or out-of-range stored level falls back to 0, so levels[currentLevel] stays in
      // bounds when levels is non-empty.
      if (storedKeyValue >= 0 && storedKeyValue < levels.Length) {
        result = PlayerPrefs.GetInt(keyName);
      }
    }
    return result;
  }

  void CreateKnights (KnightsLevel squadInfo) {
    // Knights line up leftward from x -10 at alternating heights. With knightsDistanceX 15 and
    // three knights they stand at (-10,70), (-25,75) and (-40,70).
    float positionX = -10f;
    float height = 70f;
    float height2 = height + 5;
    for (int i = 0; i < squadInfo.knightsCount; i++) {
      knights.Add(CreateKnight(positionX, i % 2 == 0 ? height : height2, squadInfo.knightHp));
      positionX -= knightsDistanceX;
    }
  }

  Transform CreateKnight (float posX, float posY, float hp) {
    Transform knight = Instantiate(knightPrototype);
    knight.transform.name = knightPrototype.transform.name;
    RelativePositioning relativePositioning = knight.GetComponent<RelativePositioning>();
    relativePositioning.x = posX;
    relativePositioning.y = posY;
    Ally ally = knight.GetComponent<Ally>();
    ally.hp = hp;
    return knight;
  }

  int GetActiveKnightsCount (List<Transform> knights) {
    int count = 0;
    foreach (Transform knight in knights) {
      // Destroyed knights test false through Unity's object comparison, so they count as gone just
      // like deactivated ones.
      if (knight && knight.gameObject.activeInHierarchy) {
        count++;
      }
    }
    return count;
  }
}
