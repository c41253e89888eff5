/*
 * Initialises the main game component. At startup it restores purchases, wins, player name and id
 * from PlayerPrefs, picks offline or online Photon mode, loads any saved game, finds the scene
 * cameras, and sizes the GUI rectangles and fonts from the screen size. Save and load store the
 * per-cell board arrays as Base64 strings under keys prefixed "ol" in offline mode, so online and
 * offline games keep separate saves. On pause it saves bots, returns moving units to their cells,
 * saves the game and leaves the room. The last methods choose tile sprites from neighbour bits and
 * paint blended edges between different tiles into the main texture.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class Main : MonoBehaviour
{

	private void setguisiz()
	{
		// Many menu rects are laid out in sixths and thirds of this band. For example, a 1000 px
		// high screen gives guih 300, so a guih / 6 row is 50 px. The divisions are integer, so
		// fractions are dropped.
		this.guih = (int)(Screen.height * 0.3f);
		this.testrect = new Rect(0f, this.guih / 2, 200f, 50f);
		this.txtrect = new Rect(0f, this.guih / 3, Screen.width * 0.7f, this.guih / 6);
		this.txtrect9 = new Rect(0f, 2 * this.guih / 3, Screen.width / 2, this.guih / 3);
		this.txtrect10 = new Rect(0f, Screen.height * 9 / 10, Screen.width * 3 / 4, Screen.height / 10);
		this.txtrect11 = new Rect(3 * Screen.width / 4, Screen.height * 9 / 10, Screen.width / 4, Screen.height / 10);
		this.chatscreenrect = new Rect(0f, Screen.height / 2, Screen.width, 4 * Screen.height / 10);
		this.chatscreenrect2 = new Rect(0f, Screen.height / 2, Screen.width, 5 * Screen.height / 10);
		this.closechatrect = new Rect(0f, Screen.height / 2 - this.guih / 6, Screen.width / 4, this.guih / 6);
		this.closechatrect2 = new Rect(0f, 0f, Screen.width, Screen.height / 2);
		this.txtrect12 = new Rect(Screen.width / 4, 0f, Screen.width * 0.7f - Screen.width / 4, this.guih / 6);
		this.ingametitlerect = new Rect(0f, 0f, Screen.width / 2, this.guih / 3);
		this.menubuttonrect = new Rect(0f, 0f, Screen.width / 4, this.guih / 6);
		this.menubuttonrecttest = new Rect(0f, 0f, Screen.width / 4, this.guih / 6);
		this.pwbuttonrect = new Rect(0f, this.guih / 6, Screen.width / 4, this.guih / 6);
		this.spybuttonrect = new Rect(Screen.width / 4, this.guih / 6, Screen.width / 4, this.guih / 6);
		this.destroybuttonrect = new Rect(0f, this.guih / 3, Screen.width / 4, this.guih / 6);
		// These corner buttons use Screen.width / 8 for both sides, so they stay square whatever
		// the aspect ratio.
		this.zoomoutrect = new Rect(Screen.width - Screen.width / 8, Screen.height - Screen.width / 8, Screen.width / 8, Screen.width / 8);
		this.chatrect = new Rect(0f, Screen.height - Screen.width / 8, Screen.width / 8, Screen.width / 8);
		this.introvidrect = new Rect(2 * Screen.width / 8, Screen.height - Screen.width / 8, 4 * Screen.width / 8, Screen.width / 8);
		this.offlinerect = new Rect(Screen.width - Screen.width / 4, Screen.height - 1.5f * Screen.width / 8f, Screen.width / 4, 1.5f * Screen.width / 8f);
		this.buyrect = new Rect(0f, Screen.height - Screen.width / 4, Screen.width / 4, Screen.width / 8);
		this.sharerect = new Rect(Screen.width / 8, Screen.height - Screen.width / 8, Screen.width / 8, Screen.width / 8);
		this.helprect = new Rect(Screen.width / 2, this.guih / 6, Screen.width / 6, this.guih / 6);
		this.goalrect = new Rect(Screen.width / 3, 0f, Screen.width / 6, this.guih / 6);
		this.versionrect = new Rect(0f, 0f, Screen.width / 10, Screen.width / 10);
		this.MainMenuArea = new Rect(Screen.width / 4, Screen.height / 4, Screen.width / 2, Screen.height / 2);
		this.TitleRect = new Rect(0f, 30f, Screen.width, Screen.height / 5);
		this.TitleRect2 = new Rect(0f, 0f, Screen.width, Screen.width * 100 / 500);
		this.namerect = new Rect(Screen.width / 4, 5 * Screen.height / 20 - 5, Screen.width / 2, Screen.height / 20);
		this.PlayButtonRect = new Rect(Screen.width / 4, 6 * Screen.height / 20, Screen.width / 2, Screen.height / 4);
		this.InstrRect = new Rect(0f, Screen.height / 2 + 100, Screen.width, Screen.height / 2 - Screen.height / 8 - 100);
		this.PlayButtonRect2 = new Rect(3 * Screen.width / 4 + 10, 6 * Screen.height / 20, Screen.width / 4 - 20, Screen.height / 16);
		this.PlayButtonRect3 = new Rect(3 * Screen.width / 4 + 10, 0f, Screen.width / 4 - 10, Screen.height / 16);
		this.PlayButtonRect4 = new Rect(Screen.width / 4, Screen.height / 2 + 100, Screen.width / 2, Screen.height / 4);
		this.PlayButtonRect5 = new Rect(3 * Screen.width / 4 + 10, 6 * Screen.height / 20 + Screen.height / 16 + 20, Screen.width / 4 - 20, Screen.height / 16);
		this.PlayButtonRect6 = new Rect(3 * Screen.width / 4 + 10, 6 * Screen.height / 20 + 2 * Screen.height / 16 + 40, Screen.width / 4 - 20, Screen.height / 16);
		this.PlayButtonRect6b = new Rect(3 * Screen.width / 4 + 10, 6 * Screen.height / 20 + Screen.height / 16 + 40, Screen.width / 4 - 20, Screen.height / 8);
		this.PlayButtonRect7 = new Rect(3 * Screen.width / 4 + 10, 4 * Screen.height / 20, Screen.width / 4 - 20, Screen.height / 16);
		this.PrivButtonRect = new Rect(Screen.width / 4, Screen.height - Screen.width / 4, Screen.width / 4, Screen.width / 8);
		this.onlinecountrect = new Rect(Screen.width / 4, 11 * Screen.height / 20 + 10, Screen.width / 2, Screen.height / 20);
		this.starrect = new Rect(Screen.width / 4, 4 * Screen.height / 20, Screen.width / 2, Screen.height / 40);
		this.sharerect2 = new Rect(3 * Screen.width / 4 + 10, 11 * Screen.height / 20 + 10, Screen.width / 10, Screen.width / 10);
		this.sharerect3 = new Rect(3 * Screen.width / 4 - Screen.width * 0.05f + 10f, 12 * Screen.height / 20 + 10, Screen.width * 0.2f, Screen.width / 10);
		this.yesrect = new Rect(Screen.width / 8 - 5, 11 * Screen.height / 20 + 10, 3 * Screen.width / 8, Screen.height / 8);
		this.norect = new Rect(Screen.width / 2 + 5, 11 * Screen.height / 20 + 10, 3 * Screen.width / 8, Screen.height / 8);
		this.escaperect = new Rect(Screen.width / 4 - 5, 14 * Screen.height / 20 + 10, Screen.width / 2, Screen.height / 10);
		this.escaperect2 = new Rect(10f, 14 * Screen.height / 20 + 10, Screen.width / 2 - 30, Screen.height / 10);
		this.escaperect3 = new Rect(Screen.width / 4, 14 * Screen.height / 20 + 10, Screen.width / 2, Screen.height / 10);
		this.conquerrect = new Rect(Screen.width / 4, 11 * Screen.height / 20 + 10, Screen.width / 2, Screen.height / 10);
		this.JoinButtonRect = new Rect(Screen.width / 4, Screen.height / 2 + 5, Screen.width / 2, Screen.height / 4);
		this.ScreenRect = new Rect(0f, 0f, Screen.width, Screen.height);
		this.wsrect = new Rect(0f, 100f, Screen.width, Screen.height - 100);
		this.specialrect = new Rect(50f, 100f, Screen.width - 100, Screen.height - 100);
		this.buildmenrect = new Rect(50f, 50f, Screen.width - 100, Screen.height - 100);
		this.ingamerect = new Rect(0f, 0f, Screen.width / 2, Screen.height * 0.3f);
		this.ingamerect2 = new Rect(0f, Screen.height * 0.3f, Screen.width, Screen.height * 0.7f - Screen.width);
		this.cam2rect = new Rect(Screen.width / 2, 0f, Screen.width / 2, Screen.height * 0.3f);
		this.buth = Screen.height / 14;
		// This needs a scene object named Cam2. Find returns null otherwise, and the next line
		// throws.
		GameObject cam2 = GameObject.Find("Cam2");
		Rect rect = cam2.GetComponent<Camera>().rect;
		// Makes the minimap viewport square in pixels by scaling its height fraction by
		// width/height. For example, width 0.25 at 1920x1080 gives a height of about 0.444, which
		// is 480 px on both sides.
		rect.height = rect.width * Screen.width / Screen.height;
		this.minimapsizy = rect.height;
		this.minimapsizx = rect.width;
		// Pins the minimap to the top edge, because viewport y is measured from the bottom.
		rect.y = 1f - rect.height;
		cam2.GetComponent<Camera>().rect = rect;
		// The copy is taken before buttonstyle's font size is changed below, and it gets its own
		// size from the second search.
		this.menubuttonstyle = new GUIStyle(this.buttonstyle);
		this.menubuttonstyle.font = this.largefont;
		this.namestylezo = new GUIStyle(this.namestyle);
		this.namestylezo.normal.background = null;
		// This call also writes maxfontsiz, so the value is reset straight after it.
		this.setingameguisiz();
		this.maxfontsiz = 0;
		GUIContent content = new GUIContent("BLABLABL");
		// Tries even sizes from 4 to 48 and keeps the last one whose sample text is narrower than
		// menubuttonrecttest. If even size 4 is too wide, maxfontsiz stays 0.
		for (int i = 4; i < 50; i += 2)
		{
			this.buttonstyle.fontSize = i;
			if (this.buttonstyle.CalcSize(content).x >= this.menubuttonrecttest.width)
			{
				break;
			}
			this.maxfontsiz = i;
		}
		this.buttonstyle.fontSize = this.maxfontsiz;
		this.txtstle.fontSize = this.maxfontsiz;
		this.txtstyle.fontSize = this.maxfontsiz;
		this.wmstyle.fontSize = this.maxfontsiz - 2;
		// Copied after txtstle's size is set, so the chat style inherits the fitted size.
		this.chatstyle = new GUIStyle(this.txtstle);
		this.chatstyle.alignment = TextAnchor.MiddleLeft;
		this.chatstyle.padding = new RectOffset(5, 5, 5, 0);
		this.maxfontsiz = 0;
		content = new GUIContent("RRreconnectRR");
		// This is the same search for the large menu font, up to 178, fitted against
		// PlayButtonRect's width.
		for (int j = 4; j < 180; j += 2)
		{
			this.menubuttonstyle.fontSize = j;
			if (this.menubuttonstyle.CalcSize(content).x >= this.PlayButtonRect.width)
			{
				break;
			}
			this.maxfontsiz = j;
		}
		this.menubuttonstyle.fontSize = this.maxfontsiz;
	}

	public void setingameguisiz()
	{
		// Counts whole cells across the view height: the orthographic size is half the view height
		// in world units, and one is added for a partly visible cell. For example, size 5 gives 11
		// cells, and on a 1080 px screen celsiz is 1080 / 11 = 98 px.
		this.nocells = (int)(Camera.main.orthographicSize * 2f) + 1;
		// Integer division: 11 cells at 1920x1080 gives 19 columns.
		this.xnocells = this.nocells * Screen.width / Screen.height;
		this.xnocells2 = this.xnocells * 2;
		this.celsiz = Screen.height / this.nocells;
		this.numrect = new Rect(0f, 0f, this.celsiz, this.celsiz);
		this.maxfontsiz = 0;
		// Steps of 4 up to 36. The chosen size is the largest at which maxsolcontent fits inside
		// one cell, or 0 if none fits.
		for (int i = 4; i < 40; i += 4)
		{
			this.solstyle.fontSize = i;
			if (this.solstyle.CalcSize(this.maxsolcontent).x >= this.celsiz)
			{
				break;
			}
			this.maxfontsiz = i;
		}
		this.solstyle.fontSize = this.maxfontsiz;
		this.namestyle.fontSize = (int)(this.maxfontsiz * 0.6f);
		this.namestylezo.fontSize = this.namestyle.fontSize;
		// These are fractions of a cell (half, third, quarter) using integer division, so small
		// cells can round down to 0 px.
		this.numrect2 = new Rect(0f, 0f, Screen.height / (this.nocells * 2), Screen.height / (this.nocells * 2));
		this.numrect3 = new Rect(0f, 0f, Screen.height / (this.nocells * 2), 5f);
		this.numrect4 = new Rect(0f, 0f, Screen.height / (this.nocells * 3), Screen.height / (this.nocells * 3));
		this.numrect5 = new Rect(0f, 0f, Screen.height / (this.nocells * 4), Screen.height / (this.nocells * 4));
		this.numrect6 = new Rect(0f, 0f, Screen.height / this.nocells, Screen.height / (this.nocells * 4));
	}



	// Use this for initialization
	void Start()
	{

		// The first entry is used as a sign that all six are stored, since savebuy writes them
		// together. didbuy must have at least six slots.
		if (PlayerPrefs.HasKey("db0"))
		{
			for (int i = 0; i < 6; i++)
			{
				didbuy[i] = PlayerPrefs.GetInt("db" + i);
			}
		}
		worldmap = GameObject.Find("WorldMap").GetComponent<WorldMap>();
		Application.targetFrameRate = 24;
		PhotonNetwork.sendRate = 10;
		PhotonNetwork.sendRateOnSerialize = 10;

		if (PlayerPrefs.HasKey("gameswon3"))
		{
			gameswon = PlayerPrefs.GetInt("gameswon3");
		}
		// The rank is computed only after gameswon has been restored.
		myrank = getrank(true);
		

		if (PlayerPrefs.HasKey("playername"))
		{
			playername = PlayerPrefs.GetString("playername");
		}
		else
		{
			// The int Range excludes its upper bound, so names run from Player100 to Player999.
			// The name is not stored here.
			playername = "Player" + UnityEngine.Random.Range(100, 1000);
		}

		if (PlayerPrefs.HasKey("myid"))
		{
			myid = PlayerPrefs.GetInt("myid");
		}
		else
		{
			// This is a first-run id in 1000000..9999999, stored at once so later runs reuse it.
			// The 800 cred can be replaced by loadgame if a saved game exists.
			myid = UnityEngine.Random.Range(1000000, 10000000);
			PlayerPrefs.SetInt("myid", myid);
			cred = 800;
		}
		// A missing key counts as offline. Only a stored 1 keeps offline mode, and any other value
		// connects.
		if (PlayerPrefs.HasKey("wasoffline"))
		{
			if (PlayerPrefs.GetInt("wasoffline") == 1)
			{
				PhotonNetwork.offlineMode = true;
			}
			else
			{
				connecttophoton();
			}
		}
		else
		{
			PhotonNetwork.offlineMode = true;
		}

		// This must follow the mode choice, because loadgame's key prefix depends on offlineMode.
		loadgame();
		worldmap.poststart();
		leaderboard = dreamloLeaderBoard.GetSceneDreamloLeaderboard();
		// These assignments go to static members of the sols type, shared by every unit.
		sols.solsprite = solsprite;
		sols.shipsprite = shipsprite;
		sols.dragonsprite = dragonsprite;
		sols.minidragonsprite = minidragonsprite;
		sols.traveltimeship = 5;
		sols.traveltimesol = 5;
		sols.traveltimedragon = 3;
		sols.traveltimeminidragon = 3;
		testgame = false;
		PHOT = PhotonView.Get(this);
		camscript = Camera.main.GetComponent<CamScript>();
		Cam2gameobject = GameObject.Find("Cam2");
		Cam2 = Cam2gameobject.GetComponent<Camera>();
		showviewrect = GameObject.Find("Cam2").GetComponent<ShowViewRect>();
		// A mask of 255 renders layers 0 to 7 only.
		Cam2.cullingMask = 255;

		PhotonNetwork.autoJoinLobby = true;
		zoomout();
		// setguisiz reads the main camera's orthographic size through setingameguisiz, so it runs
		// after zoomout.
		setguisiz();
		// These per-player tables have one slot for each of noplayers + player0 indices. Each clan
		// sign colour array is 100 bytes.
		allnames = new string[noplayers + player0];
		allclannames = new string[noplayers + player0];
		allclanids = new int[noplayers + player0];
		allclansigns = new Texture2D[noplayers + player0];
		allclanwins = new int[noplayers + player0];
		allclansigncols = new byte[noplayers + player0][];
		for (int i = 0; i < noplayers + player0; i++)
		{
			allclansigncols[i] = new byte[100];
		}
		allids = new int[noplayers + player0];

		// Copied after setguisiz has set txtstle's font size.
		txtstle2 = new GUIStyle(txtstle);
		txtstle2.imagePosition = ImagePosition.ImageAbove;
	}

	private void disconnectfromphoton()
	{
		PhotonNetwork.Disconnect();
	}

	

	/// <summary>
	/// Passing the current umode retracts every unit, not only that owner's.
	/// </summary>
	void retractallsols(int u)
	{
		bool allsols = umode == u;
		// movon is replaced by a fresh zeroed array, so only the units retracted here are counted
		// in it afterwards.
		movon = new byte[bosiz * bosiz];
		for (int i = 0; i < msols.Count; i++)
		{
			Main.sols sols = msols[i];
			if (sols.u == u || allsols)
			{
				// Adds the unit's count back at its origin, capped at 255 to fit a byte. For
				// example, 250 plus 10 stores 255.
				pmovon(sols.xo, sols.yo, (byte)Mathf.Min(255, gmovon(sols.xo, sols.yo) + sols.n));
				pnosols(sols.xo, sols.yo, Mathf.Min(255, gnosols(sols.xo, sols.yo) + sols.n));

				sols.delsols();
				msols.Remove(sols);

				// Removing shifts the later items down by one, so the index steps back to avoid
				// skipping the next unit.
				i--;
			}
		}


	}

	public void savebuy()
	{
		// Purchases are written only when unlock[0] is nonzero, which loadgame's default unlock
		// table guarantees.
		if (WorldMap.unlock[0] != 0)
		{
			for (int i = 0; i < 6; i++)
			{
				PlayerPrefs.SetInt("db" + i, didbuy[i]);
			}
		}
	}

	void savegold(string ol)
	{
		byte[] data = new byte[bosiz * bosiz * 2];
		for (int i = 0; i < bosiz * bosiz; i++)
		{
			// Stores each cell as two little-endian bytes. For example, 300 is written as 44 then
			// 1. Only the low 16 bits are kept, so values must stay in 0..65535 to load back
			// unchanged.
			data[i * 2] = (byte)(gold[i] & 0xFF);
			data[i * 2 + 1] = (byte)(gold[i] >> 8);
		}

		PlayerPrefs.SetString(ol + "gold2", Convert.ToBase64String(data));

	}

	void loadgold(string ol)
	{

		// The array is sized by the current bosiz, so bosiz must be loaded first. The stored
		// string must hold at least 2 × bosiz² bytes.
		this.gold = new int[bosiz * bosiz];
		if (PlayerPrefs.HasKey(ol + "gold2"))
		{
			byte[] data = Convert.FromBase64String(PlayerPrefs.GetString(ol + "gold2"));
			for (int i = 0; i < bosiz * bosiz; i++)
			{
				// This reverses savegold: (1 << 8) + 44 gives 300.
				gold[i] = (data[i * 2 + 1] << 8) + data[i * 2];

			}
		}
		else
		{
			for (int j = 0; j < bosiz * bosiz; j++)
			{
				// With no saved gold, every cell starts at goldstart.
				this.gold[j] = this.goldstart;
			}
		}
	}

	void savegame()
	{
		savebuy();
		if (WorldMap.unlock[0] != 0)
		{
			PlayerPrefs.SetString("faam2", Convert.ToBase64String(WorldMap.unlock));
		}
		string ol = "";
		// Online and offline games are kept apart by the "ol" prefix. Clan data, curolworld,
		// oldidconquer2, movesiz and ordersiz are stored without the prefix and so are shared
		// between both.
		if (PhotonNetwork.offlineMode)
		{
			ol = "ol";
		}
		// Board state is written only once hasplayed is set.
		if (hasplayed)
		{
			PlayerPrefs.SetString(ol + "mapname", mapname);
			PlayerPrefs.SetInt(ol + "focx", focx);
			PlayerPrefs.SetInt(ol + "focy", focy);
			PlayerPrefs.SetInt(ol + "umode", umode);
			PlayerPrefs.SetInt(ol + "cred", cred);
			PlayerPrefs.SetInt(ol + "bosiz", bosiz);
			PlayerPrefs.SetInt(ol + "gamestep", gamestep);
			PlayerPrefs.SetInt(ol + "difficulty", difficulty);
			PlayerPrefs.SetString(ol + "id", Convert.ToBase64String(id));
			PlayerPrefs.SetString(ol + "nosols", Convert.ToBase64String(nosols));
			PlayerPrefs.SetString(ol + "def", Convert.ToBase64String(def));
			PlayerPrefs.SetString(ol + "build", Convert.ToBase64String(build));
			PlayerPrefs.SetString(ol + "noord", Convert.ToBase64String(noord));
			PlayerPrefs.SetString(ol + "dir", Convert.ToBase64String(dir));
			savegold(ol);
			if (myclanid != 0)
			{
				PlayerPrefs.SetString("myclanname", myclanname);
				PlayerPrefs.SetString("myclancols", Convert.ToBase64String(myclancols));
				PlayerPrefs.SetInt("myclanid", myclanid);
			}
			PlayerPrefs.SetInt("curolworld", WorldMap.curolworld);
			PlayerPrefs.SetString("oldidconquer2", Convert.ToBase64String(WorldMap.oldidconquer));
			// movon is only saved when it exists. loadgame restores move and order sizes only when
			// movon was saved.
			if (movon != null)
			{
				PlayerPrefs.SetString(ol + "movon", Convert.ToBase64String(movon));
			}
			PlayerPrefs.SetInt("movesiz", movesiz);
			PlayerPrefs.SetInt("ordersiz", ordersiz);
		}
	}

	private void loadgame()
	{


		string ol = "";
		if (PhotonNetwork.offlineMode)
		{
			ol = "ol";
		}
		if (PlayerPrefs.HasKey("faam2"))
		{
			WorldMap.unlock = Convert.FromBase64String(PlayerPrefs.GetString("faam2"));
		}
		else
		{
			// By default, the first land of each of the seven worlds is unlocked: indices 0,
			// maxnolandsperworld, 2·maxnolandsperworld, and so on.
			WorldMap.unlock[WorldMap.maxnolandsperworld] = 1;
			for (int i = 0; i < 7; i++)
			{
				WorldMap.unlock[WorldMap.maxnolandsperworld * i] = 1;
			}
		}
		if (PlayerPrefs.HasKey("shareday"))
		{
			shareday = PlayerPrefs.GetInt("shareday");
			// Only the day of the year is compared, so the share prompt is hidden for the rest of
			// the day it was stored.
			if (shareday == DateTime.Now.DayOfYear)
			{
				showshare = false;
			}
			else
			{
				showshare = true;
			}
		}
		else
		{
			showshare = true;
		}
		// Only the presence of this key matters, not its value.
		if (PlayerPrefs.HasKey("didlikefb"))
		{
			didlikefb = true;
		}
		else
		{
			didlikefb = false;
		}
		// A saved game exists for the current mode only if its prefixed mapname key is present.
		if (PlayerPrefs.HasKey(ol + "mapname"))
		{
			if (PlayerPrefs.HasKey(ol + "focx"))
			{
				focx = PlayerPrefs.GetInt(ol + "focx");
				focy = PlayerPrefs.GetInt(ol + "focy");
			}
			mapname = PlayerPrefs.GetString(ol + "mapname");
			umode = PlayerPrefs.GetInt(ol + "umode");
			cred = PlayerPrefs.GetInt(ol + "cred");
			// bosiz is read before loadgold, which sizes the gold array from it.
			bosiz = PlayerPrefs.GetInt(ol + "bosiz");
			gamestep = PlayerPrefs.GetInt(ol + "gamestep");
			difficulty = PlayerPrefs.GetInt(ol + "difficulty");
			loadgold(ol);
			// dir is optional. If it is missing, the existing dir array is kept.
			if (PlayerPrefs.HasKey(ol + "dir"))
				dir = Convert.FromBase64String(PlayerPrefs.GetString(ol + "dir"));
			id = Convert.FromBase64String(PlayerPrefs.GetString(ol + "id"));
			nosols = Convert.FromBase64String(PlayerPrefs.GetString(ol + "nosols"));
			def = Convert.FromBase64String(PlayerPrefs.GetString(ol + "def"));
			build = Convert.FromBase64String(PlayerPrefs.GetString(ol + "build"));
			noord = Convert.FromBase64String(PlayerPrefs.GetString(ol + "noord"));
			if (PlayerPrefs.HasKey(ol + "movon"))
			{
				movon = Convert.FromBase64String(PlayerPrefs.GetString(ol + "movon"));
				movesiz = PlayerPrefs.GetInt("movesiz");
				setmovesiztxt();
				ordersiz = PlayerPrefs.GetInt("ordersiz");
				setordersiztxt();
			}
			// For example, with 4 steps per hour, gamestep 200 is 50 hours, which gives day 2 and
			// hour 2.
			gameday = gamestep / stepsperhour / 24;
			gametime = (gamestep / stepsperhour) % 24;
			if (PlayerPrefs.HasKey("myclanname"))
			{
				myclanname = PlayerPrefs.GetString("myclanname");
				myclancols = Convert.FromBase64String(PlayerPrefs.GetString("myclancols"));
				myclansign = generateclansign(myclancols);
				myclanid = PlayerPrefs.GetInt("myclanid");
			}
			if (PlayerPrefs.HasKey("oldidconquer2"))
			{
				WorldMap.oldidconquer = Convert.FromBase64String(PlayerPrefs.GetString("oldidconquer2"));
				WorldMap.curolworld = PlayerPrefs.GetInt("curolworld");

			}
			// Recounts conquered lands per world from scratch. Entry i belongs to world i /
			// maxnolandsperworld, so index maxnolandsperworld + 3 counts toward world 1.
			for (int i = 0; i < WorldMap.oldidconquer.Length / WorldMap.maxnolandsperworld; i++)
			{
				WorldMap.noconq[i] = 0;
			}
			for (int i = 0; i < WorldMap.oldidconquer.Length; i++)
			{
				if (WorldMap.oldidconquer[i] > 0)
				{
					WorldMap.noconq[i / WorldMap.maxnolandsperworld]++;
				}
			}
			if (PhotonNetwork.offlineMode)
			{
				fowon = true;

			}
		}
	}



	private void OnApplicationQuit()
	{
	}

	void OnApplicationPause(bool ispaused)
	{
		// Only the transition into pause does work. Resuming does nothing here.
		if (ispaused)
		{
			savebuy();
			if (PhotonNetwork.inRoom)
			{
				// Bots are saved first, then all of this player's units are retracted, so moving
				// units are stored as cell counts before savegame.
				for (int i = 0; i < allbots.Length; i++)
				{
					if (allbots[i] != null)
					{
						allbots[i].savebot();
					}
				}
				retractallsols(umode);

				savegame();
				leaveroom();
			}
			// The connection is kept while watchingadd is set, and offline mode has nothing to
			// disconnect.
			if (watchingadd == false && PhotonNetwork.offlineMode == false)
			{
				disconnectfromphoton();
			}
			if (PhotonNetwork.offlineMode == true)
			{
				// In offline play, pausing returns to the main menu.
				menumode = 0;
				showmenu = true;
			}
		}
	}

	Sprite getsprite(int i)
	{
		return (this.sprite[i]);
	}

	Sprite getspritexy(int x, int y, int i)
	{
		// Only tile type 1 connects to its neighbours. It builds a 4-bit mask with up = 1, right =
		// 2, down = 4 and left = 8, then picks one of 16 sprites starting at beginsprite[1]. For
		// example, neighbours above and to the left give 1 | 8 = 9.
		if (i == 1)
		{
			int j = 0;
			if (this.isi(x, y + 1, i))
			{
				j |= 1;
			}
			if (this.isi(x + 1, y, i))
			{
				j |= 2;
			}
			if (this.isi(x, y - 1, i))
			{
				j |= 4;
			}
			if (this.isi(x - 1, y, i))
			{
				j |= 8;
			}
			return (this.sprite[this.beginsprite[i] + j]);
		}
		else
		{
			return (this.sprite[i]);
		}
	}

	void drawupperrand(int x, int y, int i)
	{
		// Chooses one of four mask variants from the position, so that edges vary from tile to
		// tile. The value is never negative for non-negative x and y.
		int o = x * y % 4;
		if (y > 0)
		{
			// The top row has no upper neighbour, so nothing is painted there.
			this.iup = gid(x, y - 1);
			if (this.iup != i)
			{
				// Colour 0 is this tile's base colour and colour 1 is the neighbour's, each taken
				// from pixel (0,0) of its sprite. Each mask entry indexes randcol, so it picks one
				// of the two colours.
				this.randcol[0] = this.getsprite(i).texture.GetPixel(0, 0);
				this.randcol[1] = this.getsprite(this.iup).texture.GetPixel(0, 0);
				for (int dx = 0; dx < 16; dx++)
				{
					for (int dy = 0; dy < 2; dy++)
					{
						// Paints a 16x2 strip on the tile's edge next to row y - 1 in the main
						// texture, where each tile covers 16x16 pixels.
						this.TexMain.SetPixel(x * 16 + dx, y * 16 + dy, this.randcol[Mask.M1[o, dy * 16 + dx]]);
					}
				}
			}
		}
	}

	void drawleftrand(int x, int y, int i)
	{
		int o = x * y % 4;
		if (x > 0)
		{
			this.iup = gid(x - 1, y); 
			if (this.iup != i)
			{
				this.randcol[0] = this.getsprite(i).texture.GetPixel(0, 0);
				this.randcol[1] = this.getsprite(this.iup).texture.GetPixel(0, 0);
				for (int dy = 0; dy < 16; dy++)
				{
					for (int dx = 0; dx < 2; dx++)
					{
						// This mirrors drawupperrand for the left edge: a 2x16 strip. The mask is
						// indexed dx * 16 + dy, so the same pattern is applied transposed.
						this.TexMain.SetPixel(x * 16 + dx, y * 16 + dy, this.randcol[Mask.M1[o, dx * 16 + dy]]);
					}
				}
			}
		}
	}



}
