using System;
using UnityEngine;

// Token: 0x02000029 RID: 41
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

	/// <summary>
	/// Board arrays are flat, x-major: index x*bosiz+y. Callers must keep x and y inside
	/// 0..bosiz-1.
	/// </summary>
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

	// Token: 0x060000C3 RID: 195 RVA: 0x00009B3C File Offset: 0x00007D3C
	private void findfocuspoint(bool add17)
	{
		// Up to 400 random tiles are tried to find one owned by this bot; failing that, the bot is
		// treated as defeated.
		focx = -1;
		int num = 0;
		while (focx == -1 && num < 400)
		{
			num++;
			int num2 = UnityEngine.Random.Range(0, bosiz);
			int num3 = UnityEngine.Random.Range(0, bosiz);
			if ((int)m.gid(num2, num3) == umode)
			{
				focx = num2;
				focy = num3;
			}
		}
		if (focx == -1)
		{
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
			// First placement grants 15 soldiers on the base tile, only on the master client.
			if (add17 && PhotonNetwork.isMasterClient)
			{
				m.pnosols(focx, focy, 15);
			}
			if (PhotonNetwork.offlineMode)
			{
				// An empty base tile gets building 6 as the home-base marker, and the base name is
				// published for this bot.
				if (m.gbuild(focx, focy) == 0)
				{
					m.pbuild(focx, focy, 6);
					m.pnoord(focx, focy, umode);
					Names.names[umode] = basename;
				}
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

	// Token: 0x060000C4 RID: 196 RVA: 0x00009C87 File Offset: 0x00007E87
	private void Start()
	{
		// focx may already be set by loadbot before Start; a new base is picked only if none was
		// restored.
		if (focx == -1)
		{
			findfocuspoint(true);
		}
		hot = new int[bosiz * bosiz];
		hot2 = new int[bosiz * bosiz];
		// Heat spreads a quarter of the board width, e.g. bosiz 40 gives 10 spreading passes.
		range = bosiz / 4;
		maxt = 15;
		sethotmap();
		// The first turn is delayed 5 to 19 seconds, which spreads bots out in time.
		base.Invoke("DoBotThings", (float)UnityEngine.Random.Range(5, 20));
		focsiz = bosiz / 4;
	}

	// Token: 0x060000C5 RID: 197 RVA: 0x00009CC4 File Offset: 0x00007EC4
	private void OnDestroy()
	{
		savebot();
	}

	// Token: 0x060000C6 RID: 198 RVA: 0x00009CCC File Offset: 0x00007ECC
	public void savebot()
	{
		// Offline games with a live base store under an "ol" prefix; loadbot reads that prefix
		// whenever offline, so a defeated offline bot is saved under a key loadbot does not read.
		string text = "";
		if (PhotonNetwork.offlineMode && focx > -1)
		{
			text = "ol";
		}
		byte[] array = new byte[10];
		// Each field must fit in a byte: cred is stored in tens, so 400 saves as 40 and loads back
		// as 400, losing the units digit.
		array[0] = (byte)(cred / 10);
		array[1] = (byte)provoker;
		array[2] = (byte)provokecount;
		array[3] = (byte)focx;
		array[4] = (byte)focy;
		array[5] = (byte)namenr;
		PlayerPrefs.SetString(text + "bot" + umode, Convert.ToBase64String(array));
	}

	// Token: 0x060000C7 RID: 199 RVA: 0x00009D34 File Offset: 0x00007F34
	public void loadbot()
	{
		string key = "";
		if (PhotonNetwork.offlineMode)
		{
			key = "ol";
		}
		if (PlayerPrefs.HasKey(key + "bot" + umode))
		{
			byte[] array = Convert.FromBase64String(PlayerPrefs.GetString(key + "bot" + umode));
			cred = (int)array[0] * 10;
			provoker = (int)array[1];
			provokecount = (int)array[2];
			focx = (int)array[3];
			focy = (int)array[4];
			namenr = (int)array[5];
			Names.names[umode] = Main.olbasenames[namenr];
			return;
		}
		// Bots with no saved state start with 250 credits.
		cred = 250;
	}

	// Token: 0x060000C8 RID: 200 RVA: 0x00009DE0 File Offset: 0x00007FE0
	private void dosethot(int x, int y)
	{
		int num = (int)m.gid(x, y);
		// Only enemy land tiles get heat; ids 0 to 2 and the bot's own tiles keep 0.
		if (num != umode && num > 2)
		{
			int h;
			// From difficulty 2 up, tiles of ids whose allids entry is below -1 are ignored
			// entirely.
			if (m.allids[num] < -1 && dif > 1)
			{
				h = 0;
			}
			else
			{
				// Base heat 100, plus 100 for the provoker and 70 for any building, minus 5 per
				// defence point; e.g. a provoker castle with defence 5 rates 100+100+70-25 = 245.
				h = 100;
				if (num == provoker)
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

	// Token: 0x060000C9 RID: 201 RVA: 0x00009E50 File Offset: 0x00008050
	private void dosetseahot(int x, int y)
	{
		byte b = m.gid(x, y);
		int num = m.gbuild(x, y);
		int num2 = m.gnosols(x, y);
		// Sea heat marks water whose build value is nonzero and not this bot's id: 100 plus 10 per
		// soldier, plus 100 if it belongs to the provoker.
		if (b == 0 && num != umode)
		{
			int h = 0;
			if (num > 0)
			{
				h = 100;
				h += num2 * 10;
				if (num == provoker)
				{
					h += 100;
				}
			}
			pseahot(x, y, h);
		}
	}

	// Token: 0x060000CA RID: 202 RVA: 0x00009EA0 File Offset: 0x000080A0
	private void sethotness(int x, int y, int h)
	{
		// A spread value only replaces a lower one, so each pass keeps the maximum reaching a
		// tile.
		if (x > -1 && x < bosiz && y > -1 && y < bosiz && m.gid(x, y) > 2 && ghot2(x, y) <= h)
		{
			phot2(x, y, h);
		}
	}

	// Token: 0x060000CB RID: 203 RVA: 0x00009EF1 File Offset: 0x000080F1
	private void setseahotness(int x, int y, int h)
	{
		if (x > -1 && x < bosiz && y > -1 && y < bosiz && m.gid(x, y) == 0 && ghot2(x, y) <= h)
		{
			phot2(x, y, h);
		}
	}

	// Token: 0x060000CC RID: 204 RVA: 0x00009F34 File Offset: 0x00008134
	public void sethotmap()
	{
		hot = new int[bosiz * bosiz];
		hot2 = new int[bosiz * bosiz];
		seahot = new int[bosiz * bosiz];
		for (int i = 0; i < bosiz; i++)
		{
			for (int j = 0; j < bosiz; j++)
			{
				dosethot(i, j);
			}
		}
		// Each pass copies 90% of every hot tile into its four neighbours on a scratch grid, then
		// makes the scratch the new map; heat 100 becomes 90, then 81, falling off with distance.
		for (int k = 0; k < range; k++)
		{
			for (int l = 0; l < bosiz; l++)
			{
				for (int m = 0; m < bosiz; m++)
				{
					int num = (int)((float)ghot(l, m) * 0.9f);
					if (num > 0)
					{
						sethotness(l - 1, m, num);
						sethotness(l + 1, m, num);
						sethotness(l, m - 1, num);
						sethotness(l, m + 1, num);
						// The tile also keeps its own full value, so spreading never lowers the
						// source.
						sethotness(l, m, ghot(l, m));
					}
				}
			}
			for (int n = 0; n < bosiz; n++)
			{
				for (int num2 = 0; num2 < bosiz; num2++)
				{
					phot(n, num2, ghot2(n, num2));
				}
			}
			// The scratch grid is cleared between passes so old values do not stay in place.
			hot2 = new int[bosiz * bosiz];
		}
		for (int num3 = 0; num3 < bosiz; num3++)
		{
			for (int num4 = 0; num4 < bosiz; num4++)
			{
				// Sea heat starts from land heat, and water targets are then written over it.
				pseahot(num3, num4, ghot(num3, num4));
				dosetseahot(num3, num4);
			}
		}
		for (int num5 = 0; num5 < range; num5++)
		{
			for (int num6 = 0; num6 < bosiz; num6++)
			{
				for (int num7 = 0; num7 < bosiz; num7++)
				{
					int num8 = (int)((float)gseahot(num6, num7) * 0.9f);
					if (num8 > 0)
					{
						setseahotness(num6 - 1, num7, num8);
						setseahotness(num6 + 1, num7, num8);
						setseahotness(num6, num7 - 1, num8);
						setseahotness(num6, num7 + 1, num8);
						// Unlike land spreading, the source value is only kept here when it is not
						// already lower on the scratch grid.
						if (ghot2(num6, num7) <= gseahot(num6, num7))
						{
							phot2(num6, num7, gseahot(num6, num7));
						}
					}
				}
			}
			for (int num9 = 0; num9 < bosiz; num9++)
			{
				for (int num10 = 0; num10 < bosiz; num10++)
				{
					pseahot(num9, num10, ghot2(num9, num10));
				}
			}
			hot2 = new int[bosiz * bosiz];
		}
	}

	// Token: 0x060000CD RID: 205 RVA: 0x0000A1F0 File Offset: 0x000083F0
	private void checkhot(int x, int y)
	{
		// Own landmine tiles are never chosen as move targets.
		if (x > -1 && x < bosiz && y > -1 && y < bosiz && m.gid(x, y) > 2 && ghot(x, y) > maxhot && (m.gid(x, y) != umode || m.gbuild(x, y) != 4))
		{
			maxhot = ghot(x, y);
			xm = x;
			ym = y;
		}
	}

	// Token: 0x060000CE RID: 206 RVA: 0x0000A254 File Offset: 0x00008454
	private void checkhotsea(int x, int y, int idorig)
	{
		if (x > -1 && x < bosiz && y > -1 && y < bosiz)
		{
			dis = (int)m.gid(x, y);
			// A land unit, idorig 0, may look at land and water; otherwise only water is
			// considered.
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

	// Token: 0x060000CF RID: 207 RVA: 0x0000A2B6 File Offset: 0x000084B6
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

	// Token: 0x060000D0 RID: 208 RVA: 0x0000A2E4 File Offset: 0x000084E4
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

	// Token: 0x060000D1 RID: 209 RVA: 0x0000A330 File Offset: 0x00008530
	private bool doisnexttoplayer(int x, int y)
	{
		return x > -1 && x < bosiz && y > -1 && y < bosiz && m.gid(x, y) > 1 && m.allids[(int)m.gid(x, y)] > -1;
	}

	// Token: 0x060000D2 RID: 210 RVA: 0x0000A378 File Offset: 0x00008578
	public bool isnexttoplayer(int x, int y)
	{
		return doisnexttoplayer(x - 1, y) || doisnexttoplayer(x + 1, y) || doisnexttoplayer(x, y - 1) || doisnexttoplayer(x, y + 1);
	}

	// Token: 0x060000D3 RID: 211 RVA: 0x0000A39C File Offset: 0x0000859C
	private void addcastle()
	{
		bool flag = false;
		int num = 0;
		while (!flag && num < 100 && cred > mincred)
		{
			num++;
			// Candidate tiles lie within focsiz of the base: Random.Range with ints excludes the
			// upper bound.
			int num2 = focx + UnityEngine.Random.Range(-focsiz, focsiz);
			int num3 = focy + UnityEngine.Random.Range(-focsiz, focsiz);
			// Castles need an empty owned tile not next to another castle; the castle comes with
			// 5+dif soldiers and defence 5.
			if (num2 > -1 && num2 < bosiz && num3 > -1 && num3 < bosiz && (int)m.gid(num2, num3) == umode && m.gbuild(num2, num3) == 0 && !m.isnexttocastle(num2, num3))
			{
				m.PHOT.RPC("RPCsol", PhotonTargets.All, new object[]
				{
					num2,
					num3,
					(byte)(5 + dif)
				});
				m.PHOT.RPC("RPCbuild", PhotonTargets.All, new object[]
				{
					num2,
					num3,
					(byte)1
				});
				m.PHOT.RPC("RPCdef", PhotonTargets.All, new object[]
				{
					num2,
					num3,
					(byte)5
				});
				m.pnoord(num2, num3, 5);
				flag = true;
				cred -= 160;
			}
		}
	}

	// Token: 0x060000D4 RID: 212 RVA: 0x0000A494 File Offset: 0x00008694
	private void addshipyard()
	{
		bool flag = false;
		int num = 0;
		while (!flag && num < 200 && cred > mincred)
		{
			num++;
			int num2 = focx + UnityEngine.Random.Range(-focsiz, focsiz);
			int num3 = focy + UnityEngine.Random.Range(-focsiz, focsiz);
			if (num2 > -1 && num2 < bosiz && num3 > -1 && num3 < bosiz && (int)m.gid(num2, num3) == umode && m.gbuild(num2, num3) == 0 && m.isnexttoi(num2, num3, 0))
			{
				int num4 = maxwaterhotness(num2, num3);
				// A shipyard is built only where nearby water is rated over four times the land
				// tile.
				if (ghot(num2, num3) < num4 / 4)
				{
					m.PHOT.RPC("RPCsol", PhotonTargets.All, new object[]
					{
						num2,
						num3,
						(byte)(2 + dif)
					});
					m.PHOT.RPC("RPCbuild", PhotonTargets.All, new object[]
					{
						num2,
						num3,
						(byte)5
					});
					m.pnoord(num2, num3, 5);
					flag = true;
					cred -= 250;
				}
			}
		}
	}

	// Token: 0x060000D5 RID: 213 RVA: 0x0000A580 File Offset: 0x00008780
	private void addwall()
	{
		bool flag = false;
		int num = 0;
		while (!flag && num < 100 && cred > mincred)
		{
			num++;
			int num2 = focx + UnityEngine.Random.Range(-focsiz, focsiz);
			int num3 = focy + UnityEngine.Random.Range(-focsiz, focsiz);
			if (num2 > -1 && num2 < bosiz && num3 > -1 && num3 < bosiz && (int)m.gid(num2, num3) == umode && m.gbuild(num2, num3) == 0 && isnexttoplayer(num2, num3))
			{
				m.PHOT.RPC("RPCbuild", PhotonTargets.All, new object[]
				{
					num2,
					num3,
					(byte)3
				});
				m.PHOT.RPC("RPCdef", PhotonTargets.All, new object[]
				{
					num2,
					num3,
					(byte)20
				});
				flag = true;
				cred -= 100;
			}
		}
	}

	// Token: 0x060000D6 RID: 214 RVA: 0x0000A660 File Offset: 0x00008860
	private void addlandmine()
	{
		// Landmines are only placed from difficulty 3 up.
		if (dif <= 2)
		{
			return;
		}
		bool flag = false;
		int num = 0;
		while (!flag && num < 100 && cred > mincred)
		{
			num++;
			int num2 = focx + UnityEngine.Random.Range(-10, 11);
			int num3 = focy + UnityEngine.Random.Range(-10, 11);
			if (num2 > -1 && num2 < bosiz && num3 > -1 && num3 < bosiz && (int)m.gid(num2, num3) == umode && m.gbuild(num2, num3) == 0 && isnexttoplayer(num2, num3))
			{
				m.PHOT.RPC("RPCbuild", PhotonTargets.All, new object[]
				{
					num2,
					num3,
					(byte)4
				});
				flag = true;
				cred -= 30;
			}
		}
	}

	// Token: 0x060000D7 RID: 215 RVA: 0x0000A734 File Offset: 0x00008934
	private void addgoldmine()
	{
		bool flag = false;
		int num = 0;
		while (!flag && num < 200 && cred > mincred)
		{
			num++;
			int num2 = focx + UnityEngine.Random.Range(-10, 11);
			int num3 = focy + UnityEngine.Random.Range(-10, 11);
			if (num2 > -1 && num2 < bosiz && num3 > -1 && num3 < bosiz && (int)m.gid(num2, num3) == umode && m.gbuild(num2, num3) == 0 && !m.isnexttogoldmine(num2, num3))
			{
				m.PHOT.RPC("RPCbuild", PhotonTargets.All, new object[]
				{
					num2,
					num3,
					(byte)2
				});
				flag = true;
				cred -= 20;
			}
		}
	}

	// Token: 0x060000D8 RID: 216 RVA: 0x0000A810 File Offset: 0x00008A10
	private void placeorders()
	{
		int num = 0;
		float num2 = (float)dif;
		if (dif == 3)
		{
			num2 += 1f;
		}
		// Training is ordered only while this bot's soldier total is below a share of the human's;
		// difficulty 3 counts as 4, e.g. dif 2 gives 0.4+0.5 = 0.9 of the human's count.
		float num3 = (float)Main.totnosols[Main.umode] * (0.4f + num2 * 0.25f);
		if ((float)Main.totnosols[umode] < num3)
		{
			while (num < 50 && cred > 80)
			{
				num++;
				int num4 = focx + UnityEngine.Random.Range(-focsiz, focsiz);
				int num5 = focy + UnityEngine.Random.Range(-focsiz, focsiz);
				if (num4 > -1 && num4 < bosiz && num5 > -1 && num5 < bosiz && (int)m.gid(num4, num5) == umode)
				{
					int num6 = m.gbuild(num4, num5);
					if ((num6 == 5 || num6 == 1) && m.gnoord(num4, num5) < 3)
					{
						// Orders are added in batches of 5 only where fewer than 3 are queued, at
						// castles or shipyards; cost is five times the building's price.
						m.pnoord(num4, num5, m.gnoord(num4, num5) + 5);
						cred -= buildingtoprice[num6] * 5;
					}
				}
			}
		}
	}

	// Token: 0x060000D9 RID: 217 RVA: 0x0000A910 File Offset: 0x00008B10
	public void movesomesols(int maxnotomove)
	{
		int num = 0;
		for (int i = 0; i < 70; i++)
		{
			if (num >= maxnotomove)
			{
				break;
			}
			// Without a provoker, or with no mfocx set, soldiers are picked around the base;
			// otherwise near mfocx within ±6.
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
				int num2 = (int)m.gid(xo, yo);
				if (num2 == umode || (num2 == 0 && m.gbuild(xo, yo) == umode))
				{
					if (m.gnosols(xo, yo) > 0)
					{
						maxhot = -1;
						xm = -1;
						// Land tiles without a shipyard move on land; shipyards and own boats use
						// sea heat.
						if (num2 == umode && m.gbuild(xo, yo) != 5)
						{
							issolmove = true;
						}
						else
						{
							issolmove = false;
						}
						// Five random neighbour checks keep the hottest; xm stays -1 if none beats
						// maxhot.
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
								checkhotsea(xo + xdir, yo + ydir, num2);
							}
						}
						if (xm > -1)
						{
							int num3 = m.gnosols(xo, yo);
							if (m.gid(xm, ym) > 0)
							{
								// Against non-empty tiles only half to all of the stack is sent.
								num3 = UnityEngine.Random.Range(num3 / 2, num3 + 1);
							}
							// Credit for an expected win is added before the move resolves.
							if (issolmove && (int)m.gid(xm, ym) != umode && m.gnosols(xm, ym) + m.gdef(xm, ym) < num3)
							{
								cred += UnityEngine.Random.Range(2, 6 + dif);
								int num4 = m.gbuild(xm, ym);
								if (num4 == 2)
								{
									cred += UnityEngine.Random.Range(20, 50 + dif * 15);
								}
								else if (num4 != 0)
								{
									cred += 12 + dif * 7;
								}
							}
							num++;
							m.startmove(xm, ym, xo, yo, umode, num3);
						}
					}
				}
			}
		}
	}

	// Token: 0x060000DA RID: 218 RVA: 0x0000ABD4 File Offset: 0x00008DD4
	private void findcloseyellow()
	{
		siz = Mathf.Max(5, bosiz / 4);
		closex = -1;
		int num = 10000;
		// The search window is a square of half-width siz; the nearest tile of the human player,
		// by squared distance, is kept.
		for (int i = -siz; i < siz; i++)
		{
			for (int j = -siz; j < siz; j++)
			{
				if (i + focx > -1 && i + focx < bosiz && j + focy > -1 && j + focy < bosiz)
				{
					int num2 = (int)m.gid(i + focx, j + focy);
					if ((num2 == Main.umode || (num2 == 0 && m.gbuild(i + focx, j + focy) == Main.umode)) && i * i + j * j < num)
					{
						num = i * i + j * j;
						closex = i + focx;
						closey = j + focy;
					}
				}
			}
		}
	}

	// Token: 0x060000DB RID: 219 RVA: 0x0000AAF0 File Offset: 0x00008CF0
	private bool hasvalidfocuspoint()
	{
		if (focx <= -1)
		{
			return false;
		}
		if ((int)m.gid(focx, focy) == umode)
		{
			return true;
		}
		// A lost base clears its marker building and orders so a new base can be chosen.
		if (m.gbuild(focx, focy) == 6)
		{
			m.pbuild(focx, focy, 0);
			m.pnoord(focx, focy, 0);
		}
		return false;
	}

	// Token: 0x060000DC RID: 220 RVA: 0x0000AB48 File Offset: 0x00008D48
	private void DoBotThings()
	{
		if (PhotonNetwork.isMasterClient && !defeated)
		{
			if (!hasvalidfocuspoint())
			{
				findfocuspoint(false);
			}
			else
			{
				botstep++;
				if (UnityEngine.Random.Range(0, 6) == 0)
				{
					botmode = UnityEngine.Random.Range(1, 6);
				}
				else
				{
					botmode = 0;
				}
				// The first two turns always try to build a castle.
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
			// Provocation can lapse only after provokecount reaches 0.
			if (UnityEngine.Random.Range(0, 10 + dif * 5) == 0 && provokecount == 0)
			{
				provoker = 0;
			}
			provokecount = Mathf.Max(0, provokecount - 1);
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
		int num;
		if (provoker != 0)
		{
			// A provoked bot acts again within at most 6-dif seconds.
			num = 7 - dif;
		}
		else
		{
			num = maxt;
		}
		// Credits are capped each turn: 400 plus 200 per difficulty level.
		cred = Mathf.Min(400 + dif * 200, cred);
		base.Invoke("DoBotThings", (float)UnityEngine.Random.Range(1, num));
	}

	// Token: 0x0400009D RID: 157
	private int focx = -1;

	// Token: 0x0400009E RID: 158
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

	// Token: 0x0400009F RID: 159
	private int[] ranges = new int[]
	{
		4,
		5,
		6,
		7
	};

	// Token: 0x040000A0 RID: 160
	private int[] maxtimeout = new int[]
	{
		12,
		10,
		8,
		6
	};

	// Token: 0x040000A1 RID: 161
	private int range = 5;

	// Token: 0x040000A2 RID: 162
	private int maxt = 8;

	// Token: 0x040000A3 RID: 163
	private int botmode = 3;

	// Token: 0x040000A4 RID: 164
	private int mincred = 250;

	// Token: 0x040000A5 RID: 165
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

	// Token: 0x040000A6 RID: 166
	public int mfocx = -1;

	// Token: 0x040000A7 RID: 167
	private int siz = 5;

	// Token: 0x040000A8 RID: 168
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
