// The start: it does the engine's part. It builds the scene's objects, whose components the engine
// starts, then runs the fixed-step loop for some frames and ends.
using UnityEngine;

public static class Program {
	public static void Main ()
	{
		new GameObject ("Common").AddComponent<Common> ();
		new GameObject ("MapManager").AddComponent<MapManager> ();
		new GameObject ("GameUI").AddComponent<GameUI> ();
		new GameObject ("PhotonMenu").AddComponent<PhotonMenu> ();
		new GameObject ("MyCamera").AddComponent<MyCamera> ();

		for (int frame = 0; frame < 60; frame++)
			Common.GetInstance ().FixedUpdate ();
		Debug.Log ("frame " + Common.FrameCount ());
	}
}
