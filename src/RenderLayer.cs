/*
 * Applies a sorting layer and order to this object's Renderer at Start, whether the object is a
 * particle system or some other renderer. OnCheckStart runs Start only if it has not run yet.
 */
using UnityEngine;

public class RenderLayer : MonoBehaviour {
	public string sortingLayer;
	public int order;

	bool started = false;
	// Use this for initialization
	void Start () {
		ParticleSystem ps = GetComponent<ParticleSystem>();
		if(ps)
		{
			GetComponent<Renderer>().sortingLayerName = sortingLayer;
			GetComponent<Renderer>().sortingOrder = order;
			
			ps.GetComponent<Renderer>().sortingLayerName = sortingLayer;
			ps.GetComponent<Renderer>().sortingOrder = order;
		}
		else
		{
			// Each item.GetComponent call returns the same GameObject's Renderer, so that one
			// renderer is set once for each component on the object.
			foreach(var item in GetComponents<Component>())
			{
				if(item.GetComponent<Renderer>())
				{
					item.GetComponent<Renderer>().sortingLayerName = sortingLayer;
					item.GetComponent<Renderer>().sortingOrder = order;
					
				}
			}
		}

		started = true;
	}

    private void OnCheckStart()
    {
        if (!started)
        {
            Start();
        }
    }
}
