/*
 * Drives a computer opponent for id umode on a bosiz by bosiz board. sethotmap builds heat maps
 * from enemy cells and spreads them outward, decaying by 0.9 per pass; hot covers land and seahot
 * water, both flat arrays indexed x * bosiz + y. DoBotThings re-invokes itself with a random delay
 * and, on the master client, keeps a focus cell (focx, focy) owned by the bot, sends soldiers from
 * cells near it toward the hottest neighbour, may build, and places orders. cred is spent on
 * buildings and orders, earned by winning moves and capped every tick. savebot and loadbot keep
 * state in PlayerPrefs as Base64 bytes.
 */
using System;
using UnityEngine;

public class BotPlayer : MonoBehaviour
{
	public int umode;

	public int bosiz;

	public int dif;

	private int focy;

	private int tarx;

	private int tary;

	public int cred;

	public string botname;

	public string basename;

	public int namenr;

	private bool defeated;

	private int[] hot;

	private int[] hot2;

	private int[] seahot;

	public Main m;

	private int focsiz;

	public int provoker;

	public int provokecount;

	private int xo;

	private int yo;

	private int xm;

	private int ym;

	private int maxhot;

	private int dis;

	private int botstep;

	private bool issolmove;

	public int mfocy;

	private int closex;

	private int closey;

	public int ghot(int x, int y)
	{
		return hot[x * bosiz + y];
	}

	private void phot(int x, int y, int i)
	{
		hot[x * bosiz + y] = i;
	}

	private int ghot2(int x, int y)
	{
		return hot2[x * bosiz + y];
	}

	private void phot2(int x, int y, int i)
	{
		hot2[x * bosiz + y] = i;
	}

	public int gseahot(int x, int y)
	{
		return seahot[x * bosiz + y];
	}

	private void pseahot(int x, int y, int i)
	{
		seahot[x * bosiz + y] = i;
	}

	/// <summary>
	/// Picks a new focus by testing up to 400 random cells for ownership by umode, so a bot holding
	/// few cells can miss them all and be declared defeated.
	/// </summary>
	private void findfocuspoint(bool add17)
	{
		focx = -1;
		int tries = 0;
		while (focx == -1 && tries < 400)
		{
			tries++;
			int x = UnityEngine.Random.Range(0, bosiz);
			int y = UnityEngine.Random.Range(0, bosiz);
			if (m.gid(x, y) == umode)
			{
				focx = x;
				focy = y;
			}
		}
		if (focx == -1)
		{
			// defeated is set online too, but only offline is the defeat announced; DoBotThings
			// does nothing further once it is set.
			defeated = true;
			if (PhotonNetwork.offlineMode)
			{
				m.PHOT.RPC("RPCchat", PhotonTargets.All, new object[]
				{
					botname + ": I am defeated...",
					umode
				});
				m.setnamelist();
				return;
			}
		}
		else
		{
			// Only the call from Start passes true, placing 15 soldiers on the chosen cell when
			// this client is master.
			if (add17 && PhotonNetwork.isMasterClient)
			{
				m.pnosols(focx, focy, 15);
			}
			if (PhotonNetwork.offlineMode)
			{
				// Offline, an empty focus cell gets building 6 with m.pnoord set to umode;
				// hasvalidfocuspoint clears that building again when the cell is lost.
				if (m.gbuild(focx, focy) == 0)
				{
					m.pbuild(focx, focy, 6);
					m.pnoord(focx, focy, umode);
					Names.names[umode] = basename;
				}
				// A false argument means the old focus was lost, so the bot posts a random
				// relocation line.
				if (!add17)
				{
					m.PHOT.RPC("RPCchat", PhotonTargets.All, new object[]
					{
						botname + ": " + movebasechat[UnityEngine.Random.Range(0, movebasechat.Length)],
						umode
					});
					m.setnamelist();
				}
			}
			return;
		}
	}

	private void Start()
	{
		if (focx == -1)
		{
			findfocuspoint(true);
		}
		hot = new int[bosiz * bosiz];
		hot2 = new int[bosiz * bosiz];
		// range sets how many diffusion passes sethotmap runs, so heat reaches about a quarter of
		// the board width.
		range = bosiz / 4;
		maxt = 15;
		sethotmap();
		Invoke("DoBotThings", UnityEngine.Random.Range(5, 20));
		focsiz = bosiz / 4;
	}

