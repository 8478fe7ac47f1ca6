/*
 * On start, fires spikesCount copies of the spike prototype from this position toward random
 * points in a vertical band on screen. Each spike gets extra damage and, if an object to ignore
 * was set, is told to ignore it.
 */
using UnityEngine;

public class CrossBowSpikes : MonoBehaviour {


	
	public int spikesCount;
	public float spikesDamage;
	public GameObject spikePrototype;
	Transform ignorableObj;
	public float rangeInPercents = 0.1f;
	// Use this for initialization
	void Start () {
		
		ReleaseSpikes();		
		
	}
	
	void ReleaseSpikes()
	{
        // The aim point is 3 world units to the right, and its screen position is the center of
        // the band.
        Vector3 aimPosition = transform.position + new Vector3(3, 0);		
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(aimPosition);

        // The band reaches rangeInPercents of the screen height above and below the center; with
        // 0.1 on a 1000 px tall screen, that is 100 px each way.
        Vector3 rightUpCorner = new Vector3(screenPoint.x, screenPoint.y - Screen.height * rangeInPercents);
        Vector3 rightBottomCorner = new Vector3(screenPoint.x, screenPoint.y + Screen.height * rangeInPercents);
		
		for(int i = 0; i < spikesCount; i++)
		{
            float randomHeight = Random.Range(rightUpCorner.y, rightBottomCorner.y);
			
			screenPoint.y = randomHeight;

            Vector3 pointInWorld = Camera.main.ScreenToWorldPoint(screenPoint);
			
            Rigidbody2D newSpike = ((Transform)Instantiate(spikePrototype.transform, transform.position, transform.rotation)).GetComponent<Rigidbody2D>();
			
			if(ignorableObj)
			{
				newSpike.gameObject.SendMessage("OnIgnoreObj", ignorableObj, SendMessageOptions.DontRequireReceiver);
			}
						
			
			newSpike.name = spikePrototype.name;
			
			// LookAt turns the spike's z axis toward the target, and the velocity is 22 units
			// along that axis in world space.
			newSpike.transform.LookAt(pointInWorld);
			newSpike.velocity = newSpike.transform.TransformDirection(0, 0, 22);
			
			newSpike.gameObject.GetComponent<Charge>().IncreasePower(spikesDamage);
		}
	}
	
	/// <summary>
	/// This message has to arrive before Start, e.g. right after instantiation, for the spikes to
	/// receive the object.
	/// </summary>
	void OnIgnoreObj(Transform ignorableObj)
	{
		this.ignorableObj = ignorableObj;
	}		
}
