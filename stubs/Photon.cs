// Stand-in for the Photon multiplayer service: a room on this machine. An RPC sent to all players
// comes back to this player at once, as the server hands it back to every player in the room.
using System.Reflection;
using UnityEngine;

public class PunRPC : System.Attribute
{
}

public enum PhotonTargets
{
	All
}

public class PhotonPlayer
{
	public int ID;
	public string name;

	public PhotonPlayer (int id, string name)
	{
		ID = id;
		this.name = name;
	}
}

public static class PhotonNetwork
{
	public static PhotonPlayer player = new PhotonPlayer (1, "Player1");

	// The room's players, the local one first; a test standing for the server may set it.
	public static PhotonPlayer[] playerList = { player };
}

public class PhotonView : MonoBehaviour
{
	public static PhotonView Get (Component component)
	{
		return component.GetComponent<PhotonView> ();
	}

	// Delivers the call to each [PunRPC] method of that name on this view's GameObject.
	public void RPC (string methodName, PhotonTargets target, params object[] parameters)
	{
		foreach (Component component in gameObject.components.ToArray ()) {
			MethodInfo method = component.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null && method.IsDefined (typeof(PunRPC)))
				method.Invoke (component, parameters);
		}
	}
}