	private void OnDestroy()
	{
		savebot();
	}

	/// <summary>
	/// Fills six bytes of a 10-byte buffer; the key gets the "ol" prefix only offline and with a
	/// focus, so an offline bot without one writes under the plain key.
	/// </summary>
	public void savebot()
	{
		string key = "";
		if (PhotonNetwork.offlineMode && focx > -1)
		{
			key = "ol";
		}
		byte[] data = new byte[10];
		// cred is kept in tens and rounded down, so 257 saves as 25 and loads back as 250.
		data[0] = (byte)(cred / 10);
		data[1] = (byte)provoker;
		data[2] = (byte)provokecount;
		data[3] = (byte)focx;
		data[4] = (byte)focy;
		data[5] = (byte)namenr;
		PlayerPrefs.SetString(key + "bot" + umode, Convert.ToBase64String(data));
	}

	public void loadbot()
	{
		string key = "";
		if (PhotonNetwork.offlineMode)
		{
			key = "ol";
		}
		if (PlayerPrefs.HasKey(key + "bot" + umode))
		{
			byte[] data = Convert.FromBase64String(PlayerPrefs.GetString(key + "bot" + umode));
			cred = data[0] * 10;
			provoker = data[1];
			provokecount = data[2];
			focx = data[3];
			focy = data[4];
			namenr = data[5];
			Names.names[umode] = Main.olbasenames[namenr];
			return;
		}
		cred = 250;
	}

	private void dosethot(int x, int y)
	{
		int id = m.gid(x, y);
		// Only enemy cells with id above 2 are seeded; own cells and ids 0 to 2 start at 0 and
		// gain heat only by spreading.
		if (id != umode && id > 2)
		{
			int h;
			// At dif above 1, ids whose m.allids entry is below -1 get no heat, so they never
			// attract moves by themselves.
			if (m.allids[id] < -1 && dif > 1)
			{
				h = 0;
			}
			else
			{
				// Example: a provoker cell with a building and m.gdef of 4 scores 100 + 100 + 70 -
				// 20 = 250; enough defence drives the value negative.
				h = 100;
				if (id == provoker)
				{
					h += 100;
				}
				if (m.gbuild(x, y) > 0)
				{
					h += 70;
				}
				h -= (int)(m.gdef(x, y) * 5);
			}
			phot(x, y, h);
		}
	}

	private void dosetseahot(int x, int y)
	{
		byte id = m.gid(x, y);
		int build = m.gbuild(x, y);
		int nosols = m.gnosols(x, y);
		// Seeds water cells whose m.gbuild value is not umode: 0 without a building, otherwise 100
		// plus 10 per soldier, plus 100 more when it equals provoker.
		if (id == 0 && build != umode)
		{
			int h = 0;
			if (build > 0)
			{
				h = 100;
				h += nosols * 10;
				if (build == provoker)
				{
					h += 100;
				}
			}
			pseahot(x, y, h);
		}
	}

	private void sethotness(int x, int y, int h)
	{
		// Accepts only in-board land cells with id above 2 and keeps the larger of stored and
		// offered heat, so overlapping spreads take the maximum, not a sum.
		if (x > -1 && x < bosiz && y > -1 && y < bosiz && m.gid(x, y) > 2 && ghot2(x, y) <= h)
		{
			phot2(x, y, h);
		}
	}

	private void setseahotness(int x, int y, int h)
	{
		if (x > -1 && x < bosiz && y > -1 && y < bosiz && m.gid(x, y) == 0 && ghot2(x, y) <= h)
		{
			phot2(x, y, h);
		}
	}

