/*
 * Emits one burst of particles at start and destroys itself once none remain. When a particle hits
 * an enemy, it attaches a copy of each child of its Effects object to that enemy. If the enemy
 * already has an effect with the same name, that effect is sent OnRefresh and the new copy is
 * destroyed.
 */
using UnityEngine;

public class ParticleExplosion : MonoBehaviour {
	
	private ParticleSystem ps;
	
	void Start () {
		ps = GetComponent<ParticleSystem>();
		
		if(ps)
			ps.Emit(System.Convert.ToInt32(ps.emissionRate));
		
	}
	
	void Update () {
		
		if(ps.particleCount==0)
			Destroy(gameObject);
	}
	
	private void OnParticleCollision (GameObject obj) { 
		Enemy en = obj.GetComponent<Enemy>();
		
		// The hit collider may be on a child or grandchild of the Enemy, so the search goes up at
		// most two parents.
		if(!en && obj.transform.parent)
		{
			if(obj.transform.parent.GetComponent<Enemy>())
				en = obj.transform.parent.GetComponent<Enemy>();
			else
				if(obj.transform.parent.parent)
					en = obj.transform.parent.parent.GetComponent<Enemy>();
		}
		
		if(en)
		{
			Transform effects = transform.FindChild("Effects");
			
			if(effects)
			{
				foreach(Transform effect in effects)
				{
					Transform o = Instantiate(effect);
					o.name = effect.name;
					bool exists = false;
					foreach(Transform existing in en.transform)
					{
						if(existing.name == o.name)
						{
							print("exists");							
							exists = true;
						 	existing.SendMessage("OnRefresh", SendMessageOptions.DontRequireReceiver);
							break;
						}
					}
				
					if(!exists)
					{
						o.parent = en.transform;
						o.position = en.transform.position;
						o.Translate(0,0,-1);
					}
					else
					{
						Destroy(o.gameObject);
					}
				}
			}
		}
	}
	
}
