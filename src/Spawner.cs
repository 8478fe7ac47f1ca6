/*
 * Spawns a copy of enemyPrefab every spawnCooldown seconds at this x, with y shifted randomly by
 * up to 1, naming each by a random number.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{	
	public float spawnCooldown;
	private float timer;
	public Transform enemyPrefab;
	
	void Start()
	{
		// Starting full makes the first spawn happen on the first FixedUpdate.
		timer = spawnCooldown;	
	}
		
	void FixedUpdate()
	{
		timer += Time.deltaTime;
		if(timer >= spawnCooldown)
		{
			float pos = transform.position.y + Random.Range(-1.0f, 1.0f);
			Transform enemy = Instantiate(enemyPrefab, 
										new Vector3(transform.position.x, pos, transform.position.z), 
										transform.rotation) as Transform;
			enemy.name = Random.value.ToString();
			timer = 0;
		}
	}
}
