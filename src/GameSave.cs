public class GameSave {
	public static GameSave instance = new GameSave ();

	public bool hasSound = true;
	public bool hasMusic = true;
}
