using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Common and the game classes hold static state: the tests of this one class run one at a time,
// and each sets up the scene it reads, as the engine would start it.
public class CommonTests {
	readonly StringWriter console = new StringWriter ();
	readonly Common common;
	readonly MapManager map;

	public CommonTests ()
	{
		Console.SetOut (console);
		GameSave.instance.hasSound = GameSave.instance.hasMusic = true;
		GameUI.isMulti = true;
		GameUI.state = GameUI.ST_READY;
		Common.hasGameStatus = false;
		Common.frameCount += 10;
		MapManager.objectMap.Clear ();
		MapManager.deadMap.Clear ();
		MapManager.defaultSpawnPos = MapManager.teleportPos = new Vector3 ();
		PhotonNetwork.playerList = new[] { PhotonNetwork.player };
		common = new GameObject ("Common").AddComponent<Common> ();
		map = new GameObject ("Map").AddComponent<MapManager> ();
		new GameObject ("GameUI").AddComponent<GameUI> ();
		new GameObject ("PhotonMenu").AddComponent<PhotonMenu> ();
		new GameObject ("Camera").AddComponent<MyCamera> ();
	}

	// a message as the server delivers it from another player
	void Rpc (string name, params object[] args)
	{
		PhotonView.Get (common).RPC (name, PhotonTargets.All, args);
	}

	void Action (string senderID, string objectID, int state, float hp)
	{
		Rpc ("receiveAction", senderID, objectID, state, new Vector3 (1, 2, 3), new Vector3 (0, 90, 0), new Vector3 (0, 1, 0),
			1f, 0f, hp, 7, "p1", 5, 2);
	}

	GameObj Obj (string objectID)
	{
		GameObj obj = new GameObject (objectID).AddComponent<GameObj> ();
		obj.objectID = objectID;
		obj.transform.parent = map.transform;
		MapManager.objectMap [objectID] = obj;
		return obj;
	}

	int Plays ()
	{
		return console.ToString ().Split ("AudioSource plays").Length - 1;
	}

	// stands for the other players: records the game status that reaches them
	class Peer : MonoBehaviour {
		public object[] status;

		[PunRPC]
		void receiveGameStatus (int stageID, int waveID, string playerStr, string deadStr, Vector3 spawnPos, Vector3 camPos, float checkPointID)
		{
			status = new object[] { stageID, waveID, playerStr, deadStr, spawnPos, camPos, checkPointID };
		}
	}

	[Fact]
	public void StartUpAddsViewAudioAndRandomTable ()
	{
		Assert.Same (common, Common.GetInstance ());
		Assert.NotNull (common.GetComponent<PhotonView> ());
		Assert.Distinct (Common.audios);
		Assert.All (Common.audios, a => Assert.Same (common.gameObject, a.gameObject));
		Assert.NotNull (Common.audio);
		Assert.True (Common.music.loop);
		Assert.Equal (0.5f, Common.music.volume);
		Common.setRndID (0);
		Assert.Equal (85, Common.Rnd (100));
	}

	[Fact]
	public void SoundsPlayThenStayQuietForTheirFrames ()
	{
		Common.LoadSound ("hit");
		Common.PlayForcedSound ("hit");
		Assert.Contains ("AudioSource plays hit", console.ToString ());
		Common.PlaySound ("a");
		Common.PlaySound ("a");
		Common.PlayShotSound ("b");
		Common.PlayShotSound ("b");
		Common.PlayDieSound ("c");
		Common.PlayDieSound ("c");
		Assert.Equal (4, Plays ());
		common.FixedUpdate ();
		common.FixedUpdate ();
		Common.PlayShotSound ("b");
		Common.PlaySound ("a");
		Common.PlayDieSound ("c");
		Assert.Equal (5, Plays ());
		common.FixedUpdate ();
		common.FixedUpdate ();
		Common.PlaySound ("a");
		Common.PlayDieSound ("c");
		Assert.Equal (7, Plays ());
		for (int a = 0; a < 4; a++)
			common.FixedUpdate ();
		Common.PlaySound ("d", 1);
		Common.PlaySound ("d");
		common.FixedUpdate ();
		Common.PlaySound ("d");
		Assert.Equal (9, Plays ());

		Common.audioIndex = 8;
		Common.audioIndexNext ();
		Assert.Equal (9, Common.audioIndex);
		Common.audioIndexNext ();
		Assert.Equal (0, Common.audioIndex);
	}

