using System.Collections.Generic;
using UnityEngine;
using EU = EasyUI.Helpers;
using System;

public partial class Main : MonoBehaviour {
	
	public GUISkin S;
	public Texture2D goldcoin;
	
	public static string playername = "";
	/// <summary>
	/// Side length of the square board; each per-cell array has bosiz*bosiz entries, so changing it
	/// only takes effect after restartgame reallocates them.
	/// </summary>
	public static int bosiz = 18;
	public static int cred;
	/// <summary>
	/// Colour index of the local player, compared against cell owners (gid), builders (gbuild) and
	/// group owners (sols.u).
	/// </summary>
	public static int umode;
	/// <summary>
	/// -1 means nothing is selected; restartgame resets it to this value.
	/// </summary>
	public static int selx = -1;
	public static int sely;
	public static int menumode;
	public static bool showmenu = true;
	public static string mapname = "";
	public static int myid;
	public static bool zoomedin;
	public static bool didscroll;
	public static bool mouseisdown;
	public static int levelfrommenu;
	public static int myclanid;
	public static string myclanname = "";
	public static int myclanwins;
	public static byte[] myclancols;
	public static int[] totnosols;
	public static int[] didbuy = { -1, -1, -1, -1, -1, -1, -1 };
	/// <summary>
	/// Indexed by the same namenr as olbotnames in addbots, so it must have at least as many
	/// entries as olbotnames.
	/// </summary>
	public static string[] olbasenames = {"Ashford Keep","Greyhollow","Girardmont","Rosewall Hold","Matildon Castle","Redmere Fort","Camberly Hall","Hugolin Tower","Alsbury Keep","Emonshire","Sarrow Motte","Androuvale","Valiant's Rest","Humbleton","Brutecliff","Ironmere","Hawksnest","Honesty Ford","Kindlewood","Madcap Hold","Warrior's Gate","Bearden Keep","Harbingham","Boldstone","Conquest Hill","Usher Castle","Gabel Fort","Thomsbury","Reginald's Crown","Rowanwood","Odibrand Hall","Hamelin Keep","Drustholm","Gilebert Tower","Watling Motte","Adelard Castle","Isembridge","Ingelford","Frankenmoor","Maxim's Bastion","Fangrock","Dreamer's Hollow","Tyrant's Spire","Uglybrook","Trustmoor","Foulkstead","Fearless Ford","Lionheart Keep","Selfridge Hold","Hersent Hall","Jackal's Den","Darkmere","Toughwick","Stareye Deep","Greyfeet Hold","Nightfist Fort","Redchew Camp","Flatgaze Barrow","Cragblood Pit","Grumblemine","Rumblebrow Hall","Kragbrace Gate","Stoutstride Keep","Mudblood Bog","Mukmail Forge","Skullfall Crag","Rockhead Rise","Steelcrush Hold","Netherbreath Vault","Clumsy Bridge","Beastwood","Anilla's Bower","Royce Citadel"};
	public static string[] pricestring = { "", "", "", "", "", "" };
	public static string prevwin = "";
	public static string prevwin2 = "";
	public static string prevwin3 = "";
	string genmsg = "";
	bool genmsgbacktomenu;
	int msgto;
	string instr = "";
	static Texture2D myclansign;
	public GameObject RandU;
	public GameObject RandD;
	public GameObject RandL;
	public GameObject RandR;
	
	public GameObject msgshower;
	public GameObject MainMap;
	Texture2D TexMain;
	Sprite MainSprite;
	
	public GameObject solsprite;
	public GameObject shipsprite;
	public GameObject dragonsprite;
	public GameObject minidragonsprite;
	
	//cell data
	public static string[] allnames;
	public static string[] allclannames;
	/// <summary>
	/// Per-colour player id: -1 marks a free colour, -2 down to -99 a bot (see isbot, and addbots
	/// assigns -2, -3, ...), and -100 a colour whose arrivals any client may resolve.
	/// </summary>
	public int[] allids;
	/// <summary>
	/// Clan per colour, where 0 means no clan; restartgame sizes it player0+noplayers.
	/// </summary>
	public int[] allclanids;
	public int[] allclanwins;
	Texture2D[] allclansigns; 
	byte[][] allclansigncols;
	
	int gameswon;
	
	public Texture2D menubackground;
	public Texture2D rawartitle;
	
	//screens
	public static bool buttonpushed;
	public static bool buttonpushed2;
	
	//select
	int buth;
	
	//buttons
	public GameObject EOLButton;
	GameObject eol;
	
	public Texture2D seltexsel;
	public Texture2D seltexbuild;
	public Texture2D seltexordersol;
	public Texture2D seltexordership;
	
	Texture2D seltex;
	
	int nogoldmines;
	
	//bots
	BotPlayer bp;
	private BotPlayer[] allbots;
	/// <summary>
	/// One flag per offline bot name; addbots clears it so a name is used at most once per game.
	/// </summary>
	private bool[] nametaken;
	
	
	public GameObject arrowshower;
	int fx;
	int fy;
	int focy;
	
	int totalnumberoflands;
	
	//spreading
	int count;
	/// <summary>
	/// Set to min(gameday, 4) by restartgame; the matching text offers 2^jokers free soldiers, e.g.
	/// 16 from day 4 on.
	/// </summary>
	int jokers;
	int nogroups;
	int curgroup;
	