	public void sethotmap()
	{
		hot = new int[bosiz * bosiz];
		hot2 = new int[bosiz * bosiz];
		seahot = new int[bosiz * bosiz];
		for (int x = 0; x < bosiz; x++)
		{
			for (int y = 0; y < bosiz; y++)
			{
				dosethot(x, y);
			}
		}
		// Each pass pushes 90% of every positive cell to its four neighbours and keeps its own
		// value, so a seed of 100 reads 90, 81, 72 at distances 1 to 3; values of 1 or below are
		// not carried into hot2 and become 0.
		for (int k = 0; k < range; k++)
		{
			for (int x = 0; x < bosiz; x++)
			{
				for (int y = 0; y < bosiz; y++)
				{
					int h = (int)(ghot(x, y) * 0.9f);
					if (h > 0)
					{
						sethotness(x - 1, y, h);
						sethotness(x + 1, y, h);
						sethotness(x, y - 1, h);
						sethotness(x, y + 1, h);
						sethotness(x, y, ghot(x, y));
					}
				}
			}
			for (int x = 0; x < bosiz; x++)
			{
				for (int y = 0; y < bosiz; y++)
				{
					phot(x, y, ghot2(x, y));
				}
			}
			hot2 = new int[bosiz * bosiz];
		}
		for (int x = 0; x < bosiz; x++)
		{
			for (int y = 0; y < bosiz; y++)
			{
				// Copying the land map first lets enemy heat on the coast spill onto the water
				// beside it in the sea passes; dosetseahot then overwrites the eligible water
				// cells.
				pseahot(x, y, ghot(x, y));
				dosetseahot(x, y);
			}
		}
		for (int k = 0; k < range; k++)
		{
			for (int x = 0; x < bosiz; x++)
			{
				for (int y = 0; y < bosiz; y++)
				{
					int h = (int)(gseahot(x, y) * 0.9f);
					if (h > 0)
					{
						setseahotness(x - 1, y, h);
						setseahotness(x + 1, y, h);
						setseahotness(x, y - 1, h);
						setseahotness(x, y + 1, h);
						// Sea passes keep each cell's own value whatever its type but spread only
						// into water cells.
						if (ghot2(x, y) <= gseahot(x, y))
						{
							phot2(x, y, gseahot(x, y));
						}
					}
				}
			}
			for (int x = 0; x < bosiz; x++)
			{
				for (int y = 0; y < bosiz; y++)
				{
					pseahot(x, y, ghot2(x, y));
				}
			}
			hot2 = new int[bosiz * bosiz];
		}
	}

	private void checkhot(int x, int y)
	{
		// Land move target: an in-board cell with id above 2 whose heat beats maxhot, except own
		// cells with building 4; ties keep the first cell found.
		if (x > -1 && x < bosiz && y > -1 && y < bosiz && m.gid(x, y) > 2 && ghot(x, y) > maxhot && (m.gid(x, y) != umode || m.gbuild(x, y) != 4))
		{
			maxhot = ghot(x, y);
			xm = x;
			ym = y;
		}
	}

	private void checkhotsea(int x, int y, int idorig)
	{
		if (x > -1 && x < bosiz && y > -1 && y < bosiz)
		{
			dis = m.gid(x, y);
			// Water cells always qualify; land cells only when the move starts on water (idorig
			// 0), so a move from own land with building 5 can only go onto water.
			if ((dis > 2 && idorig == 0) || dis == 0)
			{
				if (gseahot(x, y) > maxhot)
				{
					maxhot = gseahot(x, y);
					xm = x;
					ym = y;
				}
			}
		}
	}

	private int dogetmaxwaterhotness(int x, int y)
	{
		if (x <= -1 || x >= bosiz || y <= -1 || y >= bosiz)
		{
			return 0;
		}
		if (m.gid(x, y) != 0)
		{
			return 0;
		}
		return gseahot(x, y);
	}

	public int maxwaterhotness(int x, int y)
	{
		return Mathf.Max(new int[]
		{
			dogetmaxwaterhotness(x - 1, y),
			dogetmaxwaterhotness(x + 1, y),
			dogetmaxwaterhotness(x, y - 1),
			dogetmaxwaterhotness(x, y + 1)
		});
	}

	private bool doisnexttoplayer(int x, int y)
	{
		return x > -1 && x < bosiz && y > -1 && y < bosiz && m.gid(x, y) > 1 && m.allids[m.gid(x, y)] > -1;
	}

	public bool isnexttoplayer(int x, int y)
	{
		return doisnexttoplayer(x - 1, y) || doisnexttoplayer(x + 1, y) || doisnexttoplayer(x, y - 1) || doisnexttoplayer(x, y + 1);
	}

