/*
 * Positions a button at a screen point given in percent, scales its body and label to a percent of
 * the orthographic camera's view, then sizes any box collider to match the body.
 */
using UnityEngine;

public class LabeledButton : Button {
	
	public string textValue;
    public float x;
    public float y;
    public float z;
    
    public float labelWidth;
    public float labelHeight;
	
	public float bodyWidth;
    public float bodyHeight;
	
	protected Transform body;
	protected Transform label;
	// Use this for initialization
	protected virtual void Start () {
		
		GetComponentInChildren<TextMesh>().text = textValue;
		
		body = transform.FindChild("Body");
		// x and y are screen percentages with y counted from the top: on an 800x600 screen, x=50
		// and y=25 give pixel (400, 450), placed 10 + z*0.1 units in front of the camera.
		Vector3 temp = new Vector3((Screen.width*(x/100)), (Screen.height*((100-y)/100)), 10+z*0.1f);
        Vector3 point = Camera.main.ScreenToWorldPoint(temp);
        // Full orthographic view height in world units; the view width is that height times the
        // aspect ratio.
        float viewHeight = (float.Parse((Camera.main.orthographicSize*2d).ToString()));
        float viewWidth = viewHeight*Screen.width/Screen.height;
		// With orthographicSize 5 on a 16:9 screen the view is 10 by about 17.8 units, so
		// bodyWidth 20 gives a width of about 3.6.
		body.localScale = new Vector3((viewWidth*(bodyWidth/100)), (viewHeight*(bodyHeight/100)), 0.1f);
		
		
		
		label = transform.FindChild("Label");
	    viewHeight = (float.Parse((Camera.main.orthographicSize*2d).ToString()));
	    viewWidth = viewHeight*Screen.width/Screen.height;
		label.localScale = new Vector3((viewWidth*(labelWidth/100)), (viewHeight*(labelHeight/100)), 0.1f);
		
		
        transform.position = point;
		
		if(transform.GetComponent<BoxCollider2D>())
		{
			transform.GetComponent<BoxCollider2D>().size = body.localScale;
		}
		
		if(transform.GetComponent<BoxCollider>())
		{
			transform.GetComponent<BoxCollider>().size = body.localScale;
		}
	}
	
	// Update is called once per frame
	protected virtual void Update () {
	
	}
}
