/*
 * A popup that plays its rise animation on Start and, if a PauseObjects component is present,
 * pauses the listed objects. Deactivate plays the fall animation and, 0.5 s later, Disable
 * unpauses and destroys the popup.
 */
using UnityEngine;

public class Tooltip : MonoBehaviour, IToggle {
	private bool disabled;
	private UpriseAnimation anim;
	
	// для мульти надписей
	public Transform textPrototype;
	/// <summary>
	/// Read by TooltipProcessor to wrap localized text into lines.
	/// </summary>
	public int symbolsLimit;
	
	// Use this for initialization
	void Start () 
	{
		anim = GetComponent<UpriseAnimation> ();
		Enable ();
		if (this.GetComponent<PauseObjects>() != null) {
			this.GetComponent<PauseObjects>().Pause ();
		}
	}

	private void Enable()
	{

		anim.Uprise ();
	}

	// Update is called once per frame
	void Update() 
	{
	}

	private void Disable()
	{
		if (this.GetComponent<PauseObjects>() != null) {
			this.GetComponent<PauseObjects>().UnPause();
		}
		Destroy(gameObject);
	}

	public void Activate ()
	{
	}

	public void Deactivate ()
	{
		anim.Downfall ();
		Invoke ("Disable", 0.5f);
	}
}