	private void addcastle()
	{
		bool done = false;
		int tries = 0;
		// Samples x from focx - focsiz to focx + focsiz - 1 (likewise y), since the int
		// Random.Range excludes its upper bound; the first own empty cell with m.isnexttocastle
		// false gets soldiers, building 1 and defence 5 by RPC.
		while (!done && tries < 100 && cred > mincred)
		{
			tries++;
			int x = focx + UnityEngine.Random.Range(-focsiz, focsiz);
			int y = focy + UnityEngine.Random.Range(-focsiz, focsiz);
			if (x > -1 && x < bosiz && y > -1 && y < bosiz && m.gid(x, y) == umode && m.gbuild(x, y) == 0 && !m.isnexttocastle(x, y))
			{
				m.PHOT.RPC("RPCsol", PhotonTargets.All, new object[]
				{
					x,
					y,
					(byte)(5 + dif)
				});
				m.PHOT.RPC("RPCbuild", PhotonTargets.All, new object[]
				{
					x,
					y,
					(byte)1
				});
				m.PHOT.RPC("RPCdef", PhotonTargets.All, new object[]
				{
					x,
					y,
					(byte)5
				});
				m.pnoord(x, y, 5);
				done = true;
				// The cost can drop cred below mincred, e.g. 300 becomes 140, which blocks every
				// add method until moves earn credit again.
				cred -= 160;
			}
		}
	}

	private void addshipyard()
	{
		bool done = false;
		int tries = 0;
		while (!done && tries < 200 && cred > mincred)
		{
			tries++;
			int x = focx + UnityEngine.Random.Range(-focsiz, focsiz);
			int y = focy + UnityEngine.Random.Range(-focsiz, focsiz);
			if (x > -1 && x < bosiz && y > -1 && y < bosiz && m.gid(x, y) == umode && m.gbuild(x, y) == 0 && m.isnexttoi(x, y, 0))
			{
				int waterhot = maxwaterhotness(x, y);
				// The cell's land heat must be under a quarter of the sea heat beside it: with
				// neighbouring sea heat 200 it must be below 50.
				if (ghot(x, y) < waterhot / 4)
				{
					m.PHOT.RPC("RPCsol", PhotonTargets.All, new object[]
					{
						x,
						y,
						(byte)(2 + dif)
					});
					m.PHOT.RPC("RPCbuild", PhotonTargets.All, new object[]
					{
						x,
						y,
						(byte)5
					});
					m.pnoord(x, y, 5);
					done = true;
					cred -= 250;
				}
			}
		}
	}

	private void addwall()
	{
		bool done = false;
		int tries = 0;
		while (!done && tries < 100 && cred > mincred)
		{
			tries++;
			int x = focx + UnityEngine.Random.Range(-focsiz, focsiz);
			int y = focy + UnityEngine.Random.Range(-focsiz, focsiz);
			// Walls go only on own empty cells beside a cell that doisnexttoplayer accepts, and
			// set defence 20.
			if (x > -1 && x < bosiz && y > -1 && y < bosiz && m.gid(x, y) == umode && m.gbuild(x, y) == 0 && isnexttoplayer(x, y))
			{
				m.PHOT.RPC("RPCbuild", PhotonTargets.All, new object[]
				{
					x,
					y,
					(byte)3
				});
				m.PHOT.RPC("RPCdef", PhotonTargets.All, new object[]
				{
					x,
					y,
					(byte)20
				});
				done = true;
				cred -= 100;
			}
		}
	}

	private void addlandmine()
	{
		// Does nothing at dif 2 or below, and samples a fixed 21 by 21 square around the focus
		// instead of using focsiz.
		if (dif <= 2)
		{
			return;
		}
		bool done = false;
		int tries = 0;
		while (!done && tries < 100 && cred > mincred)
		{
			tries++;
			int x = focx + UnityEngine.Random.Range(-10, 11);
			int y = focy + UnityEngine.Random.Range(-10, 11);
			if (x > -1 && x < bosiz && y > -1 && y < bosiz && m.gid(x, y) == umode && m.gbuild(x, y) == 0 && isnexttoplayer(x, y))
			{
				m.PHOT.RPC("RPCbuild", PhotonTargets.All, new object[]
				{
					x,
					y,
					(byte)4
				});
				done = true;
				cred -= 30;
			}
		}
	}

	private void addgoldmine()
	{
		bool done = false;
		int tries = 0;
		while (!done && tries < 200 && cred > mincred)
		{
			tries++;
			int x = focx + UnityEngine.Random.Range(-10, 11);
			int y = focy + UnityEngine.Random.Range(-10, 11);
			if (x > -1 && x < bosiz && y > -1 && y < bosiz && m.gid(x, y) == umode && m.gbuild(x, y) == 0 && !m.isnexttogoldmine(x, y))
			{
				m.PHOT.RPC("RPCbuild", PhotonTargets.All, new object[]
				{
					x,
					y,
					(byte)2
				});
				done = true;
				cred -= 20;
			}
		}
	}

