/*
 * Static access point to the scene's ObjectPool. Each call first looks up the "ObjectPool" object
 * when no live reference is held, then forwards the request, returning null or doing nothing when
 * none exists.
 */
using UnityEngine;

public static class PoolControl{	
	
	private static ObjectPool objectPool;
	private static string levelName;
	
	static PoolControl(){
		UpdatePool();
	}
	public static GameObject GetObject(ObjType type){
		UpdatePool();
		if(!objectPool)
			return null;
		return objectPool.GetObj(type);
	}
	public static GameObject GetPrototypeLink(ObjType type){
		UpdatePool();
		if(!objectPool)
			return null;
		return objectPool.GetPrototypeLink(type);
	}
	public static void ReleaseObject(ObjType type,GameObject obj){
		UpdatePool();
		if(!objectPool)
			return;
		objectPool.ReleaseObj(type,obj);
	}
	private static void UpdatePool(){
		if(!objectPool&&GameObject.Find("ObjectPool"))
				objectPool=GameObject.Find("ObjectPool").GetComponent<ObjectPool>();
	}
	
	
}
