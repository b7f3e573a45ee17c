using UnityEngine;

public class PhotonMenu : MonoBehaviour {
	private static PhotonMenu instance;

	void Start ()
	{
		instance = this;
	}

	public static PhotonMenu getInstance ()
	{
		return instance;
	}

	public int mySeatID ()
	{
		return System.Array.IndexOf (PhotonNetwork.playerList, PhotonNetwork.player);
	}
}
