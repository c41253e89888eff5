using UnityEngine;

/// <summary>
/// The offline world map: six worlds of maxnolandsperworld lands each. Every land has a fixed
/// name, board size and designmap seed; the stars come from oldidconquer (per world*24+land).
/// </summary>
public class WorldMap : MonoBehaviour {

	public static int metanr = -1;
	public static int maxnolandsperworld = 24;
	public static int curolworld = 1;
	public static int nolands = 24;
	public static string[] olworldnames = {"", "Patchwork Isles", "Little Shires", "Middle Realm", "Great Plains", "Giant Kingdoms", "Titan Empire"};

	// Room for worlds 0..6 and the unlock of the land after world 6's last one.
	public static byte[] unlock = new byte[7 * 24 + 1];
	public static byte[] oldidconquer = new byte[7 * 24];
	public static int[] noconq = new int[7];

	public static string[] names = new string[24];
	public static int[] landmetanr = new int[24];
	public static int[] occupID = new int[24];
	public static string[] occupNAME = new string[24];
	public static byte[] occupCOL = new byte[24];
	public static int[] landsiz = new int[24];
	public static bool[] active = new bool[24];
	public static int[] noplayers = new int[24];
	public static Rect[] landrect2 = new Rect[24];
	public static Rect[] landrect3 = new Rect[24];
	public static Texture2D[] flag = new Texture2D[24];
	public static Texture2D mapbg;
	public static Rect currect;

	static Texture2D flagtaken, flagfree;
	static Random.State savedstate;

	static readonly string[] part1 = {"Bal", "Cor", "Dun", "El", "Far", "Gal", "Hal", "Ir", "Kar", "Lor", "Mar", "Nor",
		"Ost", "Pel", "Quen", "Ros", "Sar", "Tor", "Ul", "Val", "Wen", "Yr", "Zan", "Bri", "Crag", "Del", "Ash", "Thorn"};
	static readonly string[] part2 = {"", "an", "e", "i", "o", "u", "en", "ar"};
	static readonly string[] part3 = {"dor", "mere", "holm", "vik", "wood", "gard", "ia", "stan", "burg", "fell", "mark",
		"land", "moor", "ton", "wick", "heim", "vale", "ford", "crest", "reach"};

	public static void SetRandomSeed(int seed) {
		savedstate = Random.state;
		Random.InitState(seed);
	}

	public static void UnsetRandomSeed() {
		Random.state = savedstate;
	}

	/// <summary>
	/// Board size of a land: world 1 mixes sizes, worlds 2..6 grow from small to ultra giant.
	/// All sizes are even and at most 64.
	/// </summary>
	static int sizeof_land(int w, int l) {
		switch (w) {
			case 2: return 12 + 2 * (l % 4);      // 12..18
			case 3: return 20 + 2 * (l % 4);      // 20..26
			case 4: return 30 + 2 * (l % 5);      // 30..38
			case 5: return 44 + 2 * (l % 5);      // 44..52
			case 6: return 56 + 2 * (l % 5);      // 56..64
			default: return 12 + 4 * ((l * 5) % 8); // 12..40
		}
	}

	// The lands' names of world w: syllables drawn by a small generator seeded by the world, so
	// a world always has the same names, all different from each other.
	static void makenames(int w) {
		uint rs = (uint)(w * 7919 + 13);
		for (int l = 0; l < 24; l++) {
			string nm;
			bool taken;
			do {
				rs = rs * 1103515245u + 12345u; int a = (int)((rs >> 8) % (uint)part1.Length);
				rs = rs * 1103515245u + 12345u; int b = (int)((rs >> 8) % (uint)part2.Length);
				rs = rs * 1103515245u + 12345u; int c = (int)((rs >> 8) % (uint)part3.Length);
				// No two vowels meet between the middle and the end syllable ("Carania", not "Caraia").
				string mid = "aeiou".IndexOf(part3[c][0]) >= 0 ? "" : part2[b];
				nm = part1[a] + mid + part3[c];
				taken = false;
				for (int k = 0; k < l; k++) {
					if (names[k] == nm) { taken = true; }
				}
			} while (taken);
			names[l] = nm;
		}
	}

	/// <summary>
	/// Fills the current world's lands. Offline the world map number is the world itself; online
	/// metanr stays as the online switch (or the leaderboard) set it and no stars are shown.
	/// </summary>
	public void poststart() {
		if (curolworld < 1 || curolworld > 6) {
			curolworld = 1;
		}
		bool offline = PhotonNetwork.offlineMode;
		if (offline) {
			metanr = curolworld;
		}
		nolands = maxnolandsperworld;
		makenames(curolworld);
		for (int l = 0; l < nolands; l++) {
			landsiz[l] = sizeof_land(curolworld, l);
			// Seeds 0 and 1 mean "no seed" and "test world" to designmap, so they never occur.
			landmetanr[l] = curolworld * 1000 + l * 37 + 2;
			byte stars = offline ? oldidconquer[curolworld * maxnolandsperworld + l] : (byte)0;
			occupCOL[l] = stars;
			occupID[l] = stars > 0 ? 121 : 0;
			occupNAME[l] = stars > 0 ? Main.playername : "no one";
			active[l] = offline && stars == 0;
			noplayers[l] = offline ? landsiz[l] / 6 + 1 : 0;
		}
	}

	static Texture2D plaintex(string name, Color c) {
		Texture2D tex = new Texture2D(4, 4, TextureFormat.RGB24, false);
		for (int x = 0; x < 4; x++) {
			for (int y = 0; y < 4; y++) {
				tex.SetPixel(x, y, c);
			}
		}
		tex.Apply();
		tex.name = name;
		return tex;
	}

	/// <summary>
	/// Lays the lands out as a grid between the title and the bottom corner buttons: each land
	/// gets a button (landrect2) with its flag and, under it, the rect of its stars (landrect3).
	/// </summary>
	public void PrepWorldMap() {
		if (mapbg == null) {
			mapbg = plaintex("mapbg", new Color(0.2f, 0.45f, 0.7f));
			flagtaken = plaintex("flag_taken", new Color(0.1f, 0.7f, 0.1f));
			flagfree = plaintex("flag_free", new Color(0.7f, 0.2f, 0.2f));
		}
		int cols = Screen.width >= Screen.height ? 6 : 4;
		int rows = (nolands + cols - 1) / cols;
		float x0 = Screen.width / 8f;
		float y0 = Screen.height / 5f + 30f;
		float cw = (Screen.width - 2f * x0) / cols;
		float ch = (Screen.height - y0 - 10f) / Mathf.Max(rows, 1);
		currect = new Rect(0f, 0f, 0f, 0f);
		for (int l = 0; l < nolands; l++) {
			float x = x0 + (l % cols) * cw;
			float y = y0 + (l / cols) * ch;
			landrect2[l] = new Rect(x + cw * 0.05f, y, cw * 0.9f, ch * 0.65f);
			landrect3[l] = new Rect(x + cw * 0.05f, y + ch * 0.65f, cw * 0.9f, ch * 0.3f);
			flag[l] = occupID[l] == 121 ? flagtaken : flagfree;
			if (string.Equals(names[l], Main.mapname)) {
				currect = new Rect(x, y - ch * 0.025f, cw, ch);
			}
		}
	}
}
