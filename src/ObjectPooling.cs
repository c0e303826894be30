using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool shared by all prefabs; hashList[i] is the name hash of the prefab that produced objList[i],
/// so both lists must stay the same length and order.
/// </summary>
public class ObjectPooling : MonoBehaviour
{
	public static List<int> hashList = new List<int>();
	public static List<GameObject> objList = new List<GameObject>();

	public static void Despawn(GameObject obj)
	{
		obj.SetActive(false);
	}

	public static GameObject Spawn(GameObject original, Vector3 position, Quaternion rotation)
	{
		// Pooled objects are matched by the original's name hash, so two prefabs with the same
		// name share one pool.
		int hash = original.name.GetHashCode();
		
		GameObject obj=null;

		for(int i=0;i<hashList.Count;i++)
		{
			if(hashList[i]==hash && !objList[i].activeSelf)
			{
				obj= objList[i];
				obj.transform.position=position;
				obj.transform.rotation=rotation;
				obj.SetActive(true);
				break;
			}
		}

		if(obj!=null)
		{
			return obj;
		}
		else
		{

			// No inactive match, so the pool grows by one; objects are never removed except by
			// ClearAll.
			obj=(GameObject)Instantiate(original,position,rotation);
			
			hashList.Add(original.name.GetHashCode());
			objList.Add(obj);
		}

		return obj;
	}

	public static void Preload(GameObject original,int count)
	{
		for(int i=0;i<count;i++)
		{
			GameObject obj=(GameObject)Instantiate(original,Vector3.zero,Quaternion.identity);
			// Pieces with these components are left active so their own scripts can run, and they
			// despawn themselves shortly after.
			if(obj.GetComponent<PlaceControl>())
			{
				PlaceControl placeControl=obj.GetComponent<PlaceControl>();
				placeControl.isTempPlace=true;
			}
			else if(obj.GetComponent<DynamicObjControl>())
			{
				DynamicObjControl dynamicObjControl=obj.GetComponent<DynamicObjControl>();
				dynamicObjControl.isTemp=true;
			}
			else
			{
				obj.SetActive(false);
			}
			hashList.Add(original.name.GetHashCode());
			objList.Add(obj);
		}
	}

	public static void ClearAll()
	{
		for(int i=0;i<objList.Count;i++)
		{
			DestroyObject(objList[i]);

		}
		hashList.Clear();
		objList.Clear();
	}
}