	[Fact]
	public void NothingPlaysWhenSwitchedOffOrUnnamed ()
	{
		GameSave.instance.hasSound = false;
		Common.PlayForcedSound ("a");
		Common.PlaySound ("a");
		Common.PlayShotSound ("a");
		Common.PlayDieSound ("a");
		GameSave.instance.hasSound = true;
		Common.PlaySound ("");
		Common.PlayShotSound ("");
		Common.PlayDieSound ("");
		GameSave.instance.hasMusic = false;
		Common.PlayMusic ("song");
		Common.LoadMusic ("song");
		Assert.Equal (0, Plays ());
		Assert.Null (Common.music.clip);
	}

	[Fact]
	public void MusicPlaysAndUnloadsThePreviousTrack ()
	{
		Common.PlayMusic ("song1");
		Common.PlayMusic ("song2");
		Assert.Equal ("song2", Common.oldMusicURL);
		Assert.Equal ("song2", Common.music.clip.name);
		Assert.Contains ("AudioClip song1 unloaded", console.ToString ());
		Common.LoadMusic ("song3");
		Assert.Equal ("song3", Common.music.clip.name);
		Assert.Equal (2, Plays ());
	}

	[Fact]
	public void SharedRandomStepsThroughTheTable ()
	{
		Common.setRndID (1);
		Assert.Equal (0.5f, Common.Rnd (10f), 4);
		Common.setRndID (999);
		Assert.Equal (72, Common.Rnd (100));
		GameObj obj = Obj ("e1");
		obj.rndID = 2;
		Assert.Equal (81, Common.Rnd (100, obj));
		Assert.Equal (0.64f, Common.Rnd (1f, obj), 4);
		Assert.Equal (4, obj.rndID);
		Assert.Equal (0, Common.rndID);
		Assert.InRange (Common.RndReal (3), 0, 2);
		Assert.InRange (Common.RndReal (3f), 0f, 3f);
	}

	[Fact]
	public void TurnToTakesTheShortWayAndDistancesMeasure ()
	{
		float pi2 = Mathf.PI * 2;
		Assert.Equal (0.3f, Common.turnTo (0.2f, 1f, 0.1f), 4);
		Assert.Equal (1f, Common.turnTo (0.95f, 1f, 0.1f), 4);
		Assert.Equal (0.05f, Common.turnTo (0.1f, pi2 - 0.1f, 0.05f), 4);
		Assert.Equal (pi2 - 0.05f, Common.turnTo (pi2 - 0.1f, 0.1f, 0.05f), 4);
		Assert.Equal (pi2 - 0.05f, Common.turnTo (-0.1f, 0.1f, 0.05f), 4);
		Assert.Equal (5f, Common.getDist (3, 4), 4);
		Assert.Equal (3f, Common.getDist3 (new Vector3 (1, 2, 2)), 4);
		Assert.Equal (3f, Common.getDist3 (new Vector3 (2, 3, 3), new Vector3 (1, 1, 1)), 4);
	}

	[Fact]
	public void GroundHeightIsTheFirstColliderBelowOutsideIgnoredLayers ()
	{
		BoxCollider ground = new GameObject ("ground").AddComponent<BoxCollider> ();
		ground.size = new Vector3 (10, 1, 10);
		ground.transform.position = new Vector3 (0, -0.5f, 0);
		foreach (int layer in new[] { 8, 9, 13, 14, 20 }) {
			BoxCollider ignored = new GameObject ("ignored").AddComponent<BoxCollider> ();
			ignored.gameObject.layer = layer;
			ignored.transform.position = new Vector3 (0, 2, 0);
		}
		Assert.Equal (0f, Common.getGroundHeight (new Vector3 (0, 5, 0)), 4);
		Assert.Equal (-99999f, Common.getGroundHeight (new Vector3 (20, 5, 0)));
		Assert.Equal (-99999f, Common.getGroundHeight (new Vector3 (0, -2, 0)));
		Object.Destroy (ground.gameObject);
	}

	[Fact]
	public void FixedUpdateCountsFrames ()
	{
		int before = Common.FrameCount ();
		common.FixedUpdate ();
		common.FixedUpdate ();
		Assert.Equal (before + 2, Common.FrameCount ());
	}

