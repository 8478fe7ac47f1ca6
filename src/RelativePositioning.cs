/*
 * Places and scales a GameObject by percentages of the screen, or of another object's on-screen
 * rectangle, and converts the result through Camera.main into world space. Start first runs the
 * layout of relativeObject's own RelativePositioning or SpriteSizing, and in play mode the
 * AdaptImage on "Background", so that anything it measures is already laid out. It then sets
 * position and scale, and removes itself if destroyOnStart is set. Update repeats the work when a
 * percentage field differs from its cached copy, and for position on every frame in play mode. In
 * the editor it can instead read percentages back from the transform. Static SetPos overloads
 * apply the same mapping to any object.
 */
using UnityEngine;

/// <summary>
/// Start and Update also run in the editor, so the layout shows without entering play mode.
/// Application.isPlaying branches separate the two modes.
/// </summary>
[ExecuteInEditMode]

public class RelativePositioning : MonoBehaviour 
{

	/// <summary>
	/// Positions are measured against the screen rectangle of this object's Renderer bounds. This
	/// object must have a Renderer. When it is null, the whole screen is used.
	/// </summary>
	public GameObject relativeObject;
    
    /// <summary>
    /// In the editor this makes Update derive x, y and z from the current transform instead of
    /// moving the transform.
    /// </summary>
    public bool syncTransform;
    public bool enableRelativePosition = true;


	/// <summary>
	/// Each lock keeps that world axis at the value the transform had before the new position was
	/// applied.
	/// </summary>
	public bool lockX, lockY, lockZ;
	/// <summary>
	/// x is a percentage from the left edge and y a percentage from the top edge, so 0 is the top
	/// and 100 the bottom. z becomes camera depth as 10 + z * 0.1.
	/// </summary>
	public float x, y, z;


    public bool enableRelativeSizing;


    /// <summary>
    /// isSquare scales all three axes from width alone. Otherwise width and height set the x and y
    /// scale, and length is used as the z scale unchanged.
    /// </summary>
    public bool isSquare;
	public float width, height;
    public float length = 1;

    /// <summary>
    /// When false, the billet strips are ignored and the full screen height is used.
    /// </summary>
    public bool allowBillets = true;
    public bool destroyOnStart = true;

    /// <summary>
    /// These hold the values last applied. Update compares against them to skip recomputing when
    /// nothing changed.
    /// </summary>
    float _x, _y, _z;
    float _width, _height, _length;

    [HideInInspector]
    public bool started = false;