	//bots
	public GameObject bot;
	int xriv;
	int yriv;
	int xbeg;
	int ybeg;
	
	List<string> namelist;
	List<Vector3> nlpos;
	
	public GameObject tile;
	CamScript camscript;
	GameObject Cam2gameobject;
	Camera Cam2;
	ShowViewRect showviewrect;
	
	int guih;
	
	public PhotonView PHOT;
	
	public int nocells;
	public int xnocells = 0;
	public int xnocells2 = 0;
	
	int maxfontsiz;
	
	public Font largefont;
	
	private dreamloLeaderBoard leaderboard;
	
	WorldMap worldmap;
	
	bool hasplayed = false;
	
	/// <summary>
	/// Saved per-cell counts of moving soldiers; resumemovement replays them once and then sets
	/// this to null.
	/// </summary>
	byte[] movon;
	
	int shareday;
	
	bool watchingadd;
	bool addfrommenu;
	
	int iup;
	
	public Sprite fowsprite;
	
	//game logic
	int bid;
	int gamestep;
	int privgs;
	bool gameover;
	int goldminesleft;
	int goldleft;
	int efsurplus;
	bool didwarn;
	int enters;
	int uters;
	int gameday;
	int gametime;
	public Texture2D sun;
	public Texture2D moon;
		
	int nomymovingsols;
	int nomymovinggroups;
	
	public GameObject explosion;
	
	int nextcolor;
	int[] botcolors;
	
	PhotonPlayer np;
	
	string score;
	int goal;
	
	bool didbuildcast;
	bool didswipe;
	bool didswipesea;
	bool didselect;
	
	bool didorder;
	
	bool didseegoal;
	bool didseearrow;
	
	bool showorderbut;
	bool showdestroybut;
	
	int mx;
	int my;
	
	//touch
	Vector3 mousepos;
	bool tapping;
	float LastTap;
	
	int curx;
	int cury;
	int beginscrollx;
	int beginscrolly;
	float begholdtime;
	bool didhold;
	bool diddrawvector;
	bool dragonselected = false;
	
	int difficulty = 0;
	
	bool diddeselect = false;
	
	Rect txtrect;
	Rect txtrect8;
	Rect txtrect9;
	Rect txtrect10;
	Rect txtrect11;
	Rect txtrect12;
	Rect testrect;
	Rect chatscreenrect;
	Rect chatscreenrect2;
	Rect menubuttonrect;
	Rect infobuttonrect;
	Rect menubuttonrecttest;
	Rect zoomoutrect;
	Rect chatrect;
	Rect closechatrect;
	Rect closechatrect2;
	Rect sharerect;
	Rect introvidrect;
	Rect buyrect;
	Rect offlinerect;
	
	Rect helprect;
	Rect goalrect;
	Rect pwbuttonrect;
	Rect destroybuttonrect;
	Rect spybuttonrect;

	//MainMenu
	Rect MainMenuArea =  new Rect((Screen.width - Screen.height / 1.4f) / 2, EU.scaled_pixel_height(475 / 3f), Screen.height / 1.4f, Screen.height / 1.4f);
	Rect TitleRect = EU.rect(200.0f, 10.0f, 1200.0f, 100.0f);
	Rect TitleRect2 = EU.rect(200.0f, 60.0f, 1200.0f, 100.0f);
	Rect InstrRect = EU.rect(200.0f, 250.0f, 1200.0f, 600.0f);
	
	Rect ingametitlerect = EU.rect(285, 10, 200, 100);
	Rect PlayButtonRect = EU.rect(200.0f, 180.0f, 1200.0f, 40.0f);
	Rect PlayButtonRect2 = EU.rect(200.0f, 220.0f, 1200.0f, 40.0f);
	Rect PlayButtonRect3 = EU.rect(200.0f, 460.0f, 1200.0f, 40.0f);
	Rect PlayButtonRect4 = EU.rect(200.0f, 500.0f, 1200.0f, 40.0f);
	Rect PlayButtonRect5 = EU.rect(200.0f, 540.0f, 1200.0f, 40.0f);
	Rect PlayButtonRect6 = EU.rect(200.0f, 580.0f, 1200.0f, 40.0f);
	Rect PlayButtonRect6b = EU.rect(200.0f, 620.0f, 1200.0f, 40.0f);
	Rect PlayButtonRect7 = EU.rect(200.0f, 660.0f, 1200.0f, 40.0f);
	Rect onlinecountrect = EU.rect(750.0f, 110.0f, 400.0f, 30.0f);
	Rect starrect = EU.rect(100.0f, 10.0f, 200.0f, 100.0f);
	Rect sharerect2 = EU.rect(400.0f, 760.0f, 200.0f, 30.0f);
	Rect sharerect3 = EU.rect(420.0f, 540.0f, 370.0f, 30.0f);
	Rect conquerrect;
	Rect yesrect;
	Rect norect;
	Rect escaperect;
	Rect escaperect2;
	Rect escaperect3;
	Rect PrivButtonRect;
	Rect namerect;
	Rect JoinButtonRect;
	Rect ScreenRect;
	Rect wsrect;
	Rect specialrect;
	Rect buildmenrect;
	Rect ingamerect;
	Rect ingamerect2;
	Rect cam2rect;
	
	public GUIStyle txtstle;
	GUIStyle txtstle2;
	
