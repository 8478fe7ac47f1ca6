/*
 * Scales a sprite to the screen once, guarded by isAdapted, and other objects may call Start
 * directly. For a background, it drops SpriteSizing and resets the scale. It then stretches to the
 * camera view at aspect 1.7 and above, or otherwise scales uniformly to the width and creates two
 * black "Billet" bars above and below. For other sprites, it runs SpriteSizing and
 * RelativePositioning first and makes sure the "MainBackground" object has adapted. It then
 * shrinks by the share of screen height the bars leave free.
 */
using Achievements;
using UnityEngine;

/// <summary>
/// Scales sprites to the screen. Backgrounds stretch on about 16:9 and wider screens; narrower ones fit
/// the width and get black bars.
/// </summary>
public class AdaptImage : MonoBehaviour {

	public bool adaptWidth = true;
	public bool adaptHeight = true;

	/// <summary>
	/// Set at the end of Start, so repeated Start calls do nothing; setting it in the inspector
	/// skips adaptation entirely.
	/// </summary>
	public bool isAdapted = false;
	public bool isBackground = false;
    public bool longBackground = false;

	public void Start () {
		if(!isAdapted){
			if(isBackground){
				// 1. Remove sizing adjustments
				var spriteSizing = GetComponent<SpriteSizing>();

				if(spriteSizing)
				{
					Destroy(spriteSizing);
				 	// The scale is reset right away, so the bounds read below measure the sprite
				 	// without the size SpriteSizing gave it.
				 	transform.localScale = new Vector3(1,1,1);
				}

				// 2. Get sprite bounds
				var spriteRenderer = GetComponent<SpriteRenderer>();
                var spriteBounds = spriteRenderer.bounds;

                // The cast avoids integer division: 1440/1080 gives 1.33 instead of 1, which takes
                // the fit-to-width path.
                var aspectRatio = (float)Screen.width/Screen.height;
                // Aspect 1.7 and above, for example 1920/1080 = 1.78 or 2160/1080 = 2, is stretched to
                // fill; narrower ratios keep proportions.
                if (aspectRatio >= 1.7f)
                {
                    SetFullSize(spriteBounds);
                }
                else
                {
                    FitToWidth(spriteBounds);
                }
			}
            else
                {
                if(GetComponent<SpriteSizing>())
                    {
                    // Called directly so whatever SpriteSizing applies happens before this
                    // object's localScale is read and multiplied below.
                    GetComponent<SpriteSizing>().Start();
                    }
                
                var relativePositioning = GetComponent<RelativePositioning>();
                // Started here only if it is enabled and has not started yet, so its placement is
                // in effect before the billet scaling.
                if ((relativePositioning != null) && (!relativePositioning.started) && (relativePositioning.enabled == true))
                        {
                        relativePositioning.Start ();
                        }
                
                    //Check main background
                GameObject mainBackground = GameObject.FindGameObjectWithTag ("MainBackground");
                if (mainBackground)
                {
                    var mainBackgroundAdapter = mainBackground.GetComponent<AdaptImage> ();
                    if (mainBackgroundAdapter && !mainBackgroundAdapter.isAdapted)
                        {
                            // Adapting the main background first creates its billets when the
                            // screen is narrow, so the Find("Billet") below can see them.
                            mainBackgroundAdapter.Start ();
                        }
                    }

                GameObject billet = GameObject.Find ("Billet");
                if (billet)
                {
                    float billetScreenHeight = RelativePositioning.BoundsToScreenRect(billet.transform.GetComponent<SpriteRenderer>().bounds).height;
                    // One bar's pixel height is doubled for top and bottom. With Screen.height
                    // 1080 and a 90 px bar, the factor is (1080 − 180) / 1080 ≈ 0.833.
                    float scaleFactor = (Screen.height - billetScreenHeight * 2) / Screen.height;
                    // Keeps the current x and y for the axes that are not adapted and forces z to
                    // 1.
                    var newScale = new Vector3(transform.localScale.x, transform.localScale.y, 1);
                    if (adaptWidth)
                    {
                        newScale.x *= scaleFactor;
                    }
                    if (adaptHeight)
                    {
                        newScale.y *= scaleFactor;
                    }
                    transform.localScale = newScale;
                }
                }
			
			isAdapted = true;
		}
	}