	private void placeorders()
	{
		int tries = 0;
		float fdif = dif;
		if (dif == 3)
		{
			fdif += 1f;
		}
		// Orders run only while the bot's soldier total is below the total for the id in
		// Main.umode times 0.4 + 0.25 * fdif, with dif 3 counted as 4; e.g. dif 2 and a total of
		// 1000 give a limit of 900.
		float limit = Main.totnosols[Main.umode] * (0.4f + fdif * 0.25f);
		if (Main.totnosols[umode] < limit)
		{
			while (tries < 50 && cred > 80)
			{
				tries++;
				int x = focx + UnityEngine.Random.Range(-focsiz, focsiz);
				int y = focy + UnityEngine.Random.Range(-focsiz, focsiz);
				if (x > -1 && x < bosiz && y > -1 && y < bosiz && m.gid(x, y) == umode)
				{
					int build = m.gbuild(x, y);
					// Qualifying cells get 5 more in m.gnoord, charged at buildingtoprice times 5:
					// 5 credit for building 1, 65 for building 5; sampling stops once cred is 80
					// or less.
					if ((build == 5 || build == 1) && m.gnoord(x, y) < 3)
					{
						m.pnoord(x, y, m.gnoord(x, y) + 5);
						cred -= buildingtoprice[build] * 5;
					}
				}
			}
		}
	}

	public void movesomesols(int maxnotomove)
	{
		int moved = 0;
		for (int i = 0; i < 70; i++)
		{
			if (moved >= maxnotomove)
			{
				break;
			}
			// Without a provoker or target focus, origins come from the focus square widened by 2;
			// otherwise from the 13 by 13 square centred on (mfocx, mfocy).
			if (provoker == 0 || mfocx == -1)
			{
				xo = focx + UnityEngine.Random.Range(-focsiz - 2, focsiz + 2);
				yo = focy + UnityEngine.Random.Range(-focsiz - 2, focsiz + 2);
			}
			else
			{
				xo = UnityEngine.Random.Range(mfocx - 6, mfocx + 7);
				yo = UnityEngine.Random.Range(mfocy - 6, mfocy + 7);
			}
			if (xo > -1 && xo < bosiz && yo > -1 && yo < bosiz)
			{
				int id = m.gid(xo, yo);
				if (id == umode || (id == 0 && m.gbuild(xo, yo) == umode))
				{
					if (m.gnosols(xo, yo) > 0)
					{
						maxhot = -1;
						xm = -1;
						// Own land uses the land map unless it holds building 5; such cells and
						// water origins use the sea map.
						if (id == umode && m.gbuild(xo, yo) != 5)
						{
							issolmove = true;
						}
						else
						{
							issolmove = false;
						}
						// Five random unit steps with repeats allowed, so some of the four
						// neighbours may go untested.
						for (int j = 0; j < 5; j++)
						{
							int xdir;
							int ydir;
							if (UnityEngine.Random.Range(0, 2) == 0)
							{
								xdir = 0;
								if (UnityEngine.Random.Range(0, 2) == 0)
								{
									ydir = 1;
								}
								else
								{
									ydir = -1;
								}
							}
							else
							{
								ydir = 0;
								if (UnityEngine.Random.Range(0, 2) == 0)
								{
									xdir = 1;
								}
								else
								{
									xdir = -1;
								}
							}
							if (issolmove)
							{
								checkhot(xo + xdir, yo + ydir);
							}
							else
							{
								checkhotsea(xo + xdir, yo + ydir, id);
							}
						}
						if (xm > -1)
						{
							int sols = m.gnosols(xo, yo);
							// Onto land a random share from half to all soldiers is sent, e.g. 9
							// soldiers send 4 to 9; onto water all of them go.
							if (m.gid(xm, ym) > 0)
							{
								sols = UnityEngine.Random.Range(sols / 2, sols + 1);
							}
							// Credit is granted here, before m.startmove, when a land move hits a
							// foreign cell whose soldiers plus defence are below the number sent;
							// building 2 adds 20 to 49 + 15 * dif, any other building 12 + 7 *
							// dif.
							if (issolmove && m.gid(xm, ym) != umode && m.gnosols(xm, ym) + m.gdef(xm, ym) < sols)
							{
								cred += UnityEngine.Random.Range(2, 6 + dif);
								int build = m.gbuild(xm, ym);
								if (build == 2)
								{
									cred += UnityEngine.Random.Range(20, 50 + dif * 15);
								}
								else if (build != 0)
								{
									cred += 12 + dif * 7;
								}
							}
							moved++;
							m.startmove(xm, ym, xo, yo, umode, sols);
						}
					}
				}
			}
		}
	}