    /// <summary>
    /// This is public so dependent objects can force this layout before their own, as this method
    /// does for relativeObject. It reruns the full layout on every call and does not consult
    /// started.
    /// </summary>
    public void Start()
    {
        if (relativeObject)
        {
            // The reference object is laid out first because its bounds and position feed the
            // rectangle used below.
            RelativePositioning relativePositioning = relativeObject.GetComponent<RelativePositioning>();
            if (relativePositioning)
            {
                relativePositioning.Start();
            }
            SpriteSizing spriteSizing = relativeObject.GetComponent<SpriteSizing>();
            if (spriteSizing)
            {
                spriteSizing.Start();
            }
        }

        // Relative positioning
        if (enableRelativePosition)
        {
            if (syncTransform)
            {
            }


            Vector3 initialPos = transform.position;
            Vector3 pos = new Vector3();
            // Only play mode starts AdaptImage and considers billets. In the editor the plain
            // screen mapping is used.
            if (Application.isPlaying)
            {
                if (name != "Background" && name != "Billet")
                {
                    GameObject background = GameObject.Find("Background");
                    if (background)
                    {
                        AdaptImage adapt = background.GetComponent<AdaptImage>();
                        if (adapt)
                        {
                            adapt.Start();
                        }
                    }
                }


                initialPos = transform.position;
                pos = new Vector3();

                // Objects named Billet or Background are never offset by billets, even when a
                // Billet object exists.
                if ((GameObject.Find("Billet") && name != "Billet" && name != "Background" && allowBillets))
                {
                    GameObject billet = GameObject.Find("Billet");
                    // This is the billet's height in pixels, taken from its sprite bounds, so
                    // Billet must carry a SpriteRenderer.
                    float billetHeight = BoundsToScreenRect(billet.transform.GetComponent<SpriteRenderer>().bounds).height;

                    if (relativeObject)
                    {
                        Bounds bounds = relativeObject.GetComponent<Renderer>().bounds;
                        Rect _rect = BoundsToScreenRect(bounds);

                        Vector3 relativeScreenPos = Camera.main.WorldToScreenPoint(relativeObject.transform.position);

                        // This is the bottom-left corner of the reference rectangle, treating the
                        // object's pivot as the rectangle's center.
                        Vector3 rectRelativePos = new Vector3(relativeScreenPos.x - _rect.width / 2, relativeScreenPos.y - _rect.height / 2);
                        // x runs right from the rectangle's left edge and y runs down from its top
                        // edge. Example: a 200x100 rect with its bottom-left at (300, 400), with
                        // x=50 and y=25, gives screen point (400, 475).
                        pos = new Vector3(rectRelativePos.x + _rect.width * (x / 100), rectRelativePos.y + _rect.height * ((100 - y) / 100), 10 + z * 0.1f);
                    }
                    else
                    {
                        // y maps into the band between a strip of billet height at the top and one
                        // at the bottom. Example: with a 1000 px screen and billetHeight 100, y=0
                        // gives 800 + 100 = 900 and y=100 gives 100.
                        pos = new Vector3(Screen.width * (x / 100), (Screen.height - billetHeight * 2) * ((100 - y) / 100) + billetHeight, 10 + z * 0.1f);
                    }


                }
                else
                {
                    if (relativeObject)
                    {
                        Bounds bounds = relativeObject.GetComponent<Renderer>().bounds;
                        Rect _rect = BoundsToScreenRect(bounds);

                        Vector3 relativeScreenPos = Camera.main.WorldToScreenPoint(relativeObject.transform.position);

                        Vector3 rectRelativePos = new Vector3(relativeScreenPos.x - _rect.width / 2, relativeScreenPos.y - _rect.height / 2);
                        pos = new Vector3(rectRelativePos.x + _rect.width * (x / 100), rectRelativePos.y + _rect.height * ((100 - y) / 100), 10 + z * 0.1f);
                    }
                    else
                    {
                        // Example: on a 1920x1080 screen, x=50 and y=25 give screen point (960,
                        // 810).
                        pos = new Vector3(Screen.width * (x / 100), Screen.height * ((100 - y) / 100), 10 + z * 0.1f);
                    }
                }
            }
            else
            {
                if (relativeObject)
                {
                    Bounds bounds = relativeObject.GetComponent<Renderer>().bounds;
                    Rect _rect = BoundsToScreenRect(bounds);
                    
                    Vector3 relativeScreenPos = Camera.main.WorldToScreenPoint(relativeObject.transform.position);

                    Vector3 rectRelativePos = new Vector3(relativeScreenPos.x - _rect.width / 2, relativeScreenPos.y - _rect.height / 2);
                    pos = new Vector3(rectRelativePos.x + _rect.width * (x / 100), rectRelativePos.y + _rect.height * ((100 - y) / 100), 10 + z * 0.1f);
                }
                else
                {
                    pos = new Vector3(Screen.width * (x / 100), Screen.height * ((100 - y) / 100), 10 + z * 0.1f);
                }
            }
            
            
            // The z of pos is the distance in front of the camera, so 10 + z * 0.1 sets the depth
            // of the world point.
            pos = Camera.main.ScreenToWorldPoint(pos);
            
            
            // Locked axes are restored from initialPos, which was read before any move, so a
            // locked axis keeps its editor-placed value.
            if (lockX)
            {
                pos.x = initialPos.x;
            }
            if (lockY)
            {
                pos.y = initialPos.y;
            }
            if (lockZ)
            {
                pos.z = initialPos.z;
            }

            gameObject.transform.position = pos;


            // The applied values are cached so that Update does not redo this work until a field
            // changes.
            _x = x;
            _y = y;
            _z = z;
        }



        // Relative sizing
        if (enableRelativeSizing)
        {
            // Sizing shrinks the usable height by two billet heights, in the same cases as
            // positioning.
            float width = Screen.width;
            float height = Screen.height;
            // Unlike positioning, this shrink also applies in edit mode, as long as both
            // Background and Billet exist.
            if (allowBillets && name != "Background" && name != "Billet")
            {
                GameObject background = GameObject.Find("Background");
                if (background)
                {
                    if (Application.isPlaying)
                    {
                        AdaptImage adapt = background.GetComponent<AdaptImage>();
                        if (adapt)
                        {
                            adapt.Start();
                        }
                    }

                    GameObject billet = GameObject.Find("Billet");
                    if (billet)
                    {
                        Rect _billetRect = BoundsToScreenRect(billet.transform.GetComponent<SpriteRenderer>().bounds);
                        height -= _billetRect.height * 2;
                    }
                }
            }

            // This is the orthographic view height in world units, twice orthographicSize.
            float viewHeight = float.Parse((Camera.main.orthographicSize * 2.0).ToString());

            // size is viewHeight multiplied by the width/height ratio. A billet-reduced height
            // makes it larger. Example: viewHeight 10 on 1920x1080 gives 17.78, and width=50 then
            // gives an x scale of about 8.89.
            float size = viewHeight * width / height;
            if(isSquare)
            {
                transform.localScale = new Vector3(size * (this.width / 100), size * (this.width / 100), size * (this.width / 100));
            }
            else
            {
                // The height percentage is taken of the full view height, not the billet-reduced
                // one.
                transform.localScale = new Vector3(size * (this.width / 100), viewHeight * (this.height / 100), length);
            }


            _width = this.width;
            _height = this.height;
            _length = this.length;
        }

        // In play mode the component is removed after its first layout unless destroyOnStart is
        // false.
        if (Application.isPlaying && destroyOnStart)
        {
            Destroy(this);
        }

        started = true;
	}

