using UnityEngine;
using System.Collections;

public class GameUI : MonoBehaviour {
	public const int ST_READY = 0;
	public const int ST_GAME = 1;
	public const int ST_GAMEOVER = 2;
	public const int ST_STAGECLEAR = 3;

	private static GameUI instance;

	public static bool isMulti;
	public static int mySkinID;
	public static int[] playerDamage = new int[4];
	public static int[] playerDeath = new int[4];
	public static float myDamage;
	public static int myDeath;
	public static int stageID;
	public static int waveID;
	public static int state;

	public Hashtable visibleMap = new Hashtable ();

	void Start ()
	{
		instance = this;
	}

	public static GameUI GetInstance ()
	{
		return instance;
	}

	public static void setState (int s)
	{
		state = s;
	}

	public static void initStage ()
	{
		waveID = 0;
		instance.visibleMap.Clear ();
	}
}
