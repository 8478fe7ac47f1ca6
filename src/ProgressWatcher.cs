/*
 * Moves a progress marker from its start position toward lower x, by up to the distance to
 * endPoint, in step with the share of enemies released. The same share is passed to line. The
 * target count comes from the SpawnControl's spawned creatures in mode 0, or from OnReleaseEnemies
 * messages in mode 1. The shown count climbs toward that target by 0.1 each frame.
 */
using UnityEngine;

public class ProgressWatcher : MonoBehaviour {

	Vector3 endPosition;
	Vector3 startPosition;
	float distance;
	SpawnControl spawnControl;

	public int mode;

	GameObject enemyWaves;
	int startCount;

	bool started;

	Global global;
	float currReleasedEnemies;
	float newReleasedEnemies;
	bool distanceCalculated;

	public Transform endPoint;
	public PartTransparency line;

	void Start () {

		global = GameObject.Find("global").GetComponent<Global>();
		Init();
	}
	
	// Update is called once per frame
	void Update () {

		// Measured on the first Update, after Init has fixed both positions.
		if(!distanceCalculated)
		{
			distance = Vector2.Distance(startPosition, endPosition);
			distanceCalculated = true;
		}

		// In mode 0 the target is the count of creatures the SpawnControl has spawned.
		if(spawnControl)
			newReleasedEnemies = GetProgress() * startCount;

		if(currReleasedEnemies != newReleasedEnemies)
		{
			// The shown count rises 0.1 per frame and snaps to the target, so a lower target is
			// taken at once. For example, going from 0 to 3 takes 30 frames.
			currReleasedEnemies += 0.1f;
			if(currReleasedEnemies > newReleasedEnemies)
				currReleasedEnemies = newReleasedEnemies;
		}

		float percent = 1;
		// With no enemies counted, the marker stays where it is and line shows full progress.
		if(startCount != 0)
		{
			percent = currReleasedEnemies / startCount;

			transform.position = new Vector3(startPosition.x - distance * percent, startPosition.y, startPosition.z);
		}

		if(line)
			line.percent = percent;
	}

	/// <summary>
	/// Mode 0 returns spawned creatures over total creatures across all waves. Mode 1 returns one
	/// minus active enemies over startCount. Any other mode returns 0.
	/// </summary>
	float GetProgress()
	{
		int count = 0;
		int counter = 0;
		switch(mode)
		{
		case 0:
		foreach(var w in spawnControl.waves)
		{
			count += w.totalCreatures;
			counter += w.GetSpawnedObjects();
		}
		return (float)counter / count;
		case 1:
			if(enemyWaves)
			{
				print("get progress");
				foreach(Transform wave in enemyWaves.transform)
				{
					foreach(Transform enemy in wave)
					{
						if(enemy.gameObject.activeInHierarchy)
						{
							++counter;
						}
					}
				}
			return 1 - (float)counter / startCount;
			}
			else return 1;

		default: 	
			return 0;
		}

	}

	void Init()
	{
		// Both positioning scripts are run early so the start and end positions read below are
		// final.
		if(GetComponent<PixelPositioning>())
			GetComponent<PixelPositioning>().Awake();

		startPosition = transform.position;

		if(endPoint.GetComponent<RelativePositioning>())
			endPoint.GetComponent<RelativePositioning>().Start();
		endPosition = endPoint.position;

		switch(mode)
		{
		case 0:
			if(GameObject.Find("SpawnControl"))
				spawnControl = GameObject.Find("SpawnControl").GetComponent<SpawnControl>();
			else
				transform.parent.gameObject.SetActive(false);
			if(spawnControl)
				foreach(var w in spawnControl.waves)
					startCount += w.totalCreatures;
			break;
		case 1:

			enemyWaves = GameObject.FindGameObjectWithTag("EnemyWaves");
			if(!enemyWaves)
			{
				transform.parent.gameObject.SetActive(false);
			}
			else
			{
				// Counting starts at child 1, so enemies under the first child of EnemyWaves are
				// not included.
				for(int i = 1; i < enemyWaves.transform.childCount; ++i)
				{
					startCount += enemyWaves.transform.GetChild(i).childCount;
				}
			}
			break;
		}

		started = true;
	}

	void OnReleaseEnemies(int count)
	{
		// This adds to the target, so a release that arrives mid-animation keeps the gap still to
		// be shown.
		newReleasedEnemies = newReleasedEnemies + count;
	}
}