    void Update()
    {
        if (enableRelativePosition)
		{
			// Вычисляем кооринаты через транс
			if(syncTransform && Application.isEditor)
			{
				// This inverts the whole-screen mapping and ignores relativeObject and billets.
				// Example: a screen y of 810 on 1080 gives 75%, and (75 - 100) * -1 = 25.
				Vector3 relativePosition = Camera.main.WorldToScreenPoint(transform.position); 
				
				x = relativePosition.x * 100 / Screen.width;
				y = (relativePosition.y / Screen.height * 100 - 100) * -1;

				// This inverts 10 + z * 0.1.
				z = (relativePosition.z - 10) * 10;
				
				_x = x;
				_y = y;
				_z = _z;

				
			}
			
			
			
            // In the editor this runs only after a field is edited. In play mode it runs every
            // frame.
            if (_x != x || _y != y || _z != z || Application.isPlaying) 
            {
                Vector3 initialPos = transform.position;
                Vector3 pos = new Vector3();

                if (relativeObject)
                {
                    Bounds bounds = relativeObject.GetComponent<Renderer>().bounds;
                    Rect _rect = BoundsToScreenRect(bounds);

                    Vector3 relativeScreenPos = Camera.main.WorldToScreenPoint(relativeObject.transform.position);

                    Vector3 rectRelativePos = new Vector3(relativeScreenPos.x - _rect.width / 2, relativeScreenPos.y - _rect.height / 2);
                    pos = new Vector3(rectRelativePos.x + _rect.width * (x / 100), rectRelativePos.y + _rect.height * ((100 - y) / 100), 10 + z * 0.1f);
                }
                else
                {
                    // In play mode y maps into the band between the bars, as in Start.
                    float billetHeight = 0;
                    // Outside play mode, or for Billet or Background, billet is null and
                    // billetHeight stays 0. The formula below then reduces to the plain screen
                    // mapping.
                    GameObject billet = Application.isPlaying && name != "Billet" && name != "Background" && allowBillets ? GameObject.Find("Billet") : null;
                    if (billet)
                    {
                        billetHeight = BoundsToScreenRect(billet.transform.GetComponent<SpriteRenderer>().bounds).height;
                    }
                    pos = new Vector3(Screen.width * (x / 100), (Screen.height - billetHeight * 2) * ((100 - y) / 100) + billetHeight, 10 + z * 0.1f);
                }

                pos = Camera.main.ScreenToWorldPoint(pos);

                if (lockX)
                {
                    pos.x = initialPos.x;
                }
                if (lockY)
                {
                    pos.y = initialPos.y;
                }
                if (lockZ)
                {
                    pos.z = initialPos.z;
                }

                // With syncTransform in the editor, the transform is the source of the values and
                // is not overwritten.
                if (!syncTransform || !Application.isEditor)
                {
                    gameObject.transform.position = pos;
                }


                _x = x;
                _y = y;
                _z = z;
            }
        }

        if (enableRelativeSizing)
        {
            // The local width and height declared below shadow the fields, which is why the
            // percentages are read through this.
            if (_width != width || _height != height || _length != length)
            {
                float width = Screen.width;
                float height = Screen.height;

                // Unlike Start, this path does not start AdaptImage.
                if (allowBillets && name != "Background" && name != "Billet")
                {
                    GameObject background = GameObject.Find("Background");
                    if (background)
                    {
                        GameObject billet = GameObject.Find("Billet");
                        if (billet)
                        {
                            Rect _billetRect = BoundsToScreenRect(billet.transform.GetComponent<SpriteRenderer>().bounds);
                            height -= _billetRect.height * 2;
                        }
                    }
                }

                float viewHeight = float.Parse((Camera.main.orthographicSize * 2.0).ToString());
                
                float size = viewHeight * width / height;
                if(isSquare)
                {
                    transform.localScale = new Vector3(size * (this.width / 100), size * (this.width / 100), size * (this.width / 100));
                }
                else
                {
                    transform.localScale = new Vector3(size * (this.width / 100), viewHeight * (this.height / 100), length);
                }

                _width = this.width;
                _height = this.height;
                _length = this.length;
            }
        }
    }
    