	public GUIStyle buttonstyle;
	public GUIStyle menubuttonstyle;
	
	public GUIStyle txtstyle;
	
	int dataused;
	
	RoomInfo[] roomlist;
	
	Texture2D winnercolor;
	
	bool showshare = false;
	
	public GUIContent[] buildcontent;
	
	public GUIContent[] helpcontent;
	
	int helpnum;
	
	public GUIStyle wmstyle;
	
	public Texture2D gplogo;
	
	int ls;
	
	string landstring;
	
	int requester;
	
	public Texture2D[] stars;
	
	List<string> chatlist;
	
	Vector2 scrollpos;

	GUIStyle chatstyle;
	
	public GUIContent[] difficultycontent;
	public GUIContent seaminecont;
	int rdfx;
	int rdfy;
	public GUIContent buildbutcont;
	
	bool manualdif = false;
	
	public Texture2D colorpicker;
	int xold;
	int yold;
	
	int newclanid;
	public Texture2D newclansign;
	
	int producttobuy;
	
	GUIStyle[] cwstyle;
	
	public Texture2D playbuttex;
	
	public Texture2D black;
	public Texture2D butBack;
	public Texture2D butMenu;
	public Texture2D butStart;
	public Texture2D butZoomout;
	
	Rect numrect = EU.rect(540 , 250, 140, 140);
	Rect numrect2 = EU.rect(536 - 57, 250, 140, 140);
	Rect numrect3 = EU.rect(536 - 114, 250, 140, 140);
	Rect numrect4 = EU.rect(536 + 57, 250, 140, 140);
	Rect numrect5 = EU.rect(536 + 114 , 250, 140, 140);
	Rect numrect6 = EU.rect(536 + 171 , 250, 140, 140);
	Rect versionrect = EU.rect(Screen.width / 3 + 225, 150, 256, 81f/3);
	
	Vector3 wts;
	Vector3 scr1;
	Vector3 scr2;
	
	int di;
	
	public GUIStyle solstyle;
	
	public GUIStyle namestyle;
	
	GUIStyle namestylezo;
	
	public Texture2D[] pijl;
	public Texture2D vlaggetje;
	
	public Texture2D sterretje;
	public Texture2D canontexture;
	public Texture2D minidragontower;
	public Texture2D casttexture;
	public Texture2D misttexture;
	public Texture2D defensetexture;
	public Texture2D seaminetexture;
	public Texture2D defbuildtexture;
	public Texture2D landminetexture;
	public Texture2D shipyardtexture;
	public Texture2D joktexture;
	GUIContent jokcontent;
	
	public Texture2D goldminetexture;
	
	string landtxt;
	
	float celsiz;

	bool testgame = false;
	
	bool dodeselect;
	
	
	bool showinfo;
	float fps;
	
	int xmax;
	int ymax;
	int xmin;
	int ymin;
	
	public Texture2D sharetexture;
	
	int bsel;
	
	string dstring;
	int d;
	
	public static BotPlayer testbot;
	
	
	/// <summary>
	/// Forwards up to siz soldiers from a friendly cell to the neighbour named by its direction: 1
	/// is y+1, 2 is x+1, 3 is y-1, 4 is x-1. siz is capped by the garrison, so asking for 30 from a
	/// cell holding 12 sends 12. Zero or negative siz does nothing. The move is always started as
	/// umode, with the neighbour as the first coordinate pair and this cell as the second.
	/// </summary>
	private void checkautosend(int x, int y, int siz) {
		if (siz > 0) {
			int gi = gid(x, y);
			int gb = gbuild(x, y);
			siz = Mathf.Min(siz, gnosols(x, y));
			bool b;
			// Without a clan only the player's own cells, or neutral cells whose build value
			// equals umode, count as friendly; with a clan any cell of a clan mate counts.
			if (myclanid == 0) {
				b = gi == umode || (gi == 0 && gb == umode);
			}
			else {
				b = allclanids[gi] == myclanid || (gi == 0 && allclanids[gb] == myclanid);
			}
			if (b && gdir(x, y) > 0) {
				byte gd = gdir(x, y);
				if (gd == 1) {
					startmove(x, y + 1, x, y, umode, siz);
				}
				if (gd == 2) {
					startmove(x + 1, y, x, y, umode, siz);
				}
				if (gd == 3) {
					startmove(x, y - 1, x, y, umode, siz);
				}
				if (gd == 4) {
					startmove(x - 1, y, x, y, umode, siz);
				}
			}
		}
	}
	