	private void findcloseyellow()
	{
		// Scans offsets -siz to siz - 1 around the focus for the nearest cell by squared distance
		// owned by the id in Main.umode, or water built by it; closex stays -1 if none is found.
		siz = Mathf.Max(5, bosiz / 4);
		closex = -1;
		int best = 10000;
		for (int dx = -siz; dx < siz; dx++)
		{
			for (int dy = -siz; dy < siz; dy++)
			{
				if (dx + focx > -1 && dx + focx < bosiz && dy + focy > -1 && dy + focy < bosiz)
				{
					int id = m.gid(dx + focx, dy + focy);
					if ((id == Main.umode || (id == 0 && m.gbuild(dx + focx, dy + focy) == Main.umode)) && dx * dx + dy * dy < best)
					{
						best = dx * dx + dy * dy;
						closex = dx + focx;
						closey = dy + focy;
					}
				}
			}
		}
	}

	private bool hasvalidfocuspoint()
	{
		// Valid only while the bot owns the focus cell; a lost focus carrying building 6 has that
		// building and m.gnoord reset to 0.
		if (focx <= -1)
		{
			return false;
		}
		if (m.gid(focx, focy) == umode)
		{
			return true;
		}
		if (m.gbuild(focx, focy) == 6)
		{
			m.pbuild(focx, focy, 0);
			m.pnoord(focx, focy, 0);
		}
		return false;
	}

	private void DoBotThings()
	{
		// Only the master client acts, but rescheduling and the credit cap below run on every
		// client.
		if (PhotonNetwork.isMasterClient && !defeated)
		{
			if (!hasvalidfocuspoint())
			{
				findfocuspoint(false);
			}
			else
			{
				botstep++;
				// botmode is 1 to 5 with chance 1 in 6, else 0; only 1 to 3 build anything, and
				// the first two steps always use 1.
				if (UnityEngine.Random.Range(0, 6) == 0)
				{
					botmode = UnityEngine.Random.Range(1, 6);
				}
				else
				{
					botmode = 0;
				}
				if (botstep < 3)
				{
					botmode = 1;
				}
				if (botstep % 10 == 0)
				{
					sethotmap();
				}
				if (UnityEngine.Random.Range(0, 1500) == 0)
				{
					m.PHOT.RPC("RPCchat", PhotonTargets.All, new object[]
					{
						botname + ": " + botchat[UnityEngine.Random.Range(0, botchat.Length)],
						umode
					});
				}
				// 2 to 7 moves per tick, tripled to 6 to 21 while provoked.
				int maxnotomove = UnityEngine.Random.Range(2, 8);
				if (provoker != 0)
				{
					maxnotomove *= 3;
				}
				movesomesols(maxnotomove);
				switch (botmode)
				{
				case 1:
					addcastle();
					break;
				case 2:
					addshipyard();
					break;
				case 3:
					addwall();
					break;
				}
				placeorders();
			}
			// provoker is cleared with chance 1 in 10 + 5 * dif, but only once provokecount,
			// falling by one per tick, has reached 0.
			if (UnityEngine.Random.Range(0, 10 + dif * 5) == 0 && provokecount == 0)
			{
				provoker = 0;
			}
			provokecount = Mathf.Max(0, provokecount - 1);
			// Offline with dif above 0, an unprovoked bot has a 1 in 80 chance per tick to call
			// m.doprovoke on the cell found by findcloseyellow; provokecount 50 then shields
			// provoker from the reset above for 50 ticks.
			if (PhotonNetwork.offlineMode && provoker == 0 && dif > 0 && UnityEngine.Random.Range(0, 80) == 0)
			{
				findcloseyellow();
				if (closex > -1)
				{
					m.doprovoke(closex, closey, Main.umode, umode);
					provokecount = 50;
					m.PHOT.RPC("RPCchat", PhotonTargets.All, new object[]
					{
						botname + ": Yellow, you're too close to me!",
						umode
					});
				}
			}
		}
		int maxwait;
		// Provoked bots wait 1 to 6 - dif seconds, e.g. 1 to 3 at dif 3; otherwise 1 to maxt - 1
		// seconds.
		if (provoker != 0)
		{
			maxwait = 7 - dif;
		}
		else
		{
			maxwait = maxt;
		}
		cred = Mathf.Min(400 + dif * 200, cred);
		Invoke("DoBotThings", UnityEngine.Random.Range(1, maxwait));
	}

