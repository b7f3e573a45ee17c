using UnityEngine;

public class Wave : MonoBehaviour {
	public static int blockWaveFrame;
}
