using UnityEngine;
using System.Collections;

public class MapManager : MonoBehaviour {
	private static MapManager instance;

	public static Hashtable objectMap = new Hashtable ();
	public static Hashtable deadMap = new Hashtable ();
	public static int joinFrame;
	public static Vector3 defaultSpawnPos;
	public static Vector3 targetCamPos;
	public static Vector3 teleportPos;

	void Start ()
	{
		instance = this;
	}

	public static MapManager GetInstance ()
	{
		return instance;
	}

	public void spawnPlayer (string objectID, string name, int skinID)
	{
		GameObject go = new GameObject (objectID);
		go.transform.parent = transform;
		go.transform.position = defaultSpawnPos;
		Player player = go.AddComponent<Player> ();
		player.objectID = objectID;
		player.nickName = name;
		player.skinID = skinID;
		player.pos = defaultSpawnPos;
		objectMap [objectID] = player;
	}

	public void removeObject (GameObj obj)
	{
		objectMap.Remove (obj.objectID);
		Destroy (obj.gameObject);
	}

	// the stage's objects stand under the map's transform
	public void spawnMap ()
	{
		foreach (GameObj obj in transform.GetComponentsInChildren<GameObj> ()) {
			objectMap [obj.objectID] = obj;
		}
	}
}