	[Fact]
	public void JoiningTakesTheHostsGameStatusOnce ()
	{
		// the host: Ann (p2) plays, enemy e1 is dead
		Peer peer = common.gameObject.AddComponent<Peer> ();
		PhotonNetwork.playerList = new[] { PhotonNetwork.player, new PhotonPlayer (2, "Ann") };
		GameObj ann = Obj ("p2");
		ann.nickName = "Ann_Lee, Jr";
		ann.skinID = 3;
		GameObj enemy = Obj ("e1");
		MapManager.deadMap ["e1"] = true;
		GameUI.stageID = 2;
		GameUI.waveID = 3;
		MapManager.defaultSpawnPos = new Vector3 (5, 0, 0);
		MapManager.targetCamPos = new Vector3 (6, 1, 0);
		CameraBound.checkPointID = 1.5f;
		common.sendGameStatus ();

		// the joiner, on the same stage map
		Common.hasGameStatus = false;
		MapManager.objectMap.Clear ();
		MapManager.deadMap.Clear ();
		GameUI.stageID = GameUI.waveID = 0;
		MapManager.defaultSpawnPos = MapManager.targetCamPos = new Vector3 ();
		GameUI.GetInstance ().visibleMap ["gate"] = true;
		GameUI.mySkinID = 4;
		Rpc ("receiveGameStatus", peer.status);

		Assert.Equal (2, GameUI.stageID);
		Assert.Equal (3, GameUI.waveID);
		Assert.Equal (GameUI.ST_GAME, GameUI.state);
		Assert.Empty (GameUI.GetInstance ().visibleMap);
		Assert.Equal (5f, MapManager.defaultSpawnPos.x);
		Assert.Equal (1f, MyCamera.getInstance ().transform.position.y);
		Player p2 = Assert.IsType<Player> (MapManager.objectMap ["p2"]);
		Assert.Equal ("Ann_Lee, Jr", p2.nickName);
		Assert.Equal (3, p2.skinID);
		Assert.Same (map.transform, p2.transform.parent);
		Assert.True (MapManager.deadMap.ContainsKey ("e1"));
		Assert.False (MapManager.objectMap.ContainsKey ("e1"));
		Assert.False (enemy);
		Player me = Player.GetMyPlayer ();
		Assert.Equal ("Player1", me.nickName);
		Assert.Equal (4, me.skinID);

		GameUI.stageID = 7;
		Rpc ("receiveGameStatus", peer.status);
		Assert.Equal (7, GameUI.stageID);
	}

	[Fact]
	public void ObjectsFollowActionsGrabsDeathsAndRemovals ()
	{
		GameObj enemy = Obj ("e1");
		enemy.teamID = 20;
		enemy.hp = 50;
		GameObj me = Obj ("p1");
		Action ("p2", "e1", 3, 40);
		Assert.Equal ("p2", enemy.ownerID);
		Assert.Equal (3, enemy.state);
		Assert.Equal (40f, enemy.hp);
		Assert.Equal (2f, enemy.transform.position.y);
		Assert.Equal (new Vector3 (2, 3.5f, 3), enemy.hurtPos);
		Assert.Same (me, enemy.targetObj);
		Assert.Equal (7, enemy.rndID);
		Assert.Equal (5, enemy.spawnID);
		Assert.Equal (2, enemy.level);
		common.sendAction (me, 4);
		Assert.Equal ("p1", me.ownerID);
		Assert.Equal (0, me.state);

		Rpc ("receiveGrab", "p2", "e1", "p1", "lift", new Vector3 (), new Vector3 (), 1f, 0f, 30f, 6, 7);
		Assert.Equal ("lift", enemy.grabAnim);
		Assert.Equal ("p1", enemy.grabbedID);
		Assert.Equal ("e1", me.grabberID);
		Assert.Equal (30f, me.hp);
		Assert.Equal (6, enemy.state);
		Assert.Equal (7, me.state);
		common.sendGrab (me, "e1");
		Assert.Equal ("p1", enemy.ownerID);

		common.sendDead ("e1");
		Assert.True (MapManager.deadMap.ContainsKey ("e1"));
		common.sendRemove ("e1");
		Assert.False (MapManager.objectMap.ContainsKey ("e1"));
		Assert.False (enemy);
	}

	[Fact]
	public void ActionsSkipOwnEchoesLockedObjectsAndRaisedEnemyHp ()
	{
		GameObj enemy = Obj ("e1");
		enemy.teamID = 20;
		enemy.hp = 50;
		Action ("p1", "e1", 3, 40);
		Assert.Equal ("p1", enemy.ownerID);
		Assert.Equal (0, enemy.state);
		enemy.lockStateFrame = Common.FrameCount () + 1;
		Action ("p2", "e1", 3, 40);
		Assert.Equal (0, enemy.state);
		enemy.lockStateFrame = 0;
		Action ("p2", "e1", 3, 80);
		Assert.Equal (3, enemy.state);
		Assert.Equal (50f, enemy.hp);
		GameObj ally = Obj ("p3");
		Action ("p2", "p3", 3, 80);
		Assert.Equal (80f, ally.hp);
	}

