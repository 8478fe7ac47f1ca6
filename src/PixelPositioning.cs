/*
 * Keeps an object at a pixel offset from a chosen screen edge by converting that point through the
 * main camera at depth 11. It positions once on Awake in play, follows x and y changes in the
 * editor, and otherwise removes itself after one frame unless updateOnPlay is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PixelPositioning : MonoBehaviour
{
    public HorizontalAlignment alignmentX;
    public VerticalAlignment alignmentY;
    public float x;
    public float y;

    public bool updateOnPlay=false;

    private float _x;
    private float _y;

    private bool awoken = false;


    public void Awake()
    {
        if (awoken)
            return;        
        if(Application.isPlaying)
            SetPos();
        awoken = true;
    }
	
	// Update is called once per frame
	void Update () {

        if (updateOnPlay || Application.isEditor)
			UpdatePos();
		else
			Destroy(this);
	}

    private void UpdatePos()
    {
        if (_x != x || _y != y)
        {
            _x = x;
            _y = y;
            SetPos();
        }
    }

    private void SetPos()
    {
        // Pixel y counts from the top by default: on a 600-pixel-high screen y = 30 gives 570,
        // while Bottom keeps 30; Right mirrors x, so x = 20 on an 800-wide screen gives 780.
        Vector3 screenPos = new Vector3(x, Screen.height-y, 11);
        if (alignmentX == HorizontalAlignment.Right) screenPos.x = Screen.width - screenPos.x;
        if (alignmentY == VerticalAlignment.Bottom) screenPos.y = y;
                
        transform.position = Camera.main.ScreenToWorldPoint(screenPos);
    }
}
