/*
 * Provides shared static services for the game: pooled audio with per-category frame throttling, a
 * reproducible pseudo-random sequence read from a fixed table, angle, distance and ground-height
 * helpers, a frame counter driven by FixedUpdate, and Photon RPC pairs that broadcast game events.
 * Start must run before the rest is used, because it creates the audio sources and the PhotonView,
 * fills the random table and stores the instance that every send method passes to PhotonView.Get.
 * Each sendX method returns early outside multiplayer, then invokes the matching receiveX on all
 * clients, the sender included. Several receivers record ownership first and then skip the rest of
 * their work for the sender's own echo. Sound throttling and send blocking compare against
 * frameCount, which advances only in FixedUpdate.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using I2.Loc;

/// <summary>
/// Almost all state here is static and shared by every instance, so a second Common in a scene
/// would overwrite the audio sources, the table and the common reference when its own Start runs.
/// </summary>
public class Common : MonoBehaviour {
	/// <summary>
	/// Assigned in Start and null before it. GetInstance returns it and every send method uses it
	/// to find the PhotonView.
	/// </summary>
	private static Common common;
	/// <summary>
	/// Frame number before which PlaySound drops calls. It is shared by all files played through
	/// PlaySound, whichever clip they name.
	/// </summary>
	private static int blockSoundFrame;
	/// <summary>
	/// Throttle frame for PlayShotSound, kept apart from the general sound window so shots and
	/// other sounds do not block each other.
	/// </summary>
	private static int blockShotSound;
	/// <summary>
	/// Throttle frame for PlayDieSound, independent of the other two windows.
	/// </summary>
	private static int blockDieSound;

	/// <summary>
	/// Shared read position in rndList for the Rnd overloads that take no GameObj. Each call
	/// advances it by one before reading.
	/// </summary>
	public static int rndID;
	/// <summary>
	/// sendGrab, sendTransition and sendAction send nothing while frameCount is at or below this
	/// value.
	/// </summary>
	public static int blockSendFrame;

	/// <summary>
	/// Holds 1000 entries to match the modulo 1000 in every Rnd overload. The entries are filled
	/// once in Start.
	/// </summary>
	static double[] rndList = new double[1000];

	/// <summary>
	/// Counts FixedUpdate steps, not rendered frames, so every frame window in this class is
	/// measured in physics steps.
	/// </summary>
	public static int frameCount;
	/// <summary>
	/// Set by sendGameStatus and by the first receiveGameStatus. While it is true, any later
	/// receiveGameStatus is ignored.
	/// </summary>
	public static bool hasGameStatus;

	/// <summary>
	/// Ten effect sources created in Start. audioIndexNext cycles audioIndex through 0 to 9 as an
	/// index into this array.
	/// </summary>
	public static AudioSource[] audios = new AudioSource[10];
	public static int audioIndex=0;
	/// <summary>
	/// Looping source at half volume, created in Start and reused by LoadMusic and PlayMusic.
	/// </summary>
	public static AudioSource music;
	/// <summary>
	/// Single source for one-shot effects; PlayForcedSound routes every effect through it.
	/// </summary>
	public static AudioSource audio;

	/// <summary>
	/// Path last passed to PlayMusic. It is recorded before the clip is loaded, so it holds the
	/// path even if loading fails.
	/// </summary>
	public static string oldMusicURL;
	/// <summary>
	/// Instance field with a default of 4; as a public MonoBehaviour field it can be overridden per
	/// instance in the Inspector.
	/// </summary>
	public int maxLives = 4;
	/// <summary>
	/// Built in Start, so getGroundHeight needs Start to have run before its raycasts use this
	/// filter.
	/// </summary>
	private static LayerMask layerMask;

	// Use this for initialization
	void Start ()
	{
		// Sets the bits for layers 8, 9, 13, 14 and 20 and inverts them. Ground raycasts therefore
		// hit every layer except those five.
		layerMask = ~((1 << 8) | (1 << 9) | (1 << 13) | (1 << 14) | (1 << 20));
		// A PhotonView is added at runtime so PhotonView.Get(common) finds one on this GameObject
		// when the send methods issue RPCs.
		gameObject.AddComponent<PhotonView> ();
		// Creates the ten pooled sources that audioIndex cycles over.
		for (int a = 0; a < 10; a++) {
			audios [a] = gameObject.AddComponent<AudioSource> ();
		}
		// The one-shot source is created apart from the pool and from music, so effects never
		// replace the music clip.
		audio = gameObject.AddComponent<AudioSource> ();
		// The music source loops, so a clip set by LoadMusic or PlayMusic repeats until it is
		// replaced.
		music = gameObject.AddComponent<AudioSource> ();
		music.loop = true;
		music.volume = 0.5f;

		// The static reference is published only after the PhotonView exists, so send methods
		// reached through it find a view to call RPCs on.
		common = this;

		// Fixed table that the Rnd overloads read in order. Two callers that start from the same
		// index read the same values in the same order, which is what makes the sequence
		// reproducible across clients.
		rndList [0] = 0.72;
		rndList [1] = 0.85;
		rndList [2] = 0.05;
		rndList [3] = 0.81;
		rndList [4] = 0.64;
		rndList [5] = 0.06;
		rndList [6] = 0.79;
		rndList [7] = 0.97;
		rndList [8] = 0.46;
		rndList [9] = 0.58;
		rndList [10] = 0.06;
		rndList [11] = 0.05;
		rndList [12] = 0.19;
		rndList [13] = 0.77;
		rndList [14] = 0.07;
		rndList [15] = 0.27;
		rndList [16] = 0.49;
		rndList [17] = 0.68;
		rndList [18] = 0.52;
		rndList [19] = 0.91;
		rndList [20] = 0.85;
		rndList [21] = 0.55;
		rndList [22] = 0.45;
		rndList [23] = 0.55;
		rndList [24] = 0.16;
		rndList [25] = 0.27;
		rndList [26] = 0.79;
		rndList [27] = 0.99;
		rndList [28] = 0.85;
		rndList [29] = 0.05;
		rndList [30] = 0.71;
		rndList [31] = 0.52;
		rndList [32] = 0.07;
		rndList [33] = 0.57;
		rndList [34] = 0.15;
		rndList [35] = 0.45;
		rndList [36] = 0.99;
		rndList [37] = 0.79;
		rndList [38] = 0.1;
		rndList [39] = 0.28;
		rndList [40] = 0.34;
		rndList [41] = 0.16;
		rndList [42] = 0.11;
		rndList [43] = 0.51;
		rndList [44] = 0.24;
		rndList [45] = 0.24;
		rndList [46] = 0.46;
		rndList [47] = 0.11;
		rndList [48] = 0.09;
		rndList [49] = 0.16;
		rndList [50] = 0.75;
		rndList [51] = 0.97;
		rndList [52] = 0.34;
		rndList [53] = 0.05;
		rndList [54] = 0.7;
		rndList [55] = 0.62;
		rndList [56] = 0.01;
		rndList [57] = 0.06;
		rndList [58] = 0.78;
		rndList [59] = 0.23;
		rndList [60] = 0.61;
		rndList [61] = 0.12;
		rndList [62] = 0.11;
		rndList [63] = 0.63;
		rndList [64] = 0.41;
		rndList [65] = 0.75;
		rndList [66] = 0.2;
		rndList [67] = 0.91;
		rndList [68] = 0.4;
		rndList [69] = 0.95;
		rndList [70] = 0.55;
		rndList [71] = 0.8;
		rndList [72] = 0.61;
		rndList [73] = 0.97;
		rndList [74] = 0.52;
		rndList [75] = 0.96;
		rndList [76] = 0.18;
		rndList [77] = 0.01;
		rndList [78] = 0.18;
		rndList [79] = 0.67;
		rndList [80] = 0.3;
		rndList [81] = 0.07;
		rndList [82] = 0.57;
		rndList [83] = 0.98;
		rndList [84] = 0.4;
		rndList [85] = 0.32;
		rndList [86] = 0.99;
		rndList [87] = 0.77;
		rndList [88] = 0.61;
		rndList [89] = 0.33;
		rndList [90] = 0.67;
		rndList [91] = 0.79;
		rndList [92] = 0.28;
		rndList [93] = 0.17;
		rndList [94] = 0.9;
		rndList [95] = 0.82;
		rndList [96] = 0.87;
		rndList [97] = 0.94;
		rndList [98] = 0.57;
		rndList [99] = 0.81;
		rndList [100] = 0.89;
		rndList [101] = 0.75;
		rndList [102] = 0.73;
		rndList [103] = 0.41;
		rndList [104] = 0.07;
		rndList [105] = 0.11;
		rndList [106] = 0.35;
		rndList [107] = 0.93;
		rndList [108] = 0.82;
		rndList [109] = 0.9;
		rndList [110] = 0.37;
		rndList [111] = 0.52;
		rndList [112] = 0.96;
		rndList [113] = 0.89;
		rndList [114] = 0.75;
		rndList [115] = 0.97;
		rndList [116] = 0.68;
		rndList [117] = 0.16;
		rndList [118] = 0.26;
		rndList [119] = 0.37;
		rndList [120] = 0.15;
		rndList [121] = 0.82;
		rndList [122] = 0.92;
		rndList [123] = 0.95;
		rndList [124] = 0.74;
		rndList [125] = 0.63;
		rndList [126] = 0.81;
		rndList [127] = 0.25;
		rndList [128] = 0.21;
		rndList [129] = 0.35;
		rndList [130] = 0;
		rndList [131] = 0.75;
		rndList [132] = 0.43;
		rndList [133] = 0.21;
		rndList [134] = 0.17;
		rndList [135] = 0.68;
		rndList [136] = 0.67;
		rndList [137] = 0.33;
		rndList [138] = 0.45;
		rndList [139] = 0.52;
		rndList [140] = 0.93;
		rndList [141] = 0.94;
		rndList [142] = 0.03;
		rndList [143] = 0.69;
		rndList [144] = 0.13;
		rndList [145] = 0.31;
		rndList [146] = 0.02;
		rndList [147] = 0.4;
		rndList [148] = 0.17;
		rndList [149] = 0.84;
		rndList [150] = 0.88;
		rndList [151] = 0.27;
		rndList [152] = 0.58;
		rndList [153] = 0.28;
		rndList [154] = 0.76;
		rndList [155] = 0.5;
		rndList [156] = 0.19;
		rndList [157] = 0.64;
		rndList [158] = 0.29;
		rndList [159] = 0.41;
		rndList [160] = 0.39;
		rndList [161] = 0.17;
		rndList [162] = 0.3;
		rndList [163] = 0.92;
		rndList [164] = 0.21;
		rndList [165] = 0.65;
		rndList [166] = 0.9;
		rndList [167] = 0.27;
		rndList [168] = 0.42;
		rndList [169] = 0.25;
		rndList [170] = 0.42;
		rndList [171] = 0.07;
		rndList [172] = 0.98;
		rndList [173] = 0.6;
		rndList [174] = 0.71;
		rndList [175] = 0.43;
		rndList [176] = 0.72;
		rndList [177] = 0.22;
		rndList [178] = 0.34;
		rndList [179] = 0.56;
		rndList [180] = 0.4;
		rndList [181] = 0.52;
		rndList [182] = 0.58;
		rndList [183] = 0.31;
		rndList [184] = 0.98;
		rndList [185] = 0.8;
		rndList [186] = 0.08;
		rndList [187] = 0.55;
		rndList [188] = 0.11;
		rndList [189] = 0.06;
		rndList [190] = 0.11;
		rndList [191] = 0.43;
		rndList [192] = 0.41;
		rndList [193] = 0.85;
		rndList [194] = 0.46;
		rndList [195] = 0.5;
		rndList [196] = 0.14;
		rndList [197] = 0.72;
		rndList [198] = 0.65;
		rndList [199] = 0.07;
		rndList [200] = 0.39;
		rndList [201] = 0.63;
		rndList [202] = 0.82;
		rndList [203] = 0.27;
		rndList [204] = 0.14;
		rndList [205] = 0.45;
		rndList [206] = 0.49;
		rndList [207] = 0.44;
		rndList [208] = 0.67;
		rndList [209] = 0.91;
		rndList [210] = 0.79;
		rndList [211] = 0.42;
		rndList [212] = 0.01;
		rndList [213] = 0.11;
		rndList [214] = 0.31;
		rndList [215] = 0.21;
		rndList [216] = 0.3;
		rndList [217] = 0.93;
		rndList [218] = 0.58;
		rndList [219] = 0.11;
		rndList [220] = 0.5;
		rndList [221] = 0.06;
		rndList [222] = 0.42;
		rndList [223] = 0.36;
		rndList [224] = 0.34;
		rndList [225] = 0.69;
		rndList [226] = 0.41;
		rndList [227] = 0.55;
		rndList [228] = 0.37;
		rndList [229] = 0.12;
		rndList [230] = 0.91;
		rndList [231] = 0.81;
		rndList [232] = 0.21;
		rndList [233] = 0.42;
		rndList [234] = 0.38;
		rndList [235] = 0.18;
		rndList [236] = 0.33;
		rndList [237] = 0.27;
		rndList [238] = 0.6;
		rndList [239] = 0.7;
		rndList [240] = 0.39;
		rndList [241] = 0.64;
		rndList [242] = 0.69;
		rndList [243] = 0.25;
		rndList [244] = 0.44;
		rndList [245] = 0.53;
		rndList [246] = 0.47;
		rndList [247] = 0.16;
		rndList [248] = 0.16;
		rndList [249] = 0.02;
		rndList [250] = 0.44;
		rndList [251] = 0.06;
		rndList [252] = 0.92;
		rndList [253] = 0.29;
		rndList [254] = 0.04;
		rndList [255] = 0.66;
		rndList [256] = 0.95;
		rndList [257] = 0.68;
		rndList [258] = 0.42;
		rndList [259] = 0.01;
		rndList [260] = 0.93;
		rndList [261] = 0.6;
		rndList [262] = 0.98;
		rndList [263] = 0.47;
		rndList [264] = 0.2;
		rndList [265] = 0.64;
		rndList [266] = 0.83;
		rndList [267] = 0.04;
		rndList [268] = 0.13;
		rndList [269] = 0.7;
		rndList [270] = 0.05;
		rndList [271] = 0.8;
		rndList [272] = 0.55;
		rndList [273] = 0.05;
		rndList [274] = 0.06;
		rndList [275] = 0.74;
		rndList [276] = 0.61;
		rndList [277] = 0.61;
		rndList [278] = 0.94;
		rndList [279] = 0.97;
		rndList [280] = 0.48;
		rndList [281] = 0.51;
		rndList [282] = 0.05;
		rndList [283] = 0.78;
		rndList [284] = 0.12;
		rndList [285] = 0.87;
		rndList [286] = 0.68;
		rndList [287] = 0.71;
		rndList [288] = 0.8;
		rndList [289] = 0.25;
		rndList [290] = 0.96;
		rndList [291] = 0.22;
		rndList [292] = 0.42;
		rndList [293] = 0.61;
		rndList [294] = 0.43;
		rndList [295] = 0.92;
		rndList [296] = 0.61;
		rndList [297] = 0.88;
		rndList [298] = 0.15;
		rndList [299] = 0.99;
		rndList [300] = 0.51;
		rndList [301] = 0.94;
		rndList [302] = 0.43;
		rndList [303] = 0.21;
		rndList [304] = 0.29;
		rndList [305] = 0.01;
		rndList [306] = 0.84;
		rndList [307] = 0.55;
		rndList [308] = 0.64;
		rndList [309] = 0.61;
		rndList [310] = 0.35;
		rndList [311] = 0.08;
		rndList [312] = 0.64;
		rndList [313] = 0.86;
		rndList [314] = 0.08;
		rndList [315] = 0.62;
		rndList [316] = 0.18;
		rndList [317] = 0.7;
		rndList [318] = 0.88;
		rndList [319] = 0.04;
		rndList [320] = 0.74;
		rndList [321] = 0.71;
		rndList [322] = 0.56;
		rndList [323] = 0.7;
		rndList [324] = 0.56;
		rndList [325] = 0.6;
		rndList [326] = 0.82;
		rndList [327] = 0.46;
		rndList [328] = 0.87;
		rndList [329] = 0.47;
		rndList [330] = 0.1;
		rndList [331] = 0.12;
		rndList [332] = 0.6;
		rndList [333] = 0.88;
		rndList [334] = 0.12;
		rndList [335] = 0.73;
		rndList [336] = 0.53;
		rndList [337] = 0.31;
		rndList [338] = 0.33;
		rndList [339] = 0.06;
		rndList [340] = 0.53;
		rndList [341] = 0.1;
		rndList [342] = 0.19;
		rndList [343] = 0.24;
		rndList [344] = 0.99;
		rndList [345] = 0.77;
		rndList [346] = 0.37;
		rndList [347] = 0.85;
		rndList [348] = 0.09;
		rndList [349] = 0.17;
		rndList [350] = 0.85;
		rndList [351] = 0.92;
		rndList [352] = 0.81;
		rndList [353] = 0.26;
		rndList [354] = 0.83;
		rndList [355] = 0.83;
		rndList [356] = 0.83;
		rndList [357] = 0.27;
		rndList [358] = 0.75;
		rndList [359] = 0;
		rndList [360] = 0.44;
		rndList [361] = 0.57;
		rndList [362] = 0.15;
		rndList [363] = 0.37;
		rndList [364] = 0.78;
		rndList [365] = 0.51;
		rndList [366] = 0;
		rndList [367] = 0.07;
		rndList [368] = 0.94;
		rndList [369] = 0.45;
		rndList [370] = 0.49;
		rndList [371] = 0.51;
		rndList [372] = 0.12;
		rndList [373] = 0.97;
		rndList [374] = 0.11;
		rndList [375] = 0.52;
		rndList [376] = 0.34;
		rndList [377] = 0.78;
		rndList [378] = 0.63;
		rndList [379] = 0.47;
		rndList [380] = 0.65;
		rndList [381] = 0.37;
		rndList [382] = 0.53;
		rndList [383] = 0.31;
		rndList [384] = 0.5;
		rndList [385] = 0.07;
		rndList [386] = 0.34;
		rndList [387] = 0.31;
		rndList [388] = 0.87;
		rndList [389] = 0.52;
		rndList [390] = 0.77;
		rndList [391] = 0.25;
		rndList [392] = 0.95;
		rndList [393] = 0.94;
		rndList [394] = 0.36;
		rndList [395] = 0.37;
		rndList [396] = 0.84;
		rndList [397] = 0.5;
		rndList [398] = 0.11;
		rndList [399] = 0.43;
		rndList [400] = 0.24;
		rndList [401] = 0.51;
		rndList [402] = 0;
		rndList [403] = 0.74;
		rndList [404] = 0.07;
		rndList [405] = 0.58;
		rndList [406] = 0.16;
		rndList [407] = 0.76;
		rndList [408] = 0.98;
		rndList [409] = 0.99;
		rndList [410] = 0.82;
		rndList [411] = 0.33;
		rndList [412] = 0.15;
		rndList [413] = 0.05;
		rndList [414] = 0.56;
		rndList [415] = 0.35;
		rndList [416] = 0.95;
		rndList [417] = 0.85;
		rndList [418] = 0.09;
		rndList [419] = 0.55;
		rndList [420] = 0.7;
		rndList [421] = 0.43;
		rndList [422] = 0.9;
		rndList [423] = 0.99;
		rndList [424] = 0.79;
		rndList [425] = 0.2;
		rndList [426] = 0.06;
		rndList [427] = 0.86;
		rndList [428] = 0.34;
		rndList [429] = 0.2;
		rndList [430] = 0;
		rndList [431] = 0.81;
		rndList [432] = 0.16;
		rndList [433] = 0.66;
		rndList [434] = 0.13;
		rndList [435] = 0.65;
		rndList [436] = 0.25;
		rndList [437] = 0.94;
		rndList [438] = 0.15;
		rndList [439] = 0.59;
		rndList [440] = 0.44;
		rndList [441] = 0.28;
		rndList [442] = 0.12;
		rndList [443] = 0.59;
		rndList [444] = 0.51;
		rndList [445] = 0.72;
		rndList [446] = 0.57;
		rndList [447] = 0.52;
		rndList [448] = 0.5;
		rndList [449] = 0.92;
		rndList [450] = 0.16;
		rndList [451] = 0.26;
		rndList [452] = 0.38;
		rndList [453] = 0.82;
		rndList [454] = 0.39;
		rndList [455] = 0.82;
		rndList [456] = 0.5;
		rndList [457] = 0.03;
		rndList [458] = 0.45;
		rndList [459] = 0.47;
		rndList [460] = 0.84;
		rndList [461] = 0.63;
		rndList [462] = 0.66;
		rndList [463] = 0.91;
		rndList [464] = 0.4;
		rndList [465] = 0.54;
		rndList [466] = 0.14;
		rndList [467] = 0.33;
		rndList [468] = 0.88;
		rndList [469] = 0.43;
		rndList [470] = 0.89;
		rndList [471] = 0.51;
		rndList [472] = 0.86;
		rndList [473] = 0.09;
		rndList [474] = 0.85;
		rndList [475] = 0.56;
		rndList [476] = 0.67;
		rndList [477] = 0.76;
		rndList [478] = 0.44;
		rndList [479] = 0.32;
		rndList [480] = 0.29;
		rndList [481] = 0.42;
		rndList [482] = 0.71;
		rndList [483] = 0.4;
		rndList [484] = 0.62;
		rndList [485] = 0.47;
		rndList [486] = 0.14;
		rndList [487] = 0.2;
		rndList [488] = 0.59;
		rndList [489] = 0.06;
		rndList [490] = 0.95;
		rndList [491] = 0.42;
		rndList [492] = 0.57;
		rndList [493] = 0.15;
		rndList [494] = 0.22;
		rndList [495] = 0.91;
		rndList [496] = 0.03;
		rndList [497] = 0.52;
		rndList [498] = 0.46;
		rndList [499] = 0.62;
		rndList [500] = 0.28;
		rndList [501] = 0.04;
		rndList [502] = 0.64;
		rndList [503] = 0.34;
		rndList [504] = 0.53;
		rndList [505] = 0.62;
		rndList [506] = 0.76;
		rndList [507] = 0.75;
		rndList [508] = 0.89;
		rndList [509] = 0.68;
		rndList [510] = 0.96;
		rndList [511] = 0.71;
		rndList [512] = 0.91;
		rndList [513] = 0.3;
		rndList [514] = 0.73;
		rndList [515] = 0.33;
		rndList [516] = 0.54;
		rndList [517] = 0.55;
		rndList [518] = 0.89;
		rndList [519] = 0.96;
		rndList [520] = 0.2;
		rndList [521] = 0.38;
		rndList [522] = 0.55;
		rndList [523] = 0.2;
		rndList [524] = 0.08;
		rndList [525] = 0.54;
		rndList [526] = 0.28;
		rndList [527] = 0.13;
		rndList [528] = 0.83;
		rndList [529] = 0.51;
		rndList [530] = 0.29;
		rndList [531] = 0.6;
		rndList [532] = 0.22;
		rndList [533] = 0.55;
		rndList [534] = 0.17;
		rndList [535] = 0.03;
		rndList [536] = 0.32;
		rndList [537] = 0.27;
		rndList [538] = 0.57;
		rndList [539] = 0.35;
		rndList [540] = 0.02;
		rndList [541] = 0.82;
		rndList [542] = 0.46;
		rndList [543] = 0.4;
		rndList [544] = 0.49;
		rndList [545] = 0.42;
		rndList [546] = 0.82;
		rndList [547] = 0.93;
		rndList [548] = 0.35;
		rndList [549] = 0.66;
		rndList [550] = 0.78;
		rndList [551] = 0.8;
		rndList [552] = 0.21;
		rndList [553] = 0.28;
		rndList [554] = 0.73;
		rndList [555] = 0.46;
		rndList [556] = 0.46;
		rndList [557] = 0.23;
		rndList [558] = 0.38;
		rndList [559] = 0.98;
		rndList [560] = 0.94;
		rndList [561] = 0.41;
		rndList [562] = 0.96;
		rndList [563] = 0.8;
		rndList [564] = 0.82;
		rndList [565] = 0.98;
		rndList [566] = 0.28;
		rndList [567] = 0.8;
		rndList [568] = 0.66;
		rndList [569] = 0.99;
		rndList [570] = 0.9;
		rndList [571] = 0.72;
		rndList [572] = 0.66;
		rndList [573] = 0.63;
		rndList [574] = 0.38;
		rndList [575] = 0.71;
		rndList [576] = 0.5;
		rndList [577] = 0.71;
		rndList [578] = 0.29;
		rndList [579] = 0.94;
		rndList [580] = 0.36;
		rndList [581] = 0.13;
		rndList [582] = 0.68;
		rndList [583] = 0.21;
		rndList [584] = 0.41;
		rndList [585] = 0.6;
		rndList [586] = 0.93;
		rndList [587] = 0.5;
		rndList [588] = 0.47;
		rndList [589] = 0.84;
		rndList [590] = 0.34;
		rndList [591] = 0.2;
		rndList [592] = 0.96;
		rndList [593] = 0.49;
		rndList [594] = 0.38;
		rndList [595] = 0.96;
		rndList [596] = 0.75;
		rndList [597] = 0.62;
		rndList [598] = 0.73;
		rndList [599] = 0.04;
		rndList [600] = 0.2;
		rndList [601] = 0.53;
		rndList [602] = 0.27;
		rndList [603] = 0.64;
		rndList [604] = 0.31;
		rndList [605] = 0.89;
		rndList [606] = 0.62;
		rndList [607] = 0.12;
		rndList [608] = 0.68;
		rndList [609] = 0.54;
		rndList [610] = 0.95;
		rndList [611] = 0.82;
		rndList [612] = 0.27;
		rndList [613] = 0.68;
		rndList [614] = 0.61;
		rndList [615] = 0.1;
		rndList [616] = 0.85;
		rndList [617] = 0.38;
		rndList [618] = 0.56;
		rndList [619] = 0.95;
		rndList [620] = 0.84;
		rndList [621] = 0.41;
		rndList [622] = 0.64;
		rndList [623] = 0.45;
		rndList [624] = 0.21;
		rndList [625] = 0.96;
		rndList [626] = 0.37;
		rndList [627] = 0.21;
		rndList [628] = 0.81;
		rndList [629] = 0.95;
		rndList [630] = 0.34;
		rndList [631] = 0.52;
		rndList [632] = 0.89;
		rndList [633] = 0.05;
		rndList [634] = 0.12;
		rndList [635] = 0.44;
		rndList [636] = 0.59;
		rndList [637] = 0.16;
		rndList [638] = 0.2;
		rndList [639] = 0.77;
		rndList [640] = 0.21;
		rndList [641] = 0.02;
		rndList [642] = 0.79;
		rndList [643] = 0.6;
		rndList [644] = 0.27;
		rndList [645] = 0.96;
		rndList [646] = 0.74;
		rndList [647] = 0.65;
		rndList [648] = 0.85;
		rndList [649] = 0.04;
		rndList [650] = 0.81;
		rndList [651] = 0.58;
		rndList [652] = 0.79;
		rndList [653] = 0.16;
		rndList [654] = 0.11;
		rndList [655] = 0.16;
		rndList [656] = 0.38;
		rndList [657] = 0.87;
		rndList [658] = 0.44;
		rndList [659] = 0.01;
		rndList [660] = 0.56;
		rndList [661] = 0.29;
		rndList [662] = 0.23;
		rndList [663] = 0.87;
		rndList [664] = 0.26;
		rndList [665] = 0.59;
		rndList [666] = 0.9;
		rndList [667] = 0.27;
		rndList [668] = 0.6;
		rndList [669] = 0.76;
		rndList [670] = 0.13;
		rndList [671] = 0.17;
		rndList [672] = 0.06;
		rndList [673] = 0.8;
		rndList [674] = 0.44;
		rndList [675] = 0.35;
		rndList [676] = 0.64;
		rndList [677] = 0.41;
		rndList [678] = 0.18;
		rndList [679] = 0.76;
		rndList [680] = 0.61;
		rndList [681] = 0.65;
		rndList [682] = 0.03;
		rndList [683] = 0.58;
		rndList [684] = 0.73;
		rndList [685] = 0.77;
		rndList [686] = 0.21;
		rndList [687] = 0.52;
		rndList [688] = 0.32;
		rndList [689] = 0.17;
		rndList [690] = 0.91;
		rndList [691] = 0.83;
		rndList [692] = 0.69;
		rndList [693] = 0.9;
		rndList [694] = 0.73;
		rndList [695] = 0.05;
		rndList [696] = 0.95;
		rndList [697] = 0.52;
		rndList [698] = 0.26;
		rndList [699] = 0.74;
		rndList [700] = 0.13;
		rndList [701] = 0.68;
		rndList [702] = 0.21;
		rndList [703] = 0.4;
		rndList [704] = 0.78;
		rndList [705] = 0.33;
		rndList [706] = 0.27;
		rndList [707] = 0.85;
		rndList [708] = 0.85;
		rndList [709] = 0.76;
		rndList [710] = 0.37;
		rndList [711] = 0.54;
		rndList [712] = 0.13;
		rndList [713] = 0.97;
		rndList [714] = 0.9;
		rndList [715] = 0.61;
		rndList [716] = 0.54;
		rndList [717] = 0.69;
		rndList [718] = 0.91;
		rndList [719] = 0.97;
		rndList [720] = 0.88;
		rndList [721] = 0.07;
		rndList [722] = 0.92;
		rndList [723] = 0.9;
		rndList [724] = 0.9;
		rndList [725] = 0;
		rndList [726] = 0.52;
		rndList [727] = 0.04;
		rndList [728] = 0.87;
		rndList [729] = 0.3;
		rndList [730] = 0.55;
		rndList [731] = 0.72;
		rndList [732] = 0.64;
		rndList [733] = 0.44;
		rndList [734] = 0.41;
		rndList [735] = 0.41;
		rndList [736] = 0.38;
		rndList [737] = 0.86;
		rndList [738] = 0.49;
		rndList [739] = 0.33;
		rndList [740] = 0.18;
		rndList [741] = 0.37;
		rndList [742] = 0.4;
		rndList [743] = 0.67;
		rndList [744] = 0.35;
		rndList [745] = 0.87;
		rndList [746] = 0.35;
		rndList [747] = 0.68;
		rndList [748] = 0.04;
		rndList [749] = 0.29;
		rndList [750] = 0.55;
		rndList [751] = 0.25;
		rndList [752] = 0.71;
		rndList [753] = 0.3;
		rndList [754] = 0.32;
		rndList [755] = 0.06;
		rndList [756] = 0.15;
		rndList [757] = 0.67;
		rndList [758] = 0.7;
		rndList [759] = 0.18;
		rndList [760] = 0.25;
		rndList [761] = 0.37;
		rndList [762] = 0.94;
		rndList [763] = 0.09;
		rndList [764] = 0.11;
		rndList [765] = 0.02;
		rndList [766] = 0.33;
		rndList [767] = 0.03;
		rndList [768] = 0.24;
		rndList [769] = 0.26;
		rndList [770] = 0.03;
		rndList [771] = 0.65;
		rndList [772] = 0.25;
		rndList [773] = 0.89;
		rndList [774] = 0.25;
		rndList [775] = 0.05;
		rndList [776] = 0.5;
		rndList [777] = 0.38;
		rndList [778] = 0.88;
		rndList [779] = 0.36;
		rndList [780] = 0.14;
		rndList [781] = 0.54;
		rndList [782] = 0.54;
		rndList [783] = 0.3;
		rndList [784] = 0.25;
		rndList [785] = 0.58;
		rndList [786] = 0.02;
		rndList [787] = 0.27;
		rndList [788] = 0.41;
		rndList [789] = 0.69;
		rndList [790] = 0.21;
		rndList [791] = 0.22;
		rndList [792] = 0.16;
		rndList [793] = 0.71;
		rndList [794] = 0.89;
		rndList [795] = 0.38;
		rndList [796] = 0.13;
		rndList [797] = 0.18;
		rndList [798] = 0.11;
		rndList [799] = 0.05;
		rndList [800] = 0.75;
		rndList [801] = 0.23;
		rndList [802] = 0.52;
		rndList [803] = 0.28;
		rndList [804] = 0.18;
		rndList [805] = 0.06;
		rndList [806] = 0.58;
		rndList [807] = 0.55;
		rndList [808] = 0.39;
		rndList [809] = 0.92;
		rndList [810] = 0.22;
		rndList [811] = 0.21;
		rndList [812] = 0.19;
		rndList [813] = 0.36;
		rndList [814] = 0.87;
		rndList [815] = 0.61;
		rndList [816] = 0.56;
		rndList [817] = 0.94;
		rndList [818] = 0.69;
		rndList [819] = 0.65;
		rndList [820] = 0.71;
		rndList [821] = 0.88;
		rndList [822] = 0.08;
		rndList [823] = 0.6;
		rndList [824] = 0.94;
		rndList [825] = 0.65;
		rndList [826] = 0.81;
		rndList [827] = 0.87;
		rndList [828] = 0.55;
		rndList [829] = 0.83;
		rndList [830] = 0;
		rndList [831] = 0.94;
		rndList [832] = 0.36;
		rndList [833] = 0.6;
		rndList [834] = 0.23;
		rndList [835] = 0.54;
		rndList [836] = 0.82;
		rndList [837] = 0.72;
		rndList [838] = 0.93;
		rndList [839] = 0.5;
		rndList [840] = 0.66;
		rndList [841] = 0.36;
		rndList [842] = 0;
		rndList [843] = 0.43;
		rndList [844] = 0.26;
		rndList [845] = 0.96;
		rndList [846] = 0.28;
		rndList [847] = 0.9;
		rndList [848] = 0.19;
		rndList [849] = 0.24;
		rndList [850] = 0.47;
		rndList [851] = 0.21;
		rndList [852] = 0.57;
		rndList [853] = 0.94;
		rndList [854] = 0.52;
		rndList [855] = 0.12;
		rndList [856] = 0.28;
		rndList [857] = 0.07;
		rndList [858] = 0.21;
		rndList [859] = 0.71;
		rndList [860] = 0.75;
		rndList [861] = 0.37;
		rndList [862] = 0.82;
		rndList [863] = 0.81;
		rndList [864] = 0.76;
		rndList [865] = 0.32;
		rndList [866] = 0.49;
		rndList [867] = 0.92;
		rndList [868] = 0.94;
		rndList [869] = 0.93;
		rndList [870] = 0.4;
		rndList [871] = 0.94;
		rndList [872] = 0.82;
		rndList [873] = 0.89;
		rndList [874] = 0.48;
		rndList [875] = 0.04;
		rndList [876] = 0.84;
		rndList [877] = 0.68;
		rndList [878] = 0.73;
		rndList [879] = 0.63;
		rndList [880] = 0.96;
		rndList [881] = 0.47;
		rndList [882] = 0.79;
		rndList [883] = 0.71;
		rndList [884] = 0.73;
		rndList [885] = 0.92;
		rndList [886] = 0.93;
		rndList [887] = 0.75;
		rndList [888] = 0.04;
		rndList [889] = 0.03;
		rndList [890] = 0.87;
		rndList [891] = 0.13;
		rndList [892] = 0.16;
		rndList [893] = 0.48;
		rndList [894] = 0.73;
		rndList [895] = 0.14;
		rndList [896] = 0.53;
		rndList [897] = 0.53;
		rndList [898] = 0.66;
		rndList [899] = 0;
		rndList [900] = 0.91;
		rndList [901] = 0.1;
		rndList [902] = 0.64;
		rndList [903] = 0.62;
		rndList [904] = 0.57;
		rndList [905] = 0.79;
		rndList [906] = 0.92;
		rndList [907] = 0.83;
		rndList [908] = 0.44;
		rndList [909] = 0.45;
		rndList [910] = 0.15;
		rndList [911] = 0.24;
		rndList [912] = 0.37;
		rndList [913] = 0.88;
		rndList [914] = 0.57;
		rndList [915] = 0.56;
		rndList [916] = 0.56;
		rndList [917] = 0.11;
		rndList [918] = 0.83;
		rndList [919] = 0.71;
		rndList [920] = 0.11;
		rndList [921] = 0.43;
		rndList [922] = 0.05;
		rndList [923] = 0.22;
		rndList [924] = 0.24;
		rndList [925] = 0.07;
		rndList [926] = 0.28;
		rndList [927] = 0.12;
		rndList [928] = 0.3;
		rndList [929] = 0.67;
		rndList [930] = 0.95;
		rndList [931] = 0.87;
		rndList [932] = 0.02;
		rndList [933] = 0.2;
		rndList [934] = 0.98;
		rndList [935] = 0.42;
		rndList [936] = 0.24;
		rndList [937] = 0.53;
		rndList [938] = 0.01;
		rndList [939] = 0.33;
		rndList [940] = 0.95;
		rndList [941] = 0.53;
		rndList [942] = 0.79;
		rndList [943] = 0.34;
		rndList [944] = 0.24;
		rndList [945] = 0.28;
		rndList [946] = 0.45;
		rndList [947] = 0.12;
		rndList [948] = 0.13;
		rndList [949] = 0.34;
		rndList [950] = 0.96;
		rndList [951] = 0.13;
		rndList [952] = 0.26;
		rndList [953] = 0.65;
		rndList [954] = 0.72;
		rndList [955] = 0.94;
		rndList [956] = 0.54;
		rndList [957] = 0.84;
		rndList [958] = 0.58;
		rndList [959] = 0.91;
		rndList [960] = 0.12;
		rndList [961] = 0.94;
		rndList [962] = 0.31;
		rndList [963] = 0.89;
		rndList [964] = 0.79;
		rndList [965] = 0.68;
		rndList [966] = 0.61;
		rndList [967] = 0.82;
		rndList [968] = 0.12;
		rndList [969] = 0.67;
		rndList [970] = 0.45;
		rndList [971] = 0.16;
		rndList [972] = 0.06;
		rndList [973] = 0.84;
		rndList [974] = 0.56;
		rndList [975] = 0.11;
		rndList [976] = 0.31;
		rndList [977] = 0.59;
		rndList [978] = 0.19;
		rndList [979] = 0.82;
		rndList [980] = 0.18;
		rndList [981] = 0.13;
		rndList [982] = 0.54;
		rndList [983] = 0.36;
		rndList [984] = 0.86;
		rndList [985] = 0.62;
		rndList [986] = 0.69;
		rndList [987] = 0.85;
		rndList [988] = 0.16;
		rndList [989] = 0.91;
		rndList [990] = 0.6;
		rndList [991] = 0.56;
		rndList [992] = 0.58;
		rndList [993] = 0.78;
		rndList [994] = 0.46;
		rndList [995] = 0.09;
		rndList [996] = 0.18;
		rndList [997] = 0.43;
		rndList [998] = 0.13;
		rndList [999] = 0.14;
	}

	/// <summary>
	/// Advances the pool index and wraps past the last source; for example 9 becomes 10 and is
	/// reset to 0.
	/// </summary>
	public static void audioIndexNext() {
		audioIndex ++;
		if (audioIndex >= 10)
			audioIndex = 0;
	}

	/// <summary>
	/// Clip cache keyed by resource path. Whatever Resources.Load returns is stored, including null
	/// for a missing path, so a bad path is not looked up again.
	/// </summary>
	static Dictionary<string, AudioClip> audioList = new Dictionary<string, AudioClip>();

	/// <summary>
	/// Preloads a clip into the cache without playing it. The call does nothing when sound is off
	/// or the path is null or empty.
	/// </summary>
	public static void LoadSound(string file){
		if (!GameSave.instance.hasSound)
			return;

		if (file == null || file == string.Empty)
			return;
		AudioClip clip = null;
		
		// Checking the cache before Add loads each path only once and avoids the duplicate-key
		// exception that Dictionary.Add throws.
		if (!audioList.TryGetValue (file, out clip)) {
			clip = (AudioClip)Resources.Load (file);
			audioList.Add (file, clip);
		}	
	}

	/// <summary>
	/// Assigns the music clip without starting playback and without updating oldMusicURL, so a
	/// later PlayMusic call is needed to hear it.
	/// </summary>
	public static void LoadMusic(string file){
		if (!GameSave.instance.hasMusic)
			return;

		
		if (file == null || file == string.Empty)
			return;
		music.clip = (AudioClip)Resources.Load (file);
		
	}

	/// <summary>
	/// Replaces the music clip and starts it playing. oldMusicURL is stored first so the requested
	/// path is kept even when nothing loads.
	/// </summary>
	public static void PlayMusic(string file){
		if (!GameSave.instance.hasMusic)
			return;

		oldMusicURL = file;

		// A Unity object tests false when it is unassigned or destroyed. The old clip's audio data
		// is released only when a clip is actually present.
		if (music.clip)
            music.clip.UnloadAudioData();
		music.clip = (AudioClip)Resources.Load (file);
		music.Play ();
	}

	/// <summary>
	/// Plays a clip with no frame throttle. The cache is filled on first use, so the first call for
	/// each path pays the Resources.Load cost.
	/// </summary>
	public static void PlayForcedSound(string file){
		if (!GameSave.instance.hasSound)
			return;

		if (file == null)
			return;

		AudioClip clip = null;
		
		if (!audioList.TryGetValue (file, out clip)) {
			clip = (AudioClip)Resources.Load (file);
			audioList.Add (file, clip);
		}	

		// PlayOneShot mixes overlapping clips on the single effects source instead of cutting off
		// the one already playing.
		audio.PlayOneShot(clip);
	}

	/// <summary>
	/// Uses the default four-frame throttle window.
	/// </summary>
	public static void PlaySound(string file){
		if (!GameSave.instance.hasSound)
			return;

		PlaySound (file, 4);
	}

	/// <summary>
	/// Frame throttle shared by every file passed here. For example, a play at frame 100 with
	/// blockFrames 4 sets blockSoundFrame to 104. Calls at frames 101 to 103 are dropped, even for
	/// a different file, and the next call plays at 104.
	/// </summary>
	public static void PlaySound(string file, int blockFrames){
		if (!GameSave.instance.hasSound)
			return;

		if (file == null || file == string.Empty || FrameCount()<blockSoundFrame)
			return;
	
		blockSoundFrame = FrameCount () + blockFrames;
		PlayForcedSound (file);
	}

	/// <summary>
	/// Same scheme as PlaySound but with a fixed window of two frames in its own field. A shot at
	/// frame 50 blocks shots until frame 52.
	/// </summary>
	public static void PlayShotSound(string file){
		if (!GameSave.instance.hasSound)
			return;

		if (file == null || file == string.Empty || FrameCount()<blockShotSound)
			return;
		
		blockShotSound = FrameCount () + 2;
		PlayForcedSound (file);
	}

	/// <summary>
	/// Fixed four-frame window in blockDieSound, so death sounds throttle only each other.
	/// </summary>
	public static void PlayDieSound(string file){
		if (!GameSave.instance.hasSound)
			return;

		if (file == null || file == string.Empty || FrameCount()< blockDieSound)
			return;
		
		blockDieSound = FrameCount () + 4;
		PlayForcedSound (file);
	}

	/// <summary>
	/// Builds the same "p" + Photon player ID string used as a player's objectID in sendSpawnPlayer
	/// and sendGameStatus. Receivers compare senderID to it to detect their own echoes.
	/// </summary>
	public static string getMyPlayerID(){
		return "p" + PhotonNetwork.player.ID;
	}

	/// <summary>
	/// Moves startAngle one speed step toward targetAngle, in radians, choosing the shorter way
	/// around. Each angle is wrapped by at most one turn, so inputs beyond one extra turn stay
	/// outside 0 to 2π. The result can be negative or above 2π, and the next call wraps it again.
	/// For example, with start 0.1, target 6.0 and speed 0.2, distance is 5.9, which exceeds π. The
	/// angle steps down across zero and the call returns -0.1.
	/// </summary>
	public static float turnTo (float startAngle, float targetAngle, float speed)
	{
		if (startAngle < 0)
			startAngle += Mathf.PI * 2;
		if (startAngle > Mathf.PI * 2)
			startAngle -= Mathf.PI * 2;
		if (targetAngle < 0)
			targetAngle += Mathf.PI * 2;
		if (targetAngle > Mathf.PI * 2)
			targetAngle -= Mathf.PI * 2;
		float distance = targetAngle - startAngle;
		// Scaling both sides by 100 gives the same comparison. When the remaining gap is smaller
		// than one step, the target is returned exactly, so the angle does not overshoot and
		// oscillate.
		if (Mathf.Abs (distance * 100) < speed * 100)
			return targetAngle;

		// && binds tighter than ||. The angle decreases when distance is above π or between -π and
		// 0, and increases when distance is in (0, π] or at or below -π.
		if (distance > Mathf.PI || distance < 0 && distance > -Mathf.PI) {
			startAngle -= speed;
		} else {
			startAngle += speed;
		}
		return startAngle;
	}

	/// <summary>
	/// Sets the shared read position; the next Rnd call without a GameObj reads index (val + 1) %
	/// 1000.
	/// </summary>
	public static void setRndID(int val){
		rndID = val;
	}

	/// <summary>
	/// Unity's integer Random.Range excludes the upper bound, so this returns 0 to range - 1.
	/// Unlike Rnd, the result is not reproducible across clients.
	/// </summary>
	public static int RndReal (int range)
	{
		return Random.Range (0, range);
	}
	
	/// <summary>
	/// Unity's float Random.Range includes both ends, so range itself can be returned.
	/// </summary>
	public static float RndReal (float range)
	{
		return Random.Range (0, range);
	}
	
	/// <summary>
	/// Advances the shared index before reading, so index 999 wraps to 0. The cast truncates toward
	/// zero; for example, an entry of 0.5 with range 10 gives 5.
	/// </summary>
	public static int Rnd (int range)
	{
		rndID = (rndID + 1) % 1000;
		return (int)(rndList [rndID] * range);
	}
    
	/// <summary>
	/// Same stepping as the int overload without truncation; an entry of 0.5 with range 3 gives
	/// 1.5.
	/// </summary>
	public static float Rnd (float range)
	{
		rndID = (rndID + 1) % 1000;
		
		return (float)(rndList [rndID] * range);
	}

	/// <summary>
	/// Steps the object's own rndID, so each GameObj draws its own sequence without disturbing the
	/// shared index. receiveAction copies the sender's rndID onto the object, which keeps the
	/// copies on different clients in step.
	/// </summary>
	public static int Rnd (int range, GameObj obj)
	{
		obj.rndID = (obj.rndID + 1) % 1000;
		return (int)(rndList [obj.rndID] * range);
	}
	
	/// <summary>
	/// Float version of the per-object draw, with the same wrap at 1000.
	/// </summary>
	public static float Rnd (float range, GameObj obj)
	{
		obj.rndID = (obj.rndID + 1) % 1000;
		
		return (float)(rndList [obj.rndID] * range);
	}
	
	/// <summary>
	/// Returns null until Start has run.
	/// </summary>
	public static Common GetInstance ()
	{
		return common;
	}

	/// <summary>
	/// Vector length computed as two 2D hypotenuses. For (2, 1, 2), the x-z step gives √8 and the
	/// second step gives √(8 + 1) = 3.
	/// </summary>
	public static float getDist3 (Vector3 vel)
	{
		float dist = getDist (vel.x, vel.z);
		return getDist (dist, vel.y);
	}

	/// <summary>
	/// Distance between two points, using the same two-step method on the component differences.
	/// </summary>
	public static float getDist3 (Vector3 pos1, Vector3 pos2)
	{
		float dist = getDist (pos1.x - pos2.x, pos1.z - pos2.z);
		return getDist (dist, pos1.y - pos2.y);
	}
	
	/// <summary>
	/// Plain 2D Euclidean length; for example, (3, 4) gives 5.
	/// </summary>
	public static float getDist (float distX, float distY)
	{
		return Mathf.Sqrt (distX * distX + distY * distY);
	}

	/// <summary>
	/// Casts straight down from 0.1 above pos, so ground exactly at pos is still hit. The raycast
	/// uses the mask from Start and a reach of 1000. A hit returns its y as origin.y minus hit
	/// distance: with pos.y 5 and ground at 2, the origin is at 5.1, the distance is 3.1 and the
	/// result is 2. -99999 is returned when nothing is hit.
	/// </summary>
	public static float getGroundHeight (Vector3 pos)
	{
		RaycastHit hit;
		Ray ray = new Ray (new Vector3 (pos.x, pos.y + 0.1f, pos.z), Vector3.down);
		
		if (Physics.Raycast (ray, out hit, 1000, layerMask)) {
			return ray.origin.y - hit.distance;
		}
		return -99999.0f;
	}

	// Update is called once per frame
	void Update ()
	{

	}

	/// <summary>
	/// Accessor for the physics-step counter used by throttles, lock frames and join timing.
	/// </summary>
	public static int FrameCount ()
	{
		return frameCount;
	}

	/// <summary>
	/// Runs once per physics step, so frame windows follow the fixed timestep and not the render
	/// rate.
	/// </summary>
	public void FixedUpdate ()
	{
		frameCount ++;
	}


	//////////////  multiplayer functions

	[PunRPC]
	void receiveSpawnPlayer (string objectID, string name, int skinID)
	{
		// The objectID received is passed to MapManager, which creates the player object on this
		// client.
		MapManager.GetInstance ().spawnPlayer (objectID, name, skinID);
	}
	
	/// <summary>
	/// The two parameters are not used: the RPC always carries the local player's "p" + ID, Photon
	/// name and GameUI.mySkinID. The RPC goes to all clients, so the sender spawns its own player
	/// through the receiver too.
	/// </summary>
	public void sendSpawnPlayer (string objectID, string name)
	{
		if (!GameUI.isMulti)
			return;		
		PhotonView pView = PhotonView.Get (common);
		pView.RPC ("receiveSpawnPlayer", PhotonTargets.All, "p" + PhotonNetwork.player.ID, PhotonNetwork.player.name, GameUI.mySkinID);
	}




	/// <summary>
	/// Adds the key to visibleMap only once; repeated broadcasts of the same key change nothing.
	/// </summary>
	[PunRPC]
	void receiveShowMap (string key)
	{
		if (!GameUI.GetInstance ().visibleMap.ContainsKey (key)) {
			GameUI.GetInstance ().visibleMap.Add (key, true);
		}
		
	}

	public void sendShowMap (string key)
	{
		if (!GameUI.isMulti)
			return;		
		PhotonView pView = PhotonView.Get (common);
		pView.RPC ("receiveShowMap", PhotonTargets.All, key);
	}


	/// <summary>
	/// Rejects seat indexes outside either array, so a bad seatID from another client cannot throw;
	/// otherwise both values overwrite that seat's entries.
	/// </summary>
	[PunRPC]
	void receiveScore (int seatID, int damage, int death)
	{
		if (seatID < 0 || seatID >= GameUI.playerDamage.Length || seatID >= GameUI.playerDeath.Length)
			return;
		GameUI.playerDamage [seatID] = damage;
		GameUI.playerDeath [seatID] = death;
	}

	/// <summary>
	/// Rounds damage up before sending; for example, 12.1 is sent as 13. The seat comes from
	/// PhotonMenu.
	/// </summary>
	public void sendScore ()
	{
		if (!GameUI.isMulti)
			return;
		PhotonView pView = PhotonView.Get (common);
		pView.RPC ("receiveScore", PhotonTargets.All, PhotonMenu.getInstance ().mySeatID (), Mathf.CeilToInt (GameUI.myDamage), GameUI.myDeath);
	}

	/// <summary>
	/// Applies a joining snapshot once per session. The sender sets hasGameStatus before sending,
	/// so its own echo is ignored. The stage is initialised before the game state is set, the map
	/// is spawned before players are placed, dead objects are removed after that, and the local
	/// player is announced last.
	/// </summary>
	[PunRPC]
	void receiveGameStatus (int stageID, int waveID, string playerStr, string deadStr, Vector3 spawnPos, Vector3 camPos, float checkPointID)
	{
		if (hasGameStatus)
			return;

		hasGameStatus = true;
		// Holds off waves for 120 physics steps after joining.
		Wave.blockWaveFrame = FrameCount () + 120;
		CameraBound.checkPointID = checkPointID;
		GameUI.stageID = stageID;
		GameUI.initStage ();
		GameUI.waveID = waveID;
		// Records the join step in MapManager.joinFrame.
		MapManager.joinFrame = FrameCount ();
		GameUI.setState (GameUI.ST_GAME);
		
		MapManager.GetInstance ().spawnMap ();
		MapManager.defaultSpawnPos = spawnPos;
		MapManager.targetCamPos = camPos;
		// The camera is moved to the sender's camera position at once instead of moving toward it.
		MyCamera.getInstance ().transform.position = camPos;
		print ("receiveGameStatus " + playerStr + " camPos=" + camPos.x);
		// playerStr is a comma-separated list of "id_name_skin" entries. The length check skips an
		// empty snapshot.
		if (playerStr.Length > 1) {
			string[] arr = playerStr.Split (',');
			for (int a = 0; a < arr.Length; a++) {
				string[] parts = arr [a].Split ('_');
				// An entry without at least an id, a name and a skin is skipped.
				if (parts.Length < 3)
					continue;
				string objID = parts [0];
				// EscapeDataString leaves underscores as they are, so a name may span several
				// parts and is rejoined from the middle ones. For example, "p3_Bob_Smith_2" splits
				// into p3, Bob, Smith and 2, which gives the name "Bob_Smith" and skin 2.
				string name = System.Uri.UnescapeDataString (string.Join ("_", parts, 1, parts.Length - 2));
				int skinID;
				// An entry whose last part is not an integer is skipped instead of spawning with a
				// bad skin.
				if (!int.TryParse (parts [parts.Length - 1], out skinID))
					continue;
				MapManager.GetInstance ().spawnPlayer (objID, name, skinID);
			}
		}
		// Each listed id is recorded in deadMap once and its live object, if one exists, is
		// removed.
		foreach (string deadID in deadStr.Split(',')) {
			GameObj obj = (GameObj)MapManager.objectMap [deadID];
			if (!MapManager.deadMap.ContainsKey (deadID))
				MapManager.deadMap.Add (deadID, true);
			if (obj)
				MapManager.GetInstance().removeObject (obj);
		}

		// After applying the snapshot, the joiner announces its own player to everyone.
		sendSpawnPlayer ("p" + PhotonNetwork.player.ID, PhotonNetwork.player.name);
	}

	/// <summary>
	/// Builds a snapshot of dead ids, present players, stage, wave, spawn point, camera position
	/// and checkpoint, then broadcasts it. Setting hasGameStatus first stops this client from
	/// applying its own broadcast.
	/// </summary>
	public void sendGameStatus ()
	{
		if (!GameUI.isMulti)
			return;

		hasGameStatus = true;
		string deadStr = string.Empty;
		// Joins every key of deadMap with commas, in the map's iteration order.
		foreach (DictionaryEntry entry in MapManager.deadMap) {
			if (deadStr.Length > 0)
				deadStr += ",";
			deadStr += entry.Key;
		}

		string playerStr = string.Empty;
		// Only players whose object exists in objectMap are listed. Names are escaped so commas
		// inside them do not break the receiver's split.
		for (int a = 0; a < PhotonNetwork.playerList.Length; a++) {
			string id = "p" + PhotonNetwork.playerList [a].ID;
			GameObj player = (GameObj)MapManager.objectMap [id];
			if (player != null) {
				if (playerStr.Length > 0)
					playerStr += ",";
				playerStr += id +"_" + System.Uri.EscapeDataString (player.nickName) + "_" + player.skinID;
			}
		}
		
		print ("sendGameStatus " + playerStr);
		PhotonView pView = PhotonView.Get (common);
		pView.RPC ("receiveGameStatus", PhotonTargets.All, GameUI.stageID, GameUI.waveID, playerStr, deadStr, 
            MapManager.defaultSpawnPos, MapManager.targetCamPos, CameraBound.checkPointID);
		
	}

	/// <summary>
	/// The state check means that when several clients report game over, only the first message
	/// changes state.
	/// </summary>
	[PunRPC]
	void receiveGameOver ()
	{
		if (GameUI.state == GameUI.ST_GAMEOVER)
			return;

		GameUI.setState (GameUI.ST_GAMEOVER);
	}

	/// <summary>
	/// Broadcasts game over to all clients, the sender included, which changes state through the
	/// receiver.
	/// </summary>
	public void sendGameOver ()
	{
		if (!GameUI.isMulti)
			return;
		
		PhotonView pView = PhotonView.Get (common);
		pView.RPC ("receiveGameOver", PhotonTargets.All);
	}

	/// <summary>
	/// Ignores repeats, the same way receiveGameOver does.
	/// </summary>
	[PunRPC]
	void receiveStageClear ()
	{
		if (GameUI.state == GameUI.ST_STAGECLEAR)
			return;

		GameUI.setState (GameUI.ST_STAGECLEAR);
	}
	
	public void sendStageClear ()
	{
		if (!GameUI.isMulti)
			return;
		
		PhotonView pView = PhotonView.Get (common);
		pView.RPC ("receiveStageClear", PhotonTargets.All);
	}


	/// <summary>
	/// Adds the id to deadMap once; repeated reports for the same id are ignored.
	/// </summary>
	[PunRPC]
	void receiveDead (string objectID)
	{
		if (!MapManager.deadMap.ContainsKey (objectID)) {
			MapManager.deadMap.Add (objectID, true);
		}
	}
	
	/// <summary>
	/// The id reaches every client's deadMap, which sendGameStatus later passes on to joiners.
	/// </summary>
	public void sendDead (string objectID)
	{
		if (!GameUI.isMulti)
			return;

		PhotonView pView = PhotonView.Get (common);
		pView.RPC ("receiveDead", PhotonTargets.All, objectID);
	}

	/// <summary>
	/// Removes the object only if it is found in objectMap.
	/// </summary>
	[PunRPC]
	void receiveRemove (string objectID)
	{
		GameObj obj = (GameObj)MapManager.objectMap [objectID];
		if (obj)
			MapManager.GetInstance().removeObject (obj);
	}
	
	public void sendRemove (string objectID)
	{
		if (!GameUI.isMulti)
			return;
		PhotonView pView = PhotonView.Get (common);
		pView.RPC ("receiveRemove", PhotonTargets.All, objectID);
	}

	/// <summary>
	/// Rebuilds the box from min and max, then tests whether the local player is strictly inside it
	/// on all three axes. For min (0,0,0) and max (10,10,10), the center is 5 and the extents are
	/// 5, so a player at x = 10 gives |10 - 5| = 5, which is not below 5. That player counts as
	/// outside and is sent to spawnPos.
	/// </summary>
	[PunRPC]
	void receiveZone (Vector3 min, Vector3 max, Vector3 spawnPos)
	{
		Player p = Player.GetMyPlayer ();
		
		Bounds zone = new Bounds ();
		zone.SetMinMax (min, max);
		bool inZone = false;
		if (Mathf.Abs (p.pos.x - zone.center.x) < zone.extents.x) {
			if (Mathf.Abs (p.pos.y - zone.center.y) < zone.extents.y) {
				if (Mathf.Abs (p.pos.z - zone.center.z) < zone.extents.z) {
					inZone = true;
				}
			}
		}
		// The default spawn is updated on every client, whether or not its player is inside the
		// zone.
		MapManager.defaultSpawnPos = spawnPos;
		if (!inZone)
			MapManager.teleportPos = spawnPos;
	}
	
	/// <summary>
	/// The Bounds are sent as min and max vectors and rebuilt on arrival.
	/// </summary>
	public void sendZone (Bounds zone, Vector3 spawnPos)
	{
		if (!GameUI.isMulti)
			return;
		
		PhotonView pView = PhotonView.Get (common);
		pView.RPC ("receiveZone", PhotonTargets.All, zone.min, zone.max, spawnPos);
	}

	/// <summary>
	/// Both objects take senderID as owner before the echo check, so the sender also records itself
	/// as owner. Other clients then copy the grabber's pose, direction and animation, link the two
	/// ids, set the grabbed object's hp and apply both states.
	/// </summary>
	[PunRPC]
	void receiveGrab (string senderID, string grabberID, string grabbedID, string grabAnim, Vector3 pos, 
		Vector3 euler, float dirX, float dirZ, float hp, int grabState, int grabbedState)
	{
		GameObj grabber = (GameObj)MapManager.objectMap [grabberID];
		GameObj grabbed = (GameObj)MapManager.objectMap [grabbedID];
		if (grabber != null) 
			grabber.ownerID = senderID;
		if (grabbed != null)
			grabbed.ownerID = senderID;

		if (senderID == getMyPlayerID ())
			return;

		// Both objects must exist locally before any pose or state is copied.
		if (!grabber || !grabbed)
			return;

		grabbed.hp = hp;
			
		grabber.grabAnim = grabAnim;
		grabber.transform.position = grabber.pos = pos;
		grabber.transform.localEulerAngles = euler;
		grabber.dirX = dirX;
		grabber.dirZ = dirZ;
		grabber.grabbedID = grabbedID;
		grabbed.grabberID = grabberID;

		// The states are set after the ids are linked, so setState already sees the grab pairing.
		grabber.setState (grabState);
		grabbed.setState (grabbedState);
	}

	/// <summary>
	/// Sends nothing while sends are blocked, while obj has no objectID, or when the grabbed id is
	/// not in objectMap.
	/// </summary>
	public void sendGrab (GameObj obj, string grabbedID)
	{
		if (!GameUI.isMulti)
			return;

		if (frameCount <= blockSendFrame || obj.objectID == null)
			return;

		GameObj grabbed = (GameObj)MapManager.objectMap [grabbedID];
		if (!grabbed)
			return;
		
		PhotonView pView = PhotonView.Get (common);
		Transform parent = obj.transform.parent;
		GameObj body = parent.GetComponent<GameObj> ();

		pView.RPC ("receiveGrab", PhotonTargets.All, getMyPlayerID (), obj.objectID, grabbedID, obj.grabAnim, obj.transform.position, 
			obj.transform.localEulerAngles, obj.dirX, obj.dirZ, grabbed.hp, obj.state, grabbed.state);

	}

	/// <summary>
	/// Skips a transition that is already current and skips the sender's own echo. Any other
	/// transition is applied to the CameraBound registered under the sent name.
	/// </summary>
	[PunRPC]
	void receiveTransition (string senderID, string camBoundID, string transition)
	{
		if (CameraBound.currentTransition == transition)
			return;

		if (senderID == getMyPlayerID ())
			return;

		CameraBound camBound = (CameraBound)CameraBound.camBoundMap [camBoundID];
		camBound.setTransition (transition);
	}

	/// <summary>
	/// The CameraBound's GameObject name is sent as the lookup key, so names must be unique within
	/// camBoundMap.
	/// </summary>
	public void sendTransition (CameraBound camBound)
	{
		if (!GameUI.isMulti)
			return;

		if (frameCount <= blockSendFrame)
			return;

		PhotonView pView = PhotonView.Get (common);
		pView.RPC ("receiveTransition", PhotonTargets.All, getMyPlayerID (), camBound.name, CameraBound.currentTransition);
	}

	/// <summary>
	/// Every client, the sender included, takes the spawn position and returns to the ready state.
	/// </summary>
	[PunRPC]
	void receiveRestartMap (string senderID, Vector3 spawnPos)
	{
		MapManager.defaultSpawnPos = spawnPos;
		GameUI.setState (GameUI.ST_READY);
	}
	
	public void sendRestartMap ()
	{
		if (!GameUI.isMulti)
			return;
		
		PhotonView pView = PhotonView.Get (common);
		pView.RPC ("receiveRestartMap", PhotonTargets.All, getMyPlayerID (), MapManager.defaultSpawnPos);
	}
	
	[PunRPC]
	void receiveAction (string senderID, string objectID, int state, Vector3 pos, Vector3 euler,
                        Vector3 vel, float dirX, float dirZ, float hp, int rndID, string targetID, int spawnID, int level)
	{
		// this is important to identify who is sending / who controls the object
		GameObj obj = (GameObj)MapManager.objectMap [objectID];
		if (obj != null) 
			obj.ownerID = senderID;

		// The sender records ownership above but applies nothing else, because its local object is
		// already in the sent state.
		if (senderID == getMyPlayerID ())
			return;

		// While the object's lockStateFrame is ahead of the current step, remote updates are
		// ignored.
		if (obj && obj.lockStateFrame > FrameCount ())
			return;

		if (!obj)
			return;


		// For a throw, this block only prints the held target's hp; it changes nothing.
		if (state == GameObj.S_THROW) {
			GameObj target = null;
			if (obj.grabbedID != null)
				target = (GameObj)MapManager.objectMap [obj.grabbedID];
			if (target)
				print ("receiveAction " + target.hp + " " + target.name);
		}

		obj.transform.position = obj.pos = pos;
		obj.transform.localEulerAngles = euler;
		obj.dirX = dirX;
		obj.dirZ = dirZ;
		// The hurt position is recomputed from the new transform: one unit forward and 1.5 units
		// up from the object's position.
		obj.hurtPos = obj.transform.position + obj.transform.forward + obj.transform.up * 1.5f;

		if (obj.level != level){
			obj.level = level;
		}
		// The sender's random position and spawnID are copied, so Rnd(range, obj) on this client
		// continues the sender's sequence.
		obj.rndID = rndID;
		obj.spawnID = spawnID;

		// Objects with teamID 20 or above only ever take a lower hp, so damage already applied
		// here is not undone by a higher remote value. For example, local 40 and remote 55 keeps
		// 40. They also take the sender as owner and, when a targetID is sent, its target.
		if (obj.teamID >= 20) {
			if (obj.hp > hp)
				obj.hp = hp;

			obj.ownerID = senderID;

			if(targetID != null){
				obj.targetID = targetID;
				obj.targetObj = (GameObj)MapManager.objectMap [targetID];
			}
		}else {
			// Objects below team 20 take the sender's hp as it is, whether it is higher or lower.
			obj.hp = hp;
		}

		obj.setState (state);
		// Velocity is assigned after setState, so the object keeps the sender's velocity through
		// the state change.
		obj.vel = vel;
	}

	/// <summary>
	/// Broadcasts the object's full snapshot: pose, velocity, direction, hp, random index, target,
	/// spawnID and level. Nothing is sent while sends are blocked.
	/// </summary>
	public void sendAction (GameObj obj, int state)
	{
		if (!GameUI.isMulti)
			return;

		if (frameCount <= blockSendFrame)
			return;
		PhotonView pView = PhotonView.Get (common);

		pView.RPC ("receiveAction", PhotonTargets.All, 
		           getMyPlayerID (), obj.objectID, state, obj.transform.position, obj.transform.localEulerAngles,
                    obj.vel, obj.dirX, obj.dirZ, obj.hp, obj.rndID, obj.targetID, obj.spawnID, obj.level);

	}

	/// <summary>
	/// Joins the list with commas. An empty list gives an empty string, and a non-string element
	/// makes Cast&lt;string&gt; throw InvalidCastException.
	/// </summary>
	public static string ListToString (IList list)
	{
		return string.Join (",", list.Cast<string> ().ToArray ());
	}

	/// <summary>
	/// Returns local-time seconds since DateTime.MinValue, a value large enough that differences
	/// between two calls give elapsed seconds.
	/// </summary>
	public static double getTimeSec(){
		return System.DateTime.Now.Subtract(System.DateTime.MinValue).TotalSeconds;
	} 


	//////// notification

	public static void RegisterForNotification() {
	}

	/// <summary>
	/// Schedules a local notification with id 1 after the given delay. The title comes from
	/// ScriptLocalization and the message is passed through as given.
	/// </summary>
	public static void ScheduleNotification(int delayInSeconds, string msg){
		Debug.Log ("ScheduleNotification" + delayInSeconds + msg);

		LocalNotification.SendNotification (1, delayInSeconds, ScriptLocalization.Get("SMASH CLUB"), msg, new Color32(0xff, 0x44, 0x44, 255), 
		                                    true, true, true, "app_icon", LocalNotification.NotificationExecuteMode.Inexact);
	}

	/// <summary>
	/// Cancels every notification scheduled through LocalNotification, not only those scheduled by
	/// ScheduleNotification.
	/// </summary>
	public static void CancelAllNotification(){
		LocalNotification.CancelAllNotifications ();
	}
}
