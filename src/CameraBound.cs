using UnityEngine;
using System.Collections;

public class CameraBound : MonoBehaviour {
	public static float checkPointID;
	public static string currentTransition;
	public static Hashtable camBoundMap = new Hashtable ();

	void Start ()
	{
		camBoundMap [name] = this;
	}

	public void setTransition (string transition)
	{
		currentTransition = transition;
	}
}
