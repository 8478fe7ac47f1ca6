/*
 * Runs endless-mode enemy spawning. Each EnemyTypeSpawner describes one enemy type: its start
 * minute, batch size, spawn delay and stat upgrades over time. Start drops spawners whose required
 * level has no stars. Update then advances a shared clock and, for each spawner, spawns batches as
 * children of this object, reusing pooled enemies when allowed, and shortens the delay at fixed
 * intervals. The child count doubles as the live enemy count for the limit.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class EnemyTypeSpawner {

	public Transform prototype;
	public float spawnCount;
	public string levelNameToComplete;

	public float spawnDelay;
	public float minToSpawn;
	public float decreaseRate;
	public float decreaseInterval;
	
	public float minY = 64, maxY = 81;

	/// <summary>
	/// Every upgrade whose seconds mark has passed stacks onto each spawned enemy.
	/// </summary>
	public List<EnemyParams> upgradesCollection;
	
	public float _spawnDelay { get; set; }
	public float _decreaseInterval { get; set; }
	public float _startSpawnDelay { get; set; }
	public float _startDecreaseRate { get; set; }
	
	public Transform Spawn() {
		Transform tf = Transform.Instantiate<Transform>(prototype);
		tf.name = prototype.name;
		SetPos(tf.gameObject);
		return tf;
	}
	
	public void SetPos(GameObject obj) {
		// Integer Range gives x from 110 to 114; y is any float from minY to maxY.
		RelativePositioning.SetPos(obj, UnityEngine.Random.Range(110, 115), UnityEngine.Random.Range(minY, maxY), 0);
	}

}

public class EndlessSpawner : MonoBehaviour {
	
	public List<EnemyTypeSpawner> spawners;
	public bool noRewardForEnemies = true;
	public bool poolObjects = true;
	public float enemyLimit = 45;

	private LayerMultiplier layerMultiplier;

	private float time;
	
	void Start() {
		layerMultiplier = GetComponent<LayerMultiplier>();
		InitSpawners();
	}
	
	private void InitSpawners() {
		for (int i=0; i < spawners.Count; i++) {
			int stars = 0;
			if ( PlayerPrefs.HasKey(spawners[i].levelNameToComplete+".stars") ) {
				stars = PlayerPrefs.GetInt(spawners[i].levelNameToComplete+".stars");
			}
			// An empty level name means no requirement; otherwise zero stars removes the spawner.
			if ( stars == 0 && spawners[i].levelNameToComplete != string.Empty) { 
				spawners.RemoveAt(i);
				i--;
			} else {
				spawners[i]._decreaseInterval = spawners[i].decreaseInterval;
				spawners[i]._startSpawnDelay = spawners[i].spawnDelay;
				spawners[i]._startDecreaseRate = spawners[i].decreaseRate;
			}
		}
		
	}

	private bool paused;
	private void OnPause() {
		paused = true;
		foreach ( Transform child in transform )
			child.gameObject.SendMessage ("OnPause", SendMessageOptions.DontRequireReceiver);
	}
	private void OnResume() {
		paused = false;
		foreach ( Transform child in transform )
			child.gameObject.SendMessage ("OnResume", SendMessageOptions.DontRequireReceiver);
	}
	
	void Update () {
		if ( paused ) return;
		
		GUIDebug.debugValue = transform.childCount.ToString();
		
		time += Time.deltaTime;

		UpdateSpawners();
	}

	private void UpdateSpawners() {
		foreach ( EnemyTypeSpawner typeSpawner in spawners ) {
			// time is in seconds and minToSpawn in minutes, so 1.5 starts this type at 90 seconds.
			if ( time/60 >= typeSpawner.minToSpawn ) {
				List<EnemyParams> enemyConfigs = new List<EnemyParams>();
				if ( typeSpawner.upgradesCollection.Count > 0 ) {
					foreach ( EnemyParams conf in typeSpawner.upgradesCollection ) {
						if ( time >= conf.seconds )  enemyConfigs.Add(conf);
					}
				}
				// _spawnDelay starts at 0, so the first batch comes on the first frame the type is
				// active.
				typeSpawner._spawnDelay -= Time.deltaTime;
				if ( typeSpawner._spawnDelay <= 0 ) {
					// The batch stops early once this object holds enemyLimit children.
					for ( int i=0; i < typeSpawner.spawnCount && transform.childCount < enemyLimit; i++ ) {
						Transform tf;
						if ( poolObjects ) {
							GameObject pooledObj = null;
							try {
								pooledObj = PoolControl.GetObject( typeSpawner.prototype.GetComponent<Enemy>().type );
							} catch (Exception) {}
							if ( pooledObj != null ) {
								tf = pooledObj.transform;
								tf.gameObject.SetActive(true);
								foreach ( Collider2D coll in tf.GetComponentsInChildren<Collider2D>() ) coll.enabled = true;
								
								typeSpawner.SetPos(tf.gameObject);

							} else {
								tf = typeSpawner.Spawn();
							}
						
							Enemy tmpEnemy = tf.GetComponent<Enemy>();
							tmpEnemy.transparency = 1;
							tmpEnemy.SetTransparency(1);
							tmpEnemy.returnToPool = true;
							// Stats are reset from the prototype before upgrades are added, since
							// a pooled enemy keeps those of its last life; for example, hp 10 plus
							// two +5 upgrades gives 20.
							Enemy prototypeEnemy = typeSpawner.prototype.GetComponent<Enemy>();
							if ( prototypeEnemy ) {
								tmpEnemy.speed = prototypeEnemy.speed;
								tmpEnemy.hp = prototypeEnemy.hp;
								tmpEnemy.damage = prototypeEnemy.damage;
							}

							foreach ( EnemyParams enemyConf in enemyConfigs ) {
								tmpEnemy.speed += enemyConf.speed;
								tmpEnemy.hp += enemyConf.hp;
								tmpEnemy.damage += enemyConf.damage;
							}
							
							if ( tmpEnemy.transform.FindChild("hpBar") ) 
								tmpEnemy.transform.FindChild("hpBar").gameObject.SetActive(true);
							tmpEnemy.SetMaxHp(tmpEnemy.hp);
							if ( tmpEnemy.started ) tmpEnemy.SetSpeed( tmpEnemy.speed );
						
						} else {
							tf = typeSpawner.Spawn();
						}
						
						// Parenting makes the enemy count toward enemyLimit and receive pause
						// messages.
						tf.parent = transform;
						if ( noRewardForEnemies ) {
							Enemy enem = tf.GetComponent<Enemy>();
							if ( enem ) { enem.goldReward = 0; enem.bonusGold = 0; }
						}
						
					}
					layerMultiplier.SortLayers();
					typeSpawner._spawnDelay = typeSpawner.spawnDelay;
				}
				typeSpawner._decreaseInterval -= Time.deltaTime;
				GUIDebug.message = typeSpawner._decreaseInterval.ToString();
				if ( typeSpawner._decreaseInterval <= 0 ) {
					typeSpawner._decreaseInterval = typeSpawner.decreaseInterval;
					// Every decreaseInterval seconds the delay shrinks by decreaseRate of itself,
					// with a floor of 0.1: 2 with a rate of 0.1 becomes 1.8, then 1.62.
					typeSpawner.spawnDelay -= typeSpawner.spawnDelay * typeSpawner.decreaseRate;
					if ( typeSpawner.spawnDelay < 0.1f ) typeSpawner.spawnDelay = 0.1f;
				}
			}
		}
	}
	

}