	private int focx = -1;

	private string[] movebasechat = new string[]
	{
		"We're moving our base!",
		"Let's move!",
		"Retreat to other base!",
		"This camp is moving...",
		"Retreat!",
		"The enemy is attacking our camp!",
		"Our camp must move!",
		"Refocus!",
		"The enemy forces are too strong here! Let's move out!",
		"New maneuvers!",
		"We must retreat soldiers!"
	};

	private int[] ranges = new int[]
	{
		4,
		5,
		6,
		7
	};

	private int[] maxtimeout = new int[]
	{
		12,
		10,
		8,
		6
	};

	private int range = 5;

	private int maxt = 8;

	private int botmode = 3;

	private int mincred = 250;

	/// <summary>
	/// Indexed by building value in placeorders; only entries 1 and 5 are nonzero.
	/// </summary>
	private int[] buildingtoprice = new int[]
	{
		0,
		1,
		0,
		0,
		0,
		13,
		0,
		0,
		0,
		0,
		0,
		0
	};

	public int mfocx = -1;

	private int siz = 5;

	private string[] botchat = new string[]
	{
		"I hope I'll win...",
		"Let's kill the other bots!",
		"I will crush you!",
		"Please dont do that!",
		"I'll be back...",
		"Come on!",
		"Bots will be bots.",
		"I like this game...",
		"I don't trust this at all...",
		"Blah blah blah...",
		"101010 == 2A == 42",
		"Hey!",
		"Hi",
		"Good game, human.",
		"Let's kill yellow.",
		"May the best win.",
		"Appear weak when you are strong, and strong when you are weak.",
		"The supreme art of war is to subdue the enemy without fighting.",
		"Let your plans be dark and impenetrable as night, and when you move, fall like a thunderbolt.",
		"Supreme excellence consists of breaking the enemy's resistance without fighting.",
		"All warfare is based on deception.",
		"To know your Enemy, you must become your Enemy.",
		"In the midst of chaos, there is also opportunity.",
		"When you surround an army, leave an outlet free.",
		"So in war, the way is to avoid what is strong, and strike at what is weak.",
		"Build your opponent a golden bridge to retreat across.",
		"To subdue the enemy without fighting is the acme of skill.",
		"When you surround an army, leave an outlet free.",
		"If you wait by the river long enough, the bodies of your enemies will float by.",
		"One mark of a great soldier is that he fight on his own terms or fights not at all.",
		"Who wishes to fight must first count the cost.",
		"Thus the expert in battle moves the enemy, and is not moved by him.",
		"I dont like Sun Tzu quotes in wargames.",
		"Pretend inferiority and encourage his arrogance.",
		"He will win who knows when to fight and when not to fight.",
		"Attack him where he is unprepared, appear where you are not expected.",
		"If your opponent is of choleric temper, seek to irritate him.",
		"The whole secret lies in confusing the enemy, so that he cannot fathom our real intent.",
		"Great results, can be achieved with small forces.",
		"If his forces are united, separate them.",
		"Be where your enemy is not.",
		"Move not unless you see an advantage.",
		"If he sends reinforcements everywhere, he will everywhere be weak.",
		"Invincibility lies in the defence; the possibility of victory in the attack.",
		"If there is disturbance in the camp, the general's authority is weak.",
		"Every battle is won before it’s ever fought.",
		"By reinforcing every part, he weakens every part.",
		"The worst calamities that befall an army arise from hesitation.",
		"Do not swallow bait offered by the enemy.",
		"On open ground, do not try to block the enemy's way.",
		"Hold out baits to entice the enemy. Feign disorder, and crush him.",
		"He who relies solely on warlike measures shall be exterminated.",
		"I think the human is not playing fair.",
		"That was stupid.",
		"OH NO!",
		"Ship ahoy!",
		"PomPomPom...",
		"VICTORY TO THE BOTS!"
	};
}
