/*
 * Starts waves in random order, without repeats, until all have been started, then refills the
 * queue. A new wave starts every waveDelay seconds. Each running wave spawns when its own timer
 * runs out, and the timer is reset to its spawnDelay scaled by a random factor from 0.5 to 1.5.
 * Timers count down only while not paused, and spawned objects become children of this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomSpawner : MonoBehaviour 
{
	public WaveSpawner[] waves;
	float _waveDelay;
	public float waveDelay = 2.0f;
	float waveDelayTimer;
	bool paused;
	float cellSize;

	/// <summary>
	/// currentWaves and spawnDelays are kept index-aligned: entries are added and removed in pairs.
	/// </summary>
	List<WaveSpawner> wavesQueue;
	List<WaveSpawner> currentWaves;
	List<float> spawnDelays;

	void Start () 
	{
		cellSize = GameObject.Find("global").GetComponent<Global>().cellSize;

		RelativePositioning rel = GetComponent<RelativePositioning>();
		if(rel)
			rel.Start();

		for(int i = 0; i < waves.Length; ++i)
		{
			waves[i].Create();
			waves[i].SetStartPosition(transform.position);
			waves[i].SetCellSize(cellSize);
		}

		wavesQueue = new List<WaveSpawner>();
		wavesQueue.AddRange(waves);
		currentWaves = new List<WaveSpawner>();
		spawnDelays = new List<float>();
		_waveDelay = waveDelay;
	}

	void FixedUpdate()
	{
		if(!paused)
		{		
			for(int i = 0; i < spawnDelays.Count; ++i)
			{
				spawnDelays[i] -= Time.deltaTime;
			}
			_waveDelay -= Time.deltaTime;
		}



	}

	/// <summary>
	/// Pausing is forwarded to every child, including spawned ones.
	/// </summary>
	void OnPause()
	{
		paused = true;
		
		foreach(Transform w in transform)
		{
			w.gameObject.SendMessage("OnPause", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnResume()
	{
		paused = false;
		
		foreach(Transform w in transform)
		{
			w.gameObject.SendMessage("OnResume", SendMessageOptions.DontRequireReceiver);
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if(!paused)
		{

			if(_waveDelay <= 0)
			{

				if(wavesQueue.Count == 0)
				{
					// The refill uses this turn; the wave delay is still due, so the pick happens
					// on the next frame.
					wavesQueue.AddRange(waves);
				}
				else
				{
					var index = Random.Range(0, wavesQueue.Count);
					currentWaves.Add(wavesQueue[index]);


					spawnDelays.Add(wavesQueue[index].spawnDelay);
					wavesQueue.RemoveAt(index);

					currentWaves[currentWaves.Count - 1].Reset();
					_waveDelay = waveDelay;
				}
			}

			for(int i = 0; i < currentWaves.Count; ++i)
			{
				if(!currentWaves[i].isEnd())
				{
					if(spawnDelays[i] <= 0)
					{
						// For example, a spawnDelay of 2 gives a next delay between 1 and 3
						// seconds.
						spawnDelays[i] = currentWaves[i].spawnDelay * Random.Range(0.5f, 1.5f);
						foreach(Transform t in currentWaves[i].Spawn())
						{
							if(t)
								t.parent = transform;
						}
					}
				}
				else
				{
					// Removing at i shifts the next wave into slot i, which this loop then skips
					// until the next frame.
					currentWaves.RemoveAt(i);
					spawnDelays.RemoveAt(i);
				}
			}			
		}
	}
}
