/*
 * Sends OnPause or OnResume to the objects assigned in the inspector and to a reserved list, then
 * sets the global game state to Paused or Running. The reserved list is gathered once from fixed
 * names, configured names and tags.
 */
using UnityEngine;
using System.Collections.Generic;

public class PauseObjects : MonoBehaviour {
	public bool useReserved = true;
	public GameObject[] objectsToPause;
	public string[] objectNamesToPause;
	public string[] objectTagsToPause;
	
	private List<GameObject> reserved;
	private bool started = false;
	
	void Start()
	{
		if(GameObject.Find("global"))
			global = GameObject.Find("global").GetComponent<Global>();
		
		reserved = new List<GameObject>();
		
		
		if(useReserved)
		{
			// GameObject.Find returns null for objects that are not present, and those entries
			// stay in the list, where the null checks in Pause and UnPause skip them.
			reserved.Add(GameObject.Find("EnemyWaves"));
			reserved.Add(GameObject.Find("Hero"));
			reserved.Add(GameObject.Find("SpawnControl"));
			reserved.Add(GameObject.Find("ReduceHeroHpEvent"));
			reserved.Add(GameObject.Find("PauseButton"));
			reserved.Add(GameObject.Find("BackButton"));
			reserved.Add(GameObject.Find("StartScroll"));
		}
		
		if(objectNamesToPause.Length > 0)
		{
			System.Array.ForEach(objectNamesToPause, name =>{
												reserved.Add(GameObject.Find(name));});
		}
		
		if(objectTagsToPause.Length > 0)
		{
			System.Array.ForEach(objectTagsToPause, name =>{
												// Each tag adds every object that has it at this
												// moment, so objects tagged later are not included.
												reserved.AddRange(GameObject.FindGameObjectsWithTag(name));});
		}
		
		started = true;
	}
	
	private Global global;
	
	public void Pause()
	{
		foreach(GameObject go in objectsToPause)
		{
			if(go)
				go.SendMessage ("OnPause", SendMessageOptions.DontRequireReceiver );
		}
		
		// Pause can be called before Unity runs Start, so the reserved list is built on demand
		// here.
		if(!started)
			Start();
		
		foreach(GameObject go in reserved)
		{
			if(go)
				go.SendMessage ("OnPause", SendMessageOptions.DontRequireReceiver );
		}
		
		
		
		if(global)
			global.state = GameState.Paused;
	}
	
	
	public void UnPause()
	{
		foreach(GameObject go in objectsToPause)
		{
			if(go)
				go.SendMessage ("OnResume", SendMessageOptions.DontRequireReceiver );
		}
		
		if(!started)
			Start();
		
		foreach(GameObject go in reserved)
		{
			if(go)
				go.SendMessage ("OnResume", SendMessageOptions.DontRequireReceiver );
		}
			
		if(global)
			global.state = GameState.Running;
	}
}