    /// <summary>
    /// Positions and scales an object that has no component of its own. Background is found by the
    /// "MainBackground" tag here, not by name. Scale uses the full screen height with no billet
    /// shrink.
    /// </summary>
    static public void SetPos(GameObject obj, float width, float height, float length, float x, float y, float z, bool isSquare, bool allowBillets)
	{
		if (Application.isPlaying && obj.tag != "MainBackground" && obj.name != "Billet")
        {
            GameObject background = GameObject.FindGameObjectWithTag("MainBackground");
            if (background)
            {
                AdaptImage adapt = background.GetComponent<AdaptImage>();
                if (adapt)
                {
                    adapt.Start();
                }
            }
        }

        // Position is delegated to the allowBillets overload, which starts AdaptImage again and
        // applies no axis locks.
        SetPos(obj, x, y, z, allowBillets);
        
        float viewHeight = float.Parse((Camera.main.orthographicSize * 2.0).ToString());
        float size = viewHeight * Screen.width / Screen.height;
        if(isSquare)
        {
            obj.transform.localScale = new Vector3(size * (width / 100), size * (width / 100), size * (width / 100));
        }
        else
        {
            obj.transform.localScale = new Vector3(size * (width / 100), viewHeight * (height / 100), length);
        }
	}
    /// <summary>
    /// Same mapping as the allowBillets overload with billets always allowed when a Billet object
    /// exists.
    /// </summary>
    public static void SetPos(GameObject obj, float x, float y, float z)
	{
		Vector3 initialPos = obj.transform.position;
		Vector3 pos = new Vector3();
        if (Application.isPlaying)
        {
            if (obj.tag != "MainBackground" && obj.name != "Billet")
            {
                GameObject background = GameObject.FindGameObjectWithTag("MainBackground");
                if (background)
                {
                    AdaptImage adapt = background.GetComponent<AdaptImage>();
                    if (adapt)
                    {
                        adapt.Start();
                    }
                }
            }



            initialPos = obj.transform.position;
            pos = new Vector3();
            if ((GameObject.Find("Billet") && obj.name != "Billet" && obj.tag != "MainBackground"))
            {
                GameObject billet = GameObject.Find("Billet");
                float billetHeight = BoundsToScreenRect(billet.transform.GetComponent<SpriteRenderer>().bounds).height;
                pos = new Vector3(Screen.width * (x / 100), (Screen.height - billetHeight * 2) * ((100 - y) / 100) + billetHeight, 10 + z * 0.1f);
            }
            else
            {
                pos = new Vector3(Screen.width * (x / 100), Screen.height * ((100 - y) / 100), 10 + z * 0.1f);
            }
        }
        else
        {
            pos = new Vector3(Screen.width * (x / 100), Screen.height * ((100 - y) / 100), 10 + z * 0.1f);
        }
		pos = Camera.main.ScreenToWorldPoint(pos);

		obj.transform.position = pos;
	}