	/// <summary>
	/// Settles a group that reached (xm, ym). Friendly arrivals join the garrison. Hostile ones
	/// first wear down defence, then groups leaving that cell, then the garrison, and take the cell
	/// if any remain. Example: 25 attackers meet defence 10, 6 outgoing soldiers and a garrison of
	/// 4; defence drops to 0 leaving 15, the 6 movers die leaving 9, and 4 - 9 = -5, so the cell
	/// falls with 5 soldiers.
	/// </summary>
	void arrivesols(sols s) {
		int gid = this.gid(s.xm, s.ym);
		int gbu = this.gbuild (s.xm, s.ym);
		int nou = 0;
		// Unit type 1 entering an owned cell other than build 5 counts as nounits[1] soldiers
		// each; elsewhere it counts one for one.
		if (gid > 0 && s.unittype == 1 && gbu != 5) {
			nou = nounits[1] * s.n;
		}
		else {
			nou = s.n;
		}
		if (s.unittype == 2) {
			nou = nounits[2] * s.n;
		}
		if (s.unittype == 3) {
			// Type 3 groups only trigger a bomb broadcast at the target and add no soldiers.
			PHOT.RPC("RPCbomb", PhotonTargets.All, new object[] {s.xm, s.ym, 50});
			nou = 0;
			return;
		}
		bool b;
		// Friendship is judged by the arriving group's owner; neutral cells (id 0) count only
		// through their build value.
		int oclanid = allclanids[s.u];
		if (oclanid == 0) {
			b = s.u == gid || (gid == 0 && s.u == gbu);
		}
		else {
			b = (allclanids[gid] == oclanid && gid > 0) || (gid == 0 && allclanids[gbu] == oclanid);
		}
		if (b) {
			if (s.u == umode && s.unittype == 1) {
				setfow(s.xm, s.ym, false);
				redrawfow(s.xm, s.ym);
			}
			// An empty, undefended neutral cell not already built by umode is claimed for the
			// arriving owner through RPCbuild.
			if (gnosols(s.xm, s.ym) == 0 && gdef(s.xm, s.ym) == 0 && gid == 0 && gbu != umode) {
				PHOT.RPC("RPCbuild", PhotonTargets.All, new object[] {s.xm, s.ym, (byte)s.u});
			}
			// Unit type 0 never joins a build-5 cell, and on cells with a build value above 7 only
			// neutral cells or unit types 2 and up add to the garrison; in those cases the
			// arrivals are dropped.
			if ((gbu != 5 || s.unittype != 0) && (gbu <= 7 || gid == 0 || s.unittype >= 2)) {
				pnosols(s.xm, s.ym, gnosols(s.xm, s.ym) + nou);
				checkautosend(s.xm, s.ym, nou);
				if (gdir(s.xm, s.ym) == 0) {
					PHOT.RPC("RPCsol", PhotonTargets.All, new object[] {s.xm, s.ym, gnosols(s.xm, s.ym)});
				}
			}
		}
		else {
			int deff = gdef(s.xm, s.ym);
			int sff = deff - nou;
			if (sff >= 0) {
				pdef(s.xm, s.ym, sff);
				PHOT.RPC("RPCdef", PhotonTargets.All, new object[] {s.xm, s.ym, (byte)sff});
			}
			else {
				// The defence is gone; the attackers left over after it carry on against movers
				// and garrison.
				if (deff > 0) {
					nou = -sff;
					pdef(s.xm, s.ym, 0);
					PHOT.RPC("RPCdef", PhotonTargets.All, new object[] {s.xm, s.ym, (byte)0});
				}
				int somsols = 0;
				// Only groups that set out from the target cell absorb attackers, as if caught
				// while leaving.
				for (int i = 0; i < msols.Count; i++) {
					if (msols[i].xo == s.xm && msols[i].yo == s.ym) {
						somsols += msols[i].n;
					}
				}
				int sok = 0;
				if (somsols >= nou) {
					sok = nou;
					nou = 0;
				}
				else {
					sok = somsols;
					nou -= somsols;
				}
				if (sok > 0) {
					PHOT.RPC("RPCkillmovingsols", PhotonTargets.All, new object[] {s.xo, s.yo, s.xm, s.ym, sok});
				}
				sff = gnosols(s.xm, s.ym) - nou;
				if (sff >= 0) {
					pnosols(s.xm, s.ym, sff);
				}
				else {
					// pla is the cell's noord value. A build-6 cell whose value lies beyond the
					// player colours keeps it, and its message reads as a milestone rather than a
					// conquest.
					int pla = gnoord(s.xm, s.ym);
					if (!(gbu == 6 && pla > (player0 + noplayers))) {
						pnoord(s.xm, s.ym, 0);
					}
					// -sff is the number of surviving attackers, which become the new garrison.
					pnosols(s.xm, s.ym, -sff);
					int pid = this.gid(s.xm, s.ym);
					if (s.unittype != 1) {
						doput(s.xm, s.ym, s.u, false);
					}
					if (s.u == umode) {
						setfow(s.xm, s.ym, false);
						redrawfow(s.xm, s.ym);
					}
					else {
						unsetfow(s.xm, s.ym);
					}
					// Unit type 0, or a cell whose previous id was above 1, changes owner through
					// RPCput; otherwise the attacker is recorded as builder through RPCbuild.
					if (s.unittype == 0 || gid > 1) {
						PHOT.RPC("RPCput", PhotonTargets.All, new object[] {s.xm, s.ym, s.u});
					}
					else {
						PHOT.RPC("RPCbuild", PhotonTargets.All, new object[] {s.xm, s.ym, (byte)s.u});
					}
					if (s.u == umode) {
						if (gid > 1) {
							if (gbu == 0) {
								// Range's upper bound is exclusive: with uters 0 the reward is 2
								// to 203, with uters 99 it is 2 to 5.
								int ga = UnityEngine.Random.Range(2, 4 + 200 / (uters + 1));
								cred = cred + ga;
								if (!showmenu) {
									setmsg(24, "+ " + ga, 0, s.xm, s.ym);
								}
							}
							if (gbu != 2 && gbu != 0 && gbu != 6) {
								// Flat reward that shrinks with uters: 420 at uters 0, 120 at
								// uters 3.
								int ga = 20 + (400 / (uters + 1));
								cred = cred + ga;
								setmsg(24, "Building destroyed!\n<color=yellow>Gold+" + ga +"</color>", 0, -1, 0);
							}
							if (gbu == 6) {
								if (pla > (player0 + noplayers)) {
									setmsg(24, "Milestone reached! Your army reached " + Names.names[gnoord(s.xm, s.ym)] + "!", 0, -1, 0);
								}
								else {
									setmsg(24, "You conquered " + Names.names[pla] + "!", 0, -1, 0);
								}
							}
							if (gbu == 2) {
								// Capped at 100; with uters 9 it is drawn from 20 to 99.
								int gg = Mathf.Min(100, UnityEngine.Random.Range(20, 40 + 600 / (uters + 1)));
								cred = cred + gg;
								setmsg(24, "Goldmine plundered!\n<color=yellow>Gold+" + gg + "</color>", 0, -1, 0);
								nogoldmines ++;
							}
						}
					}
					
					// Unit type 1 taking someone's build-5 cell multiplies the garrison by five
					// (pnosols clamps at 255). Setting sff to 0 means nothing is forwarded below.
					if (s.unittype == 1 && gbu == 5 && gid != s.u && gid != 0) {
						pnosols(s.xm, s.ym, gnosols(s.xm, s.ym) * 5);
						sff = 0;
					}
					
					// On a captured cell every building except goldmines (2) and milestone cells
					// is removed. The local player's captures go through RPCDestroy, which also
					// names the previous owner pid; other captures just clear the build value.
					if (s.unittype == 0 || gid > 1) {
						if (gbu > 0 && gbu != 2) {
							if (!(gbu == 6 && pla > (player0 + noplayers))) {
								if (s.u == umode) {
									PHOT.RPC("RPCDestroy", PhotonTargets.All, new object[] {s.xm, s.ym, (byte)0, pid, umode});
								}
								else {
									PHOT.RPC("RPCbuild", PhotonTargets.All, new object[] {s.xm, s.ym, (byte)0});
								}
							}
						}
					}
					checkautosend(s.xm, s.ym, -sff);
				}
			}
			// After any fight the final garrison is broadcast, even when it did not change.
			PHOT.RPC("RPCsol", PhotonTargets.All, new object[] {s.xm, s.ym, gnosols(s.xm, s.ym)});
		}
	}
	
