/*
 * Measures frame rate over half-second windows of real time. Update counts frames, and once 0.5 s
 * have passed it stores frames divided by elapsed seconds; for example, 30 frames in 0.5 s gives
 * 60.
 */
using UnityEngine;

public class fps : MonoBehaviour
{
	
	public float framesPerSecond;
	
	private float updateInterval = 0.5f;
    private int frames = 0;
    private float lastInterval;
    private int count = 0;
    private float timer = 0.0f;
    
	public void Update()
	{	
		++frames;
    	float timeNow = Time.realtimeSinceStartup;
    	if (timeNow > lastInterval + updateInterval)
    	{
       		float fps = frames/(timeNow-lastInterval);
			if (fps > 0)
			{
				framesPerSecond = fps;
        		frames = 0;
        		lastInterval = timeNow;
			}
    	}
	}
}