    /// <summary>
    /// allowBillets false maps y over the full screen height even when a Billet object exists.
    /// </summary>
    public static void SetPos(GameObject obj, float x, float y, float z, bool allowBillets)
    {
        Vector3 initialPos = obj.transform.position;
        Vector3 pos = new Vector3();
        if (Application.isPlaying)
        {
            if (obj.tag != "MainBackground" && obj.name != "Billet")
            {
                GameObject background = GameObject.FindGameObjectWithTag("MainBackground");
                if (background)
                {
                    AdaptImage adapt = background.GetComponent<AdaptImage>();
                    if (adapt)
                    {
                        adapt.Start();
                    }
                }
            }



            initialPos = obj.transform.position;
            pos = new Vector3();
            if ((GameObject.Find("Billet") && obj.name != "Billet" && obj.tag != "MainBackground" && allowBillets))
            {
                GameObject billet = GameObject.Find("Billet");
                float billetHeight = BoundsToScreenRect(billet.transform.GetComponent<SpriteRenderer>().bounds).height;
                pos = new Vector3(Screen.width * (x / 100), (Screen.height - billetHeight * 2) * ((100 - y) / 100) + billetHeight, 10 + z * 0.1f);
            }
            else
            {
                pos = new Vector3(Screen.width * (x / 100), Screen.height * ((100 - y) / 100), 10 + z * 0.1f);
            }
        }
        else
        {
            pos = new Vector3(Screen.width * (x / 100), Screen.height * ((100 - y) / 100), 10 + z * 0.1f);
        }
        pos = Camera.main.ScreenToWorldPoint(pos);

        obj.transform.position = pos;
    }
    
    /// <summary>
    /// Converts world bounds into a screen rectangle whose y is measured from the top, using the
    /// corners at z=0. Example: a top edge at screen y 900 and a bottom edge at 700 on a 1080
    /// screen give y 180 and height 200. Positioning in this file uses only the width and height.
    /// </summary>
    public static Rect BoundsToScreenRect(Bounds bounds)
    {
        // Get mesh origin and farthest extent (this works best with simple convex meshes)
        Vector3 _min = Camera.main.WorldToScreenPoint(new Vector3(bounds.min.x, bounds.max.y, 0));
        Vector3 _max = Camera.main.WorldToScreenPoint(new Vector3(bounds.max.x, bounds.min.y, 0));

        // Create rect in screen space and return - does not account for camera perspective
        return new Rect(_min.x, Screen.height - _min.y, _max.x - _min.x, _min.y - _max.y);
    }

    /// <summary>
    /// Edges are inclusive, so rectangles that only touch count as intersecting.
    /// </summary>
    public static bool Intersects(Rect rectA, Rect rectB)
    {
        if (rectA.x + rectA.width >= rectB.x &&
            rectA.x <= rectB.x + rectB.width &&
            rectA.y + rectA.height >= rectB.y &&
            rectA.y <= rectB.y + rectB.height)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// All four edges are inclusive. The point must be in the same coordinate space as the rect.
    /// </summary>
    public static bool PointEnters(Vector2 point, Rect rect)
    {
        if (point.x >= rect.x &&
            point.x <= rect.x + rect.width &&
            point.y >= rect.y &&
            point.y <= rect.y + rect.height)
        {
            return true;
        }
        return false;
    }
}