	/// <summary>
	/// Bots hold the ids -2 to -99; -1 (free colour) and -100 are excluded.
	/// </summary>
	bool isbot(int i) {
		return allids[i] < -1 && allids[i] > -100;
	}
	
	void moveallsols() {
		for (int i = 0; i < msols.Count; i++) {
			msols[i].movestep();
			// Each arrival is resolved on exactly one client: the mover's own client, the master
			// client for bots and free colours (-1), or any client for id -100. Every client still
			// removes the group locally.
			if (Time.time - msols[i].t > msols[i].traveltime) {
				sols s = msols[i];
				if (umode == msols[i].u || ((PhotonNetwork.isMasterClient && (isbot(msols[i].u) || allids[msols[i].u] == -1)) || allids[msols[i].u] == -100)) {
					arrivesols(msols[i]);
				}
				// arrivesols may remove other groups (bombs, kills), so s is no longer always at i.
				s.delsols();
				msols.Remove(s);
				// Stepping back one index keeps the group that shifted into slot i from being
				// skipped.
				i--;
			}
		}
	}
	
	/// <summary>
	/// All accessor pairs below share the x*bosiz+y layout. Only pnosols clamps to 0..255; the
	/// other byte setters cast directly, so callers must pass values already in byte range.
	/// </summary>
	void pid(int x, int y, int i) {
		this.id[x * bosiz + y] = (byte)i;
	}
	
	public byte gid(int x, int y) {
		return this.id[x * bosiz + y];
	}
	
	public void pnosols(int x, int y, int i) {
		this.nosols[x * bosiz + y] = (byte)Mathf.Clamp(i, 0, 255);
	}
	
	public byte gnosols(int x, int y) {
		return this.nosols[x * bosiz + y];
	}
	
	public void pnoord(int x, int y, int i) {
		this.noord[x * bosiz + y] = (byte) i;
	}
	
	public byte gnoord(int x, int y) {
		return this.noord[x * bosiz + y];
	}
	
	void pgroup(int x, int y, int i) {
		this.group[x * bosiz + y] = (byte)i;
	}

	byte ggroup(int x, int y) {
		return this.group[x * bosiz + y];
	}
	
	void pdir(int x, int y, int i) {
		this.dir[x * bosiz + y] = (byte)i;
	}

	byte gdir(int x, int y) {
		return this.dir[x * bosiz + y];
	}
	
	void pdef(int x, int y, int i) {
		this.def[x * bosiz + y] = (byte)i;
	}

	public byte gdef(int x, int y) {
		return this.def[x * bosiz + y];
	}
	
	public void pbuild(int x, int y, int i) {
		this.build[x * bosiz + y] = (byte)i;
	}

	public byte gbuild(int x, int y) {
		return this.build[x * bosiz + y];
	}
	
	void pfow(int x, int y, bool i) {
		this.fow[x * bosiz + y] = i;
	}

