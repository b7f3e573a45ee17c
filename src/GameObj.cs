using UnityEngine;

public class GameObj : MonoBehaviour {
	public const int S_THROW = 9;

	public string objectID;
	public string ownerID;
	public string nickName;
	public int skinID;
	public int rndID;
	public float hp;
	public int state;
	public int level;
	public int spawnID;
	public int teamID;
	public int lockStateFrame;
	public float dirX;
	public float dirZ;
	public Vector3 pos;
	public Vector3 vel;
	public Vector3 hurtPos;
	public string grabAnim;
	public string grabbedID;
	public string grabberID;
	public string targetID;
	public GameObj targetObj;

	public void setState (int s)
	{
		state = s;
	}
}
