/*
 * Keeps every pooled object in two static lists, where hashList[i] holds the hash of the prefab
 * name behind objList[i]. Spawn reuses the first inactive object with that hash, or instantiates
 * and registers a new one. Despawn only deactivates, so objects stay pooled until ClearAll
 * destroys them all.
 */
using System.Collections.Generic;
using UnityEngine;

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
		int hash = original.name.GetHashCode();
		
		GameObject spawned=null;

		for(int i=0;i<hashList.Count;i++)
		{
			if(hashList[i]==hash && !objList[i].activeSelf)
			{
				spawned= objList[i];
				spawned.transform.position=position;
				spawned.transform.rotation=rotation;
				spawned.SetActive(true);
				break;
			}
		}

		if(spawned!=null)
		{
			return spawned;
		}
		else
		{

			spawned=(GameObject)Instantiate(original,position,rotation);
			
			hashList.Add(original.name.GetHashCode());
			objList.Add(spawned);
		}

		return spawned;
	}

	/// <summary>
	/// PlaceControl copies stay active with a flag that despawns them after a quarter second,
	/// DynamicObjControl copies stay active with their own flag, and all other copies start
	/// inactive.
	/// </summary>
	public static void Preload(GameObject original,int count)
	{
		for(int i=0;i<count;i++)
		{
			GameObject copy=(GameObject)Instantiate(original,Vector3.zero,Quaternion.identity);
			if(copy.GetComponent<PlaceControl>())
			{
				copy.GetComponent<PlaceControl>().isTempPlace=true;
			}
			else if(copy.GetComponent<DynamicObjControl>())
			{
				copy.GetComponent<DynamicObjControl>().isTemp=true;
			}
			else
			{
				copy.SetActive(false);
			}
			hashList.Add(original.name.GetHashCode());
			objList.Add(copy);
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