	bool gfow(int x, int y) {
		return this.fow[x * bosiz + y];
	}
	
	void pconq(int x, int y, bool i) {
		this.conq[x * bosiz + y] = i;
	}

	bool gconq(int x, int y) {
		return this.conq[x * bosiz + y];
	}
	
	void pmovon(int x, int y, int i) {
		this.movon[x * bosiz + y] = (byte)i;
	}

	public byte gmovon(int x, int y) {
		return this.movon[x * bosiz + y];
	}
	
	void pwaschecked(int x, int y, bool i) {
		this.waschecked[x * bosiz + y] = i;
	}

	bool gwaschecked(int x, int y) {
		return this.waschecked[x * bosiz + y];
	}
	
	/// <summary>
	/// Gold is stored as a full int per cell, unlike the byte arrays.
	/// </summary>
	void pgold(int x, int y, int i) {
		this.gold[x * bosiz + y] = i;
	}
	
	public int ggold(int x, int y) {
		return this.gold[x * bosiz + y];
	}
	
	
	
	/// <summary>
	/// Gives player i a random empty cell (id 0) and tags it with the current group nogroups. It
	/// keeps drawing until such a cell turns up, so at least one must exist.
	/// </summary>
	void spreadrandom(int i) {
		int x;
		int y;
		do {
			x = UnityEngine.Random.Range(0, bosiz);
			y = UnityEngine.Random.Range(0, bosiz);
		} while (gid(x, y) != 0);
		pid(x, y, i);
		pgroup(x, y, nogroups);
	}
	
	/// <summary>
	/// Like spreadrandom, but the empty cell must also pass isnexttoi(x, y, 1).
	/// </summary>
	void spreadrandomnexttotree(int i) {
		int x;
		int y;
		do {
			x = UnityEngine.Random.Range(0, bosiz);
			y = UnityEngine.Random.Range(0, bosiz);
		} while (gid(x, y) != 0 || !isnexttoi(x, y, 1));
		pid(x, y, i);
		pgroup(x, y, nogroups);
	}
	
	/// <summary>
	/// Marks a random cell whose id is 2 or more as build 2, the goldmine value tested in
	/// arrivesols.
	/// </summary>
	void spreadgoldmines() {
		int x;
		int y;
		do {
			x = UnityEngine.Random.Range(0, bosiz);
			y = UnityEngine.Random.Range(0, bosiz);
		} while (gid(x, y) < 2);
		pbuild(x, y, 2);
	}
	
	/// <summary>
	/// Hands a random cell still owned by player0 to player i and returns its coordinates; player0
	/// must own at least one cell.
	/// </summary>
	Vector2 spreadrandomongreen(int i) {
		int x;
		int y;
		do {
			x = UnityEngine.Random.Range(0, bosiz);
			y = UnityEngine.Random.Range(0, bosiz);
		} while (gid(x, y) != player0);
		pid(x, y, i);
		return new Vector2(x, y);
	}
	
	/// <summary>
	/// Sets fog on a square of side 2*fowsiz+1 centred on (x, y), clipped to the board; with fowsiz
	/// 2 at corner (0,0) only cells 0..2 by 0..2 change.
	/// </summary>
	void setfow(int x, int y, bool b) {
		for (int i = x - fowsiz; i < x + fowsiz + 1; i++) {
			for (int j = y - fowsiz; j < y + fowsiz + 1; j++) {
				if (i > -1 && i < bosiz && j > -1 && j < bosiz) {
					pfow(i, j, b);
				}
			}
		}
	}
	
	/// <summary>
	/// Redraws one ring wider than setfow touches so edge cells match their neighbours, then
	/// uploads the texture once with Apply.
	/// </summary>
	void redrawfow(int x, int y) {
		for (int i = x - fowsiz - 1; i < x + fowsiz + 1 + 1; i++) {
			for (int j = y - fowsiz - 1; j < y + fowsiz + 1 + 1; j++) {
				if (i > -1 && i < bosiz && j > -1 && j < bosiz) {
					draw(i, j, gid(i, j), false);
				}
			}
		}
		TexMain.Apply();
	}
	
	/// <summary>
	/// Returns false when the player has no clan, so colours with clan 0 are never treated as clan
	/// mates.
	/// </summary>
	bool ismyclan(int i) {
		if (myclanid == 0) {
			return false;
		}
		return allclanids[i] == myclanid;
	}
	
	/// <summary>
	/// Fogs the area again, then clears the view around every friendly cell within 2*fowsiz,
	/// because those cells' vision can overlap the area just fogged.
	/// </summary>
	void unsetfow(int x, int y) {
		setfow(x, y, fowon);
		for (int i = x - fowsiz * 2; i < x + fowsiz * 2 + 1; i++) {
			for (int j = y - fowsiz * 2; j < y + fowsiz * 2 + 1; j++) {
				if (i > -1 && i < bosiz && j > -1 && j < bosiz) {
					int gi = gid(i, j);
					if (gi == umode || ismyclan(gi) || (gi == 0 && gbuild(i, j) == umode)) {
						setfow(i, j, false);
					}
				}
			}
		}
		redrawfow(x, y);
	}
	