	[Fact]
	public void GameFlowAndScoresReachEveryone ()
	{
		common.sendGameOver ();
		Assert.Equal (GameUI.ST_GAMEOVER, GameUI.state);
		common.sendStageClear ();
		Assert.Equal (GameUI.ST_STAGECLEAR, GameUI.state);
		MapManager.defaultSpawnPos = new Vector3 (4, 0, 0);
		common.sendRestartMap ();
		Assert.Equal (GameUI.ST_READY, GameUI.state);
		Assert.Equal (4f, MapManager.defaultSpawnPos.x);

		GameUI.myDamage = 12.2f;
		GameUI.myDeath = 2;
		common.sendScore ();
		Assert.Equal (13, GameUI.playerDamage [0]);
		Assert.Equal (2, GameUI.playerDeath [0]);
		Rpc ("receiveScore", GameUI.playerDamage.Length, 1, 1);
		Rpc ("receiveScore", -1, 1, 1);
		Assert.Equal (13, GameUI.playerDamage [0]);
		Assert.DoesNotContain (1, GameUI.playerDeath);

		common.sendShowMap ("gate");
		Assert.True (GameUI.GetInstance ().visibleMap.ContainsKey ("gate"));
	}

	[Fact]
	public void ZoneSendsStraysBackAndBoundsTakeOthersTransitions ()
	{
		map.spawnPlayer ("p1", "me", 0);
		Bounds zone = new Bounds ();
		zone.SetMinMax (new Vector3 (-1, -1, -1), new Vector3 (1, 1, 1));
		common.sendZone (zone, new Vector3 (9, 0, 0));
		Assert.Equal (9f, MapManager.defaultSpawnPos.x);
		Assert.Equal (0f, MapManager.teleportPos.x);
		Player.GetMyPlayer ().pos = new Vector3 (3, 0, 0);
		common.sendZone (zone, new Vector3 (9, 0, 0));
		Assert.Equal (9f, MapManager.teleportPos.x);

		CameraBound bound = new GameObject ("bound1").AddComponent<CameraBound> ();
		CameraBound.currentTransition = "t1";
		common.sendTransition (bound);
		Rpc ("receiveTransition", "p2", "bound1", "t2");
		Assert.Equal ("t2", CameraBound.currentTransition);
		Rpc ("receiveTransition", "p1", "bound1", "t3");
		Rpc ("receiveTransition", "p2", "unknown", "t2");
		Assert.Equal ("t2", CameraBound.currentTransition);
	}

	[Fact]
	public void SinglePlayerSendsNothing ()
	{
		GameUI.isMulti = false;
		GameObj enemy = Obj ("e1");
		common.sendSpawnPlayer ("p1", "me");
		common.sendShowMap ("gate");
		common.sendScore ();
		common.sendGameStatus ();
		common.sendGameOver ();
		common.sendDead ("e1");
		common.sendRemove ("e1");
		common.sendZone (new Bounds (), new Vector3 (9, 0, 0));
		common.sendGrab (enemy, "e1");
		common.sendTransition (null);
		common.sendRestartMap ();
		common.sendAction (enemy, 3);
		common.sendStageClear ();
		Assert.Equal (GameUI.ST_READY, GameUI.state);
		Assert.Single (MapManager.objectMap);
		Assert.Empty (MapManager.deadMap);
		Assert.Empty (GameUI.GetInstance ().visibleMap);
		Assert.False (Common.hasGameStatus);
		Assert.Null (enemy.ownerID);
		Assert.NotEqual (9f, MapManager.defaultSpawnPos.x);
	}

	[Fact]
	public void NotificationsAreScheduledAndCancelled ()
	{
		Common.ScheduleNotification (60, "come back");
		Assert.Contains ("Notification 1 in 60s: SMASH CLUB: come back", console.ToString ());
		Common.CancelAllNotification ();
		Assert.Contains ("All notifications cancelled", console.ToString ());
	}

	[Fact]
	public void UtilitiesNameJoinAndCount ()
	{
		Assert.Equal ("p1", Common.getMyPlayerID ());
		Assert.Equal ("a,b", Common.ListToString (new ArrayList { "a", "b" }));
		double expected = DateTime.Now.Subtract (DateTime.MinValue).TotalSeconds;
		Assert.InRange (Common.getTimeSec (), expected - 1, expected + 1);
	}
}