    void Update () {
    }

    private void SetFullSize(Bounds bounds)
		{
			if (longBackground) {
				// orthographicSize × 2 is the view height in world units. With size 5 at
				// 1920×1080, the target is 10 × 17.78, so a 20 × 10 sprite gets scale (0.889, 1),
				// stretching it to fill without bars.
				float targetheight = float.Parse((Camera.main.orthographicSize * 2.0).ToString ());
				float targetwidth = targetheight * Screen.width / Screen.height;

				transform.localScale = new Vector3 (targetwidth / bounds.size.x,
													targetheight / bounds.size.y, 1);
			} else {
				float targetheight = float.Parse((Camera.main.orthographicSize * 2.0).ToString ());
				float targetwidth = targetheight * Screen.width / Screen.height;

				transform.localScale = new Vector3 (targetwidth / bounds.size.x,
													targetheight / bounds.size.y, 1);
			}
		}

		private void FitToWidth(Bounds bounds)
		{

			// Counted before the new bars exist, so it reflects only billets already in the scene.
			int billetCount = GameObject.FindGameObjectsWithTag("Billet").Length;

			float targetheight = float.Parse((Camera.main.orthographicSize * 2.0).ToString());
			float targetwidth = targetheight * Screen.width / Screen.height;

			// Both axes use the width ratio to keep proportions. With size 5 at 1440×1080, the
			// target width is 13.33, so a 17.78 × 10 sprite gets scale 0.75.
			transform.localScale = new Vector3(targetwidth / bounds.size.x,
				targetwidth / bounds.size.x, 1);

			// The share of view height the scaled sprite covers: 0.75 × 10 / 10 = 0.75. Each bar
			// then gets half the rest, (1 − 0.75) / 2 = 0.125.
			float billetHeight = transform.localScale.y * bounds.size.y / targetheight;
			float billetRealHeight = (1 - billetHeight) / 2;

			GameObject smallBilletObject = new GameObject();
			smallBilletObject.tag = "Billet";
			smallBilletObject.name = "Billet";
            SpriteRenderer smallBillet = smallBilletObject.AddComponent<SpriteRenderer>();
			smallBillet.sprite = Resources.Load<Sprite>("Textures/black");
			smallBillet.sortingLayerName = "Billet";
			SpriteSizing smallSpriteSizing = smallBilletObject.AddComponent<SpriteSizing>();
			smallSpriteSizing.width = 200;
			// SpriteSizing takes the height share times 100, so 0.125 becomes 12.5, with a width
			// of 200.
			smallSpriteSizing.height = billetRealHeight * 100;
			RelativePositioning smallRelativePositioning = smallBilletObject.AddComponent<RelativePositioning>();
			if (billetCount % 2 != 0)
				billetCount--;				//in 2D mode, we need even numbers
			// An odd count is lowered to even first. With three existing billets, the count
			// becomes 2 and x = 50 + 100 × 2 / 2 = 150; with none, x = 50.
			smallRelativePositioning.x = 50 + 100 * billetCount / 2;
			// The first bar is centred half its height from the bottom, at 6.25 for a 12.5 bar;
			// the clone below is placed at 100 − 6.25 = 93.75.
			smallRelativePositioning.y = billetRealHeight * 50;

			// Cloned after configuration, so the copy carries the same sprite, sizing and x
			// position; only its y is changed afterwards.
			GameObject smallBilletObject2 = Instantiate(smallBilletObject);
			smallBilletObject2.tag = "Billet";
			smallBilletObject2.GetComponent<RelativePositioning>().y = 100 - billetRealHeight * 50;
			smallBilletObject2.name = "Billet";

			// Started explicitly so both bars are sized and placed in this same call, before the
			// non-background sprites read their height.
			smallSpriteSizing.Start();
			smallRelativePositioning.Start();
			smallBilletObject2.GetComponent<RelativePositioning>().Start();
			smallBilletObject2.GetComponent<SpriteSizing>().Start();
		}
}