	/// <summary>
	/// Fogs the whole board with the current fowon setting, then clears it around the player's own
	/// cells and neutral cells built by umode; clan mates are not counted here.
	/// </summary>
	void setfowmap() {
		for (int i = 0; i < bosiz; i++) {
			for (int j = 0; j < bosiz; j++) {
				pfow(i, j, fowon);
			}
		}
		for (int i = 0; i < bosiz; i++) {
			for (int j = 0; j < bosiz; j++) {
				int gi = gid(i, j);
				if (gi == umode || (gi == 0 && gbuild(i, j) == umode)) {
					setfow(i, j, false);
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// Creates a bot for colour u and registers it in allbots. A fresh start gives it 250 +
	/// 100*difficulty credit, e.g. 450 at difficulty 2; otherwise loadbot restores its saved state.
	/// </summary>
	void doaddbot(int u, string name, string basename, int namenr, bool start) {
		GameObject bm = UnityEngine.Object.Instantiate(bot, Vector3.zero, Quaternion.identity) as GameObject;
		bp = bm.GetComponent<BotPlayer>();
		bp.umode = u;
		bp.m = this;
		bp.bosiz = bosiz;
		bp.botname = name;
		bp.basename = basename;
		bp.namenr = namenr;
		bp.dif = difficulty;
		if (start) {
			bp.cred = 250 + (difficulty * 100);
		}
		else {
			bp.loadbot();
		}
		allbots[u] = bp;
	}
	
	
	/// <summary>
	/// Picks the highest free colour (allids == -1) in the player range, or -1 when none is free.
	/// </summary>
	void findnextcolorbots() {
		nextcolor = -1;
		for (int i = player0; i < player0 + noplayers; i++) {
			if (allids[i] == -1) {
				nextcolor = i;
			}
		}
	}
	
	/// <summary>
	/// Seeds the global generator from i so the same seed yields the same name, then restores the
	/// saved state so other random draws are unaffected. It loops until it finds an untaken name,
	/// so at least one must remain.
	/// </summary>
	int getrandomofflinebotname(int i) {
		UnityEngine.Random.State state = UnityEngine.Random.state;
		UnityEngine.Random.InitState(i);
		int j;
		do {
			j = UnityEngine.Random.Range(0, olbotnames.Length);
		} while (nametaken[j]);
		nametaken[j] = true;
		UnityEngine.Random.state = state;
		return j;
	}
	
	/// <summary>
	/// Fills free colours with bots numbered from 2, giving maxbots - 2 bots; offline on an 18
	/// board maxbots is 5, so up to three bots with ids -2, -3 and -4. Offline names come from a
	/// seed built from the first character of mapname, so a map gets the same bot names each time.
	/// </summary>
	void addbots(bool fromstart) {
		nametaken = new bool[olbotnames.Length];
		int maxbots = 2 + nobots[difficulty];
		if (PhotonNetwork.offlineMode) {
			maxbots = 2 + (bosiz / 6);
		}
		for (int i = 2; i < maxbots; i++) {
			findnextcolorbots();
			if (nextcolor > -1) {
				allids[nextcolor] = -i;
				string name = "Bot" + (i - 1);
				string basename = "base";
				int rnd2 = mapname[0] * 6254;
				int namenr = 0;
				if (PhotonNetwork.offlineMode) {
					namenr = getrandomofflinebotname(rnd2 + i * 324);
					name = olbotnames[namenr];
					basename = olbasenames[namenr];
				}
				allnames[nextcolor] = name;
				allclanids[nextcolor] = 0;
				doaddbot(nextcolor, name, basename, namenr, fromstart);
			}
		}
		FindNextColor(false);
	}
	
	/// <summary>
	/// True only for in-bounds cells whose id is at least player0.
	/// </summary>
	bool island(int x, int y) {
		if (x < 0 || x > bosiz - 1 || y < 0 || y > bosiz - 1 || gid(x, y) < player0) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Shows the direction hint near the focused cell. Neighbours are tested in the order up,
	/// right, down, left and a later match overwrites dir, so a cell with land both above and to
	/// the left gets 4.
	/// </summary>
	void showarrow() {
		GameObject go = UnityEngine.Object.Instantiate(arrowshower, Vector3.zero, Quaternion.identity) as GameObject;
		ArrowShower ars = go.GetComponent<ArrowShower>();
		Vector3 v3 = Camera.main.WorldToScreenPoint (new Vector3 (0.7f + fx, 1.0f + fy, 0));
		ars.R = new Rect(v3.x, Screen.height - v3.y, 84, 46);
		ars.n = gnosols(fx, fy);
		ars.m = this;
		ars.fx = fx;
		ars.fy = fy;
		ars.msgnr = landsel;
		if (island(fx, fy + 1)) {
			ars.dir = 1;
		}
		if (island(fx + 1, fy)) {
			ars.dir = 2;
		}
		if (island(fx, fy - 1)) {
			ars.dir = 3;
		}
		if (island(fx - 1, fy)) {
			ars.dir = 4;
		}
	}
	
	/// <summary>
	/// Chooses the cell to focus: a stored focx/focy once a game has been won, otherwise the
	/// player's cell with the largest garrison, keeping the first found on ties. With gen17 that
	/// cell is given 50 soldiers offline or 30 + 10*gameday online, e.g. 60 on day 3. The arrow is
	/// shown after one second only when focx is -1.
	/// </summary>
	void focusonmycolor(bool gen17) {
		int p = -1;
		fx = -1;
		fy = -1;
		if (focx > - 1 && gameswon != 0) {
			fx = focx;
			fy = focy;
		}
		else {
			for (int i = 0; i < bosiz; i++) {
				for (int j = 0; j < bosiz; j++) {
					if (gid(i, j) == umode && gnosols(i, j) > p) {
						fx = i;
						fy = j;
						p = gnosols(i, j);
					}
				}
			}
		}
		if (fx > -1) {
			if (gen17) {
				if (PhotonNetwork.offlineMode) {
					PHOT.RPC("RPCsol", PhotonTargets.All, new object[] {fx, fy, (byte)50});
				}
				else {
					PHOT.RPC("RPCsol", PhotonTargets.All, new object[] {fx, fy, (byte)(30 + (gameday * 10))});
				}
			}
			zoomin(fx, fy);
			if (focx == - 1) {
				Invoke("showarrow", 1f);
			}
		}
	}
	
	/// <summary>
	/// Replays saved movements offline only, first copying myclanid to player0's clan entry so
	/// checkautosend sees the right friendship; movon is cleared in every case.
	/// </summary>
	void resumemovement() {
		if (movon != null && PhotonNetwork.offlineMode) {
			allclanids[player0] = myclanid;
			for (int i = 0; i < bosiz; i++) {
				for (int j = 0; j < bosiz; j++) {
					checkautosend(i, j, gmovon(i, j));
				}
			}
		}
		movon = null;
	}
	
	/// <summary>
	/// Resets a match. With regenerate every board array is reallocated, and only the master client
	/// designs the map and starts the timers; otherwise the board is kept, fog is rebuilt and saved
	/// movement resumed. Both paths then reset the camera, selection and counters and leave the
	/// menu.
	/// </summary>
	public void restartgame(bool regenerate = true) {
		
		// Drops pending updatecred, DoAI or showarrow calls so the Invoke calls below do not stack
		// on top of an earlier game's.
		CancelInvoke();
		#region restartgame
		
		ShowViewRect.bosiz = bosiz;
		// bosiz/2 is integer division, so an 18 or 19 board both give (0.25 + 9) scaled by the
		// screen's aspect ratio.
		camscript.maxviewsiz = (0.25f + (bosiz / 2)) * Screen.height / Screen.width;
		
		if (!PhotonNetwork.offlineMode) {
			mapname = PhotonNetwork.room.name;
		}
		
		allclanids = new int[player0 + noplayers];
		allbots = new BotPlayer[player0 + noplayers];
		// Fog is rebuilt on both paths, so it is always reallocated.
		fow = new bool [bosiz * bosiz];
		
		if (regenerate) {
			print ("REGENERATE");
			focx = -1;
			id = new byte[bosiz * bosiz];
			nosols = new byte[bosiz * bosiz];
			noord = new byte[bosiz * bosiz];
			waschecked = new bool [bosiz * bosiz];
			group = new byte[bosiz * bosiz];
			dir = new byte[bosiz * bosiz];
			def = new byte[bosiz * bosiz];
			build = new byte[bosiz * bosiz];
			conq = new bool[bosiz * bosiz];
			gold = new int[bosiz * bosiz];
			if (PhotonNetwork.isMasterClient) {
				int rnds = 0;
					if (WorldMap.metanr != -1 && landsel != -1) {
						rnds = WorldMap.landmetanr[landsel];
					}
					designmap (rnds);
				gamestep = 36 * stepsperhour;
				gameday = 1;
				if (PhotonNetwork.offlineMode) fowon = fowoffl; else fowon = false;
				setfowmap();
				redrawmap(0);
				Invoke("updatecred", 5f);
				Invoke("DoAI", 4f);
				sendattackmsg(landsel);
			}
			if (PhotonNetwork.offlineMode) {
				// Offline credit is clamped into 500..750.
				cred = Mathf.Min(cred, 750);
				cred = Mathf.Max(cred, 500);
			}
			else {
				// Online credit is at least 500 + 80*gameday, 580 on day 1, and at most 1200.
				cred = Mathf.Max(cred, 500 + gameday * 80);
				cred = Mathf.Min(cred, 1200);
			}
		}
		else {
			// Online, a kept board is fogged only at night, when gametime is below 6 or above 20.
			if (PhotonNetwork.offlineMode) fowon = fowoffl; else fowon = (gametime < 6 || gametime > 20);
			setfowmap();
			redrawmap(0);
			resumemovement();
			Invoke("updatecred", 16f);
			Invoke("DoAI", 4f);
		}
		
		instantzoomout();
		Resetcam2();
		
		
		selx = -1;
		
		jokers = Mathf.Min(gameday, 4);
		
		gameover = false;
		didseearrow = false;
		
			jokcontent = new GUIContent(((int)Mathf.Pow(2, jokers)).ToString()+ " free soldiers.", joktexture);
			
		// Counts cells whose id is above 2 as lands.
		totalnumberoflands = 0;
		for (int i = 0; i < bosiz; i++) {
			for (int j = 0; j < bosiz; j++) {
				if (gid(i, j) > 2) {
					totalnumberoflands ++;
				}
			}
		}
		
		hasplayed = true;
		
		setscorestring();
		chatlist = new List<string>();
		
		
		chattxt = "chat";
		
		countsoldiers();
		
		menumode = 0;
		showmenu = false;
		levelfrommenu = 1;
		
		#endregion
	}
	
}
