using UnityEngine;

public class MyCamera : MonoBehaviour {
	private static MyCamera instance;

	void Start ()
	{
		instance = this;
	}

	public static MyCamera getInstance ()
	{
		return instance;
	}
}
