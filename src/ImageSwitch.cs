/*
 * Switches a sprite between a normal and an activated look, either by swapping the sprite at once
 * or, when animated, by fading a second overlay renderer in and out over the base one. Activate
 * flips the state and, in radio mode, clears every other switch under the same parent. The
 * isActive setter only chooses which fade to start, and Update runs those fades frame by frame. A
 * click flash fades the overlay up and back down; with clickAfterAnimation it then turns the
 * switch off and activates the object's other Activatable components.
 */
using UnityEngine;

public class ImageSwitch : Activatable {
	
	public SpriteRenderer spriteRenderer;
	
	public Sprite normal;
	public Sprite activated;
	public Sprite clicked;
	public bool _isActive;
	
	public bool animated;
	public float animatonSpeed;
	
	private bool isActivating;
	private bool isClicking;
	private bool isDeactivating;
	
	public bool state;
	
	public bool isRadioButton = true;
	public bool clickAfterAnimation;
	public Color clickedColor;
	
	public bool disableClicks;
	
	private SpriteRenderer changedSprite;
	
	void Start()
	{
		if(!spriteRenderer)
		{
			spriteRenderer = GetComponent<SpriteRenderer>();
		}
		
		if(!normal)
		{
			normal = spriteRenderer.sprite;
		}
		
		if(animated)
		{
			// The overlay sits under this object's parent, one sorting order above the base
			// sprite, and stays fully transparent until a fade starts.
			GameObject go = new GameObject();
			go.tag = "Optional";
			
			go.transform.parent = transform.parent;
			
			changedSprite = go.AddComponent<SpriteRenderer>();
			changedSprite.sortingLayerName = spriteRenderer.sortingLayerName;
			changedSprite.sortingOrder = spriteRenderer.sortingOrder+1;
			
			Color color = changedSprite.color;
			color.a = 0;
			changedSprite.color = color;
			if(activated)
			{
				changedSprite.sprite = activated;
			}
			// When a clicked sprite exists it replaces the activated one on the overlay; without
			// either, clickAfterAnimation flashes the normal sprite tinted with clickedColor.
			if(clicked)
			{
				changedSprite.sprite = clicked;
			}
			else if(clickAfterAnimation)
			{
				changedSprite.sprite = normal;
				changedSprite.color = new Color(clickedColor.r, clickedColor.g, clickedColor.b, 0);
			}
		}
		
		isActive = _isActive;
	}
	
	public bool isActive
	{
		get{
			return _isActive;
		}
		set {
			_isActive = value;
			if(_isActive == true)
			{
				if(spriteRenderer)
				{
					if(animated)
					{
						if(activated)
							isActivating = true;
						else if(clicked || clickAfterAnimation)
							isClicking = true;
					} 
					else
					{
						spriteRenderer.sprite = activated;	
					}
				}
			}
			else 
			{
				if(spriteRenderer)
				{
					if(animated && activated)
					{
						isDeactivating = true;
					}
					else
					{
						spriteRenderer.sprite = normal;
					}
				}
			}
		}
	}
	
	void Update()
	{
		if(isActivating)
		{
			if(changedSprite.transform.position != transform.position)
			{
				changedSprite.transform.position = transform.position;
			}
			if(changedSprite.transform.localScale != transform.localScale)
			{
				changedSprite.transform.localScale = transform.localScale;
			}
			
			
			Color color = changedSprite.color;
			// Alpha moves by animatonSpeed per frame, so a speed of 0.05 takes 20 frames to go
			// from 0 to 1.
			color.a += animatonSpeed;
			if(color.a >= 1)
			{
				isActivating = false;
				color.a = 1;
				state = true;
			}
			changedSprite.color = color;
		}
		
		if(isDeactivating)
		{
			Color color = changedSprite.color;
			color.a -= animatonSpeed;
			if(color.a <= 0)
			{
				isDeactivating = false;
				color.a = 0;
				state = false;
			}
			changedSprite.color = color;
		}
		
		if(isClicking)
		{
			if(changedSprite.transform.position != transform.position)
			{
				changedSprite.transform.position = transform.position;
			}
			if(changedSprite.transform.localScale != transform.localScale)
			{
				changedSprite.transform.localScale = transform.localScale;
			}
			
			
			Color color = changedSprite.color;
			color.a += animatonSpeed;
			if(color.a >= 1)
			{
				color.a = 1;
				// Flipping the sign turns the flash from fading in to fading out; it is flipped
				// back at zero so the next click starts rising again.
				animatonSpeed *= -1;
			}
			if((animatonSpeed < 0 && color.a <= 0))
			{
				color.a = 0;
				animatonSpeed *= -1;
				isClicking = false;
				if(clickAfterAnimation)
				{
					isActive = false;
                    Activatable[] list = transform.GetComponents<Activatable>();
                    for (int i = 0; i < list.Length; i++)
                    {
                        // ImageSwitch components are skipped so the switch does not toggle itself
                        // again.
                        if ((list[i] as ImageSwitch) == null)
                        {
                            list[i].Activate();
                        }
                    }
				}
			}
			changedSprite.color = color;
		}
	}
	
	public override void Activate()
	{
		if(disableClicks)
		{
			return;
		}
		isActive =! isActive;
		GetState();
	}
	
	
	void GetState()
	{
		if(isActive)
		{
			if(isRadioButton)
			{
				// In radio mode every other ImageSwitch under the parent is cleared.
				ImageSwitch[] switches = transform.parent.GetComponentsInChildren<ImageSwitch>();
				for(int i=0; i < switches.Length; i++)
				{
					// Others are cleared through the isActive setter rather than Activate, so they
					// fade out without clearing their own neighbours in turn.
					if(switches[i] != this) switches[i].isActive = false;
				}
			
			}
			if(spriteRenderer)
			{
				if(animated)
				{
					if(activated)
						isActivating = true;
					else if(clicked || clickAfterAnimation)
						isClicking = true;
				} 
				else
				{
					spriteRenderer.sprite = activated;	
				}
			}
		}
		else 
		{
			if(spriteRenderer)
			{
				if(animated && activated)
				{
					isDeactivating = true;
				}
				else
				{
					spriteRenderer.sprite = normal;
				}
			}	
		}
	}
	
	public void SetActive(bool active)
	{
		isActive = active;
		GetState();
	}
	
	void OnGetKeyValue(int value)
	{
		// Only 1 turns the switch on; any other value turns it off.
		if(value==1)
		{
			SetActive(true);
		}
		else
		{
			SetActive(false);
		}
	}
}
