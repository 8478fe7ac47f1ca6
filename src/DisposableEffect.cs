/*
 * Emits a particle burst a set number of times, interval seconds apart, optionally moving to a
 * random nearby point before each repeat. It then destroys itself once the particles die out or,
 * for continuous emission, three seconds after the system's duration.
 */
using UnityEngine;

public class DisposableEffect : MonoBehaviour {
	public bool changePosAfterEmit;
	public bool changeParticlesCount = true;
	public int particlesCount;
	public int times = 1;
	public float interval = 0.1f;

	private float _interval;
	private ParticleSystem effect;
	private Vector2 startPos;


	void Start () {
		startPos = transform.position;
		effect = transform.GetComponent<ParticleSystem>();
		if (changeParticlesCount){
			effect.Emit(particlesCount);
			_interval = interval;
			times --;
		} else{
			effect.enableEmission = true;
		}
	}

	void ChangePos() {
		// Scales the offset from -1 by a factor of 0.25 to 1.75, so a start x of 1 gives a range
		// of -0.5 to 2.5.
		transform.position = new Vector2(
			Random.Range((startPos.x + 1f)*0.25f - 1f, (startPos.x + 1f)*1.75f - 1f), 
			Random.Range((startPos.y + 1f)*0.25f - 1f, (startPos.y + 1f)*1.75f - 1f)
		);
	}

	void Update () {
		if (times != 0){
			if (_interval <= 0){
				if (changePosAfterEmit){
					ChangePos();
				}
				effect.Emit(particlesCount);
				_interval = interval;
				times --;
			} else {
				_interval -= Time.deltaTime;
			}
		} else {
			if (changeParticlesCount){
				if (effect.particleCount == 0){
					Destroy(gameObject);
				}
			} else {
				if (effect.time > effect.duration + 3f){
					Destroy(gameObject);
				}
			}
		}
	}
}
