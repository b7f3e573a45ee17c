public class Player : GameObj {
	public static Player GetMyPlayer ()
	{
		return (Player)MapManager.objectMap [Common.getMyPlayerID ()];
	}
}
