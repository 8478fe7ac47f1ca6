/*
 * Pre-creates countLimit inactive copies of each pool's prototype at Start, parents them here,
 * names them like the prototype, and hands them out by type. GetObj neither activates the object
 * nor changes its parent, and ReleaseObj does not deactivate it; an object goes back into a queue
 * only when it is released by type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PoolQueue
{
    public ObjType type;
    public GameObject objPrototype;
    public Queue<GameObject> queue;
    public int countLimit;
}

public class ObjectPool : MonoBehaviour
{
	public PoolQueue[] pools;

	void Start () 
	{
		foreach(PoolQueue pool in pools)
		{
			FillPool(pool);
		}
	}

	void FillPool(PoolQueue pool)
	{
		pool.queue = new Queue<GameObject>();
		for(int i = 0; i < pool.countLimit; i++)
		{
			GameObject obj = Instantiate(pool.objPrototype);
			obj.SetActive(false);
			obj.name = pool.objPrototype.name;
			obj.transform.parent = transform;
			pool.queue.Enqueue(obj);
		}
	}

	/// <summary>
	/// Returns null when the queue is empty or no pool has the type. The pool never grows.
	/// </summary>
	public GameObject GetObj(ObjType type)
	{

		try
		{
			Queue<GameObject> queue = null;

			// With repeated types, GetObj takes from the last matching pool, GetPrototypeLink
			// returns the first pool's prototype, and ReleaseObj enqueues the object into every
			// match.
			PoolQueue pool = Array.FindLast(pools, p => p.type == type);
			if(pool != null)
				queue = pool.queue;

			if(queue != null && queue.Count > 0)
			{
				return queue.Dequeue();
			}
			return null;
		}
		catch(UnityException)
		{
			return null;
		}
	}

	public GameObject GetPrototypeLink(ObjType type)
	{
		foreach(PoolQueue pool in pools)
		{
			if(pool.type == type)
			{
				return pool.objPrototype;
			}
		}
		return null;
	}
	
	public void ReleaseObj(ObjType type, GameObject obj)
	{
		foreach(PoolQueue pool in pools)
		{
			if(pool.type == type)
			{
				obj.transform.parent = this.transform;
				pool.queue.Enqueue(obj);
			}
		}
	}
}
