/*
 * Draws the game's menu screens and carries out what their buttons do: building on the selected
 * tile, picking a map size and opening a Photon room, naming the player, showing the clan
 * leaderboard, creating or leaving a clan, choosing a world and resetting world progress. The show
 * methods use GUI and GUILayout, so they only work when called during OnGUI. A click mostly
 * changes Main.menumode, Main.cred or the selected tile, so the next GUI pass draws a different
 * screen. The priced build actions check gold and tile ownership locally, then send RPCs with
 * PhotonTargets.All, which runs them on every client including this one. Room creation goes
 * through createroomonserver, which picks a map name through setrandommapname when none is set.
 */
using UnityEngine;

public partial class Main : MonoBehaviour
{
	private void showbuildmenu()
	{
		GUI.DrawTexture(this.ScreenRect, this.menubackground, ScaleMode.StretchToFill);
		// Each row is a twelfth of the area height and is split into a 3/4-width action button and
		// a 1/4-width "?" button that shows that row's tooltip through setmsg.
		float rowh = this.buildmenrect.height / 12f;
		float width = 3f * this.buildmenrect.width / 4f;
		float helpwidth = this.buildmenrect.width / 4f;
		GUILayout.BeginArea(this.buildmenrect);
		GUILayout.Label("Build what?\nGold: " + Main.cred, this.txtstle);
		GUILayout.BeginHorizontal();
		if (GUILayout.Button(this.buildcontent[1], this.buttonstyle, new GUILayoutOption[]
		{
			GUILayout.Height(rowh),
			GUILayout.Width(width)
		}))
		{
			// The first row hands everything to buildcast; no gold or ownership test is made in
			// this method for it.
			this.buildcast(Main.selx, Main.sely);
		}
		if (GUILayout.Button("?", this.buttonstyle, new GUILayoutOption[]
		{
			GUILayout.Height(rowh),
			GUILayout.Width(helpwidth)
		}))
		{
			this.setmsg(24, this.buildcontent[1].tooltip, 0, -1, 0);
		}
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		if (GUILayout.Button(this.buildcontent[3], this.buttonstyle, new GUILayoutOption[]
		{
			GUILayout.Height(rowh),
			GUILayout.Width(width)
		}))
		{
			// Price is 100 and is tested before ownership, so a player short of gold on foreign
			// land gets message 2 rather than "Not your land".
			if (Main.cred >= 100)
			{
				if (this.gid(Main.selx, Main.sely) != Main.umode)
				{
					this.setmsg(24, "Not your land", 0, -1, 0);
				}
				else
				{
					// gdef is read after pdef, so the RPC carries whatever defence value pdef left
					// on the tile.
					this.pdef(Main.selx, Main.sely, 20);
					this.PHOT.RPC("RPCdef", PhotonTargets.All, new object[]
					{
						Main.selx,
						Main.sely,
						this.gdef(Main.selx, Main.sely)
					});
					this.pbuild(Main.selx, Main.sely, 3);
					this.PHOT.RPC("RPCbuild", PhotonTargets.All, new object[]
					{
						Main.selx,
						Main.sely,
						(byte)3
					});
					// Gold is changed only locally; cred is not sent in any of these RPCs.
					Main.cred -= 100;
					this.closebuildmen();
				}
			}
			else
			{
				this.setmsg(2, "", 0, -1, 0);
			}
		}
		if (GUILayout.Button("?", this.buttonstyle, new GUILayoutOption[]
		{
			GUILayout.Height(rowh),
			GUILayout.Width(helpwidth)
		}))
		{
			this.setmsg(24, this.buildcontent[3].tooltip, 0, -1, 0);
		}
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		if (GUILayout.Button(this.buildcontent[5], this.buttonstyle, new GUILayoutOption[]
		{
			GUILayout.Height(rowh),
			GUILayout.Width(width)
		}))
		{
			// Tests run in this order: next to water, price 260, ownership, no soldiers on the
			// tile; each failure shows its own message and deducts nothing.
			if (this.isnexttoi(Main.selx, Main.sely, 0))
			{
				if (Main.cred >= 260)
				{
					if (this.gid(Main.selx, Main.sely) != Main.umode)
					{
						this.setmsg(24, "Not your land", 0, -1, 0);
					}
					else if (this.gnosols(Main.selx, Main.sely) == 0)
					{
						// Unlike the defence row, no local p-call comes first; the tile changes
						// only through the RPCs, which PhotonTargets.All also runs on this client.
						Main.cred -= 260;
						this.PHOT.RPC("RPCbuild", PhotonTargets.All, new object[]
						{
							Main.selx,
							Main.sely,
							(byte)5
						});
						this.PHOT.RPC("RPCsol", PhotonTargets.All, new object[]
						{
							Main.selx,
							Main.sely,
							(byte)0
						});
						this.closebuildmen();
					}
					else
					{
						this.setmsg(24, "Land must be empty.(Move your soldiers)", 0, -1, 0);
					}
				}
				else
				{
					this.setmsg(24, "Cost: 260", 0, -1, 0);
				}
			}
			else
			{
				this.setmsg(24, "Must be next to water.", 0, -1, 0);
			}
		}
		if (GUILayout.Button("?", this.buttonstyle, new GUILayoutOption[]
		{
			GUILayout.Height(rowh),
			GUILayout.Width(helpwidth)
		}))
		{
			this.setmsg(24, this.buildcontent[5].tooltip, 0, -1, 0);
		}
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		if (GUILayout.Button(this.buildcontent[9], this.buttonstyle, new GUILayoutOption[]
		{
			GUILayout.Height(rowh),
			GUILayout.Width(width)
		}))
		{
			// Same order as the water row without the adjacency test: price 180, ownership, then
			// an empty tile.
			if (Main.cred >= 180)
			{
				if (this.gid(Main.selx, Main.sely) != Main.umode)
				{
					this.setmsg(24, "Not your land", 0, -1, 0);
				}
				else if (this.gnosols(Main.selx, Main.sely) == 0)
				{
					Main.cred -= 180;
					this.PHOT.RPC("RPCbuild", PhotonTargets.All, new object[]
					{
						Main.selx,
						Main.sely,
						(byte)8
					});
					this.PHOT.RPC("RPCsol", PhotonTargets.All, new object[]
					{
						Main.selx,
						Main.sely,
						(byte)0
					});
					this.closebuildmen();
				}
				else
				{
					this.setmsg(24, "Land must be empty(move soldiers)", 0, -1, 0);
				}
			}
			else
			{
				this.setmsg(24, "cost 180", 0, -1, 0);
			}
		}
		if (GUILayout.Button("?", this.buttonstyle, new GUILayoutOption[]
		{
			GUILayout.Height(rowh),
			GUILayout.Width(helpwidth)
		}))
		{
			this.setmsg(24, this.buildcontent[9].tooltip, 0, -1, 0);
		}
		GUILayout.EndHorizontal();
		// Shown only while a tile is selected (selx not -1) and it holds soldiers; the label and
		// the payout both use 2 gold per soldier, so 15 soldiers give +$30.
		if (Main.selx != -1 && this.gnosols(Main.selx, Main.sely) > 0)
		{
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Sell soldiers +$" + this.gnosols(Main.selx, Main.sely) * 2, this.buttonstyle, new GUILayoutOption[]
			{
				GUILayout.Height(rowh),
				GUILayout.Width(width)
			}))
			{
				if (this.gid(Main.selx, Main.sely) != Main.umode)
				{
					this.setmsg(24, "Not your land", 0, -1, 0);
				}
				else
				{
					// gnosols is read before the RPC is sent, so the payout uses the count the
					// button showed.
					Main.cred += 2 * this.gnosols(Main.selx, Main.sely);
					this.PHOT.RPC("RPCsol", PhotonTargets.All, new object[]
					{
						Main.selx,
						Main.sely,
						(byte)0
					});
					this.closebuildmen();
				}
			}
			if (GUILayout.Button("?", this.buttonstyle, new GUILayoutOption[]
			{
				GUILayout.Height(rowh),
				GUILayout.Width(helpwidth)
			}))
			{
				this.setmsg(24, "Sell your soldiers if you are in need of gold. 2 gold/soldier", 0, -1, 0);
			}
			GUILayout.EndHorizontal();
		}
		GUILayout.EndArea();
		// Close sits outside the layout area, at menubuttonrect.
		if (GUI.Button(this.menubuttonrect, "Close", this.buttonstyle))
		{
			this.closebuildmen();
		}
	}

	private void setrandommapname()
	{
		// When metanr is -1, a random name from "map10000" to "map99999" is used (Range's int
		// maximum is exclusive) and bosiz is left unchanged.
		if (WorldMap.metanr != -1)
		{
			int land = 0;
			// Scans lands from index 0 for the first with occupID 0; the do-while leaves landsel
			// on the last index tried, so occupID {5,0,3} stops with landsel 1.
			do
			{
				this.landsel = land;
				land++;
			}
			while (land < WorldMap.nolands && WorldMap.occupID[this.landsel] != 0);
			// If every land is occupied, landsel ends on the last land and is replaced by a random
			// index from 0 to nolands-1.
			if (WorldMap.occupID[this.landsel] != 0)
			{
				this.landsel = UnityEngine.Random.Range(0, WorldMap.nolands);
			}
			// The room is named after the chosen land and takes that land's board size.
			Main.mapname = WorldMap.names[this.landsel];
			Main.bosiz = WorldMap.landsiz[this.landsel];
			return;
		}
		Main.mapname = "map" + UnityEngine.Random.Range(10000, 100000);
	}

	private void createroomonserver()
	{
		Main.showmenu = true;
		Main.menumode = 29;
		// Both the literal "mapname" and an empty name count as no name chosen.
		if (string.Equals(Main.mapname, "mapname") || string.IsNullOrEmpty(Main.mapname))
		{
			this.setrandommapname();
		}
		RoomOptions roomOptions = new RoomOptions();
		roomOptions.isVisible = true;
		roomOptions.maxPlayers = (byte)this.noplayers;
		// JoinOrCreateRoom joins an existing room with this name or creates it, so clients that
		// pick the same name share one room.
		PhotonNetwork.JoinOrCreateRoom(Main.mapname, roomOptions, TypedLobby.Default);
		if (!PhotonNetwork.offlineMode)
		{
			this.resetplayerlist();
		}
	}

	private void showchoosemapsize()
	{
		GUI.DrawTexture(this.ScreenRect, this.menubackground, ScaleMode.StretchToFill);
		GUI.Label(new Rect(Screen.width / 4, 2 * Screen.height / 8, Screen.width / 2, Screen.height / 8), "Select map size", this.txtstle2);
		// Each size button sets landsel to -1, sets both buttonpushed flags, hides the menu and
		// fixes bosiz before createroomonserver; the sizes run 12, 16, 20, 24, and 28 for XXL.
		if (GUI.Button(new Rect(Screen.width / 4, 3 * Screen.height / 8, Screen.width / 2, Screen.height / 8), "S", this.menubuttonstyle))
		{
			this.landsel = -1;
			Main.buttonpushed = true;
			Main.buttonpushed2 = true;
			Main.menumode = 0;
			Main.showmenu = false;
			Main.bosiz = 12;
			this.createroomonserver();
		}
		if (GUI.Button(new Rect(Screen.width / 4, 4 * Screen.height / 8, Screen.width / 2, Screen.height / 8), "M", this.menubuttonstyle))
		{
			this.landsel = -1;
			Main.buttonpushed = true;
			Main.buttonpushed2 = true;
			Main.menumode = 0;
			Main.showmenu = false;
			Main.bosiz = 16;
			this.createroomonserver();
		}
		if (GUI.Button(new Rect(Screen.width / 4, 5 * Screen.height / 8, Screen.width / 2, Screen.height / 8), "L", this.menubuttonstyle))
		{
			this.landsel = -1;
			Main.buttonpushed = true;
			Main.buttonpushed2 = true;
			Main.menumode = 0;
			Main.showmenu = false;
			Main.bosiz = 20;
			this.createroomonserver();
		}
		if (GUI.Button(new Rect(Screen.width / 4, 6 * Screen.height / 8, Screen.width / 2, Screen.height / 8), "XL", this.menubuttonstyle))
		{
			this.landsel = -1;
			Main.buttonpushed = true;
			Main.buttonpushed2 = true;
			Main.menumode = 0;
			Main.showmenu = false;
			Main.bosiz = 24;
			this.createroomonserver();
		}
		// XXL exists only offline; && short-circuits, so online the button is not drawn at all.
		if (PhotonNetwork.offlineMode && GUI.Button(new Rect(Screen.width / 4, 7 * Screen.height / 8, Screen.width / 2, Screen.height / 8), "XXL", this.menubuttonstyle))
		{
			this.landsel = -1;
			Main.buttonpushed = true;
			Main.buttonpushed2 = true;
			Main.menumode = 0;
			Main.showmenu = false;
			Main.bosiz = 28;
			this.createroomonserver();
		}
		if (GUI.Button(this.menubuttonrect, "Close", this.buttonstyle))
		{
			Main.buttonpushed = true;
			Main.menumode = 0;
		}
	}

	private string getrank(bool longname = false)
	{
		int rank = 0;
		// Index 0 is the default and is never compared; rank becomes the last i whose threshold
		// gameswon reaches, so winsneeded {0,5,20} with 12 wins gives rank 1.
		for (int i = 1; i < this.winsneeded.Length; i++)
		{
			if (this.gameswon >= this.winsneeded[i])
			{
				rank = i;
			}
		}
		if (longname)
		{
			return this.longrankname[rank];
		}
		return this.rankname[rank];
	}

	private void setplayername()
	{
		// Removes '!', '/', '|', '*' and spaces; new clan names lose the same characters.
		Main.playername = Main.playername.Replace("!", "");
		Main.playername = Main.playername.Replace("/", "");
		Main.playername = Main.playername.Replace("|", "");
		Main.playername = Main.playername.Replace("*", "");
		Main.playername = Main.playername.Replace(" ", "");
		// The cleaned name is stored even when it has become empty.
		PlayerPrefs.SetString("playername", Main.playername);
		if (!string.IsNullOrEmpty(Main.playername))
		{
			// Photon's player name carries the short rank in parentheses, with a fixed fallback
			// name when the stored name is empty.
			PhotonNetwork.playerName = Main.playername + "(" + this.getrank(false) + ")";
			return;
		}
		PhotonNetwork.playerName = "player123(" + this.getrank(false) + ")";
	}

	private void resumegame()
	{
		this.setplayername();
		this.didbuildcast = true;
		this.createroomonserver();
	}

	private void showclanscores()
	{
		GUI.DrawTexture(this.ScreenRect, this.menubackground, ScaleMode.StretchToFill);
		// The name column takes two thirds of specialrect's width, the score column one third.
		int colw = (int)this.specialrect.width / 3;
		GUILayout.BeginArea(this.specialrect);
		GUILayout.Label("CLAN LEADERBOARD", this.txtstle2);
		GUILayout.Label("", this.txtstle2);
		// Shows a loading label until scoreList is set.
		if (this.leaderboard.scoreList == null)
		{
			GUILayout.Label("(loading...)", this.txtstle);
		}
		else
		{
			int maxrows = 20;
			int rows = 0;
			foreach (dreamloLeaderBoard.Score score in this.leaderboard.scoreList)
			{
				rows++;
				GUILayout.BeginHorizontal();
				GUILayout.Label(score.playerName, this.txtstle, new GUILayoutOption[]
				{
					GUILayout.Width(colw * 2)
				});
				GUILayout.Label(score.score.ToString(), this.txtstle, new GUILayoutOption[]
				{
					GUILayout.Width(colw)
				});
				GUILayout.EndHorizontal();
				// At most 20 rows; the test follows the drawing, so the 20th row is shown before
				// the break.
				if (rows >= maxrows)
				{
					break;
				}
			}
		}
		GUILayout.EndArea();
		if (GUI.Button(this.menubuttonrect, "Close", this.buttonstyle))
		{
			Main.buttonpushed = true;
			Main.menumode = 18;
		}
	}

	private void showcolorpicker()
	{
		// A full-screen button catches the click; the picker texture is drawn after it, so it
		// covers the button.
		if (GUI.Button(this.ScreenRect, ""))
		{
			// The screen is a 16x16 grid; col counts from the left, row from the bottom. A click
			// halfway across and a fifth of the way down gives col 8, row 15-3=12, id 140, which
			// generateclansign unpacks as (140/16, 140%16) = (8, 12).
			int col = (int)(Input.mousePosition.x * 16f / Screen.width);
			int row = 15 - (int)((Screen.height - Input.mousePosition.y) * 16f / Screen.height);
			this.curcolid = (byte)(col * 16 + row);
			Main.menumode = 19;
		}
		GUI.DrawTexture(this.ScreenRect, this.colorpicker, ScaleMode.StretchToFill);
	}

	private Texture2D generateclansign(byte[] cols)
	{
		// cols must hold at least 100 ids; Point filtering keeps each of the 10x10 cells sharp
		// when the sign is stretched.
		Texture2D sign = new Texture2D(10, 10, TextureFormat.RGB24, false);
		sign.filterMode = FilterMode.Point;
		for (int x = 0; x < 10; x++)
		{
			for (int y = 0; y < 10; y++)
			{
				// cols is laid out column-major as x * 10 + y with y counted from the top. The
				// texture origin is bottom-left, hence 9 - y. A colour id is unpacked back into a
				// picker texel as (id / 16, id % 16).
				sign.SetPixel(x, 9 - y, this.colorpicker.GetPixel(cols[x * 10 + y] / 16, cols[x * 10 + y] % 16));
			}
		}
		sign.Apply();
		return sign;
	}

	private void showNEWclanscreen()
	{
		if (Input.GetMouseButton(0))
		{
			// Maps the mouse into the 10x10 cells of PlayButtonRect, flipping mouse y into
			// top-down GUI coordinates first.
			int x = (int)((Input.mousePosition.x - this.PlayButtonRect.x) * 10f / this.PlayButtonRect.width);
			int y = (int)((Screen.height - Input.mousePosition.y - this.PlayButtonRect.y) * 10f / this.PlayButtonRect.height);
			// xold and yold stop the same cell from being repainted every frame while the button
			// is held; releasing sets xold to -1, so the next press repaints any cell.
			if (x >= 0 && x <= 9 && y >= 0 && y <= 9 && (x != this.xold || y != this.yold))
			{
				// tempcolid and the texture are updated together, using the same x*10+y layout and
				// 9-y flip as generateclansign.
				this.tempcolid[x * 10 + y] = this.curcolid;
				this.newclansign.SetPixel(x, 9 - y, this.colorpicker.GetPixel(this.curcolid / 16, this.curcolid % 16));
				this.newclansign.Apply();
				this.xold = x;
				this.yold = y;
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			this.xold = -1;
		}
		GUI.DrawTexture(this.ScreenRect, this.menubackground, ScaleMode.StretchToFill);
		GUI.Label(this.TitleRect, "NEW CLAN", this.txtstle2);
		// The clan name is limited to 12 characters.
		this.newclanname = GUI.TextField(this.namerect, this.newclanname, 12, this.txtstyle);
		GUI.DrawTexture(this.PlayButtonRect, this.newclansign, ScaleMode.StretchToFill);
		if (GUI.Button(this.PlayButtonRect2, this.colorpicker))
		{
			Main.menumode = 20;
		}
		GUI.Label(this.InstrRect, "Please choose a clanname and draw a clansign.\n\nClanID: " + this.newclanid, this.txtstle);
		if (GUI.Button(this.zoomoutrect, "create", this.buttonstyle))
		{
			// The 500 gold is tested in showclanscreen before this screen opens and is taken here.
			Main.cred -= 500;
			Main.menumode = 18;
			Main.myclanid = this.newclanid;
			this.newclanname = this.newclanname.Replace("!", "");
			this.newclanname = this.newclanname.Replace("/", "");
			this.newclanname = this.newclanname.Replace("|", "");
			this.newclanname = this.newclanname.Replace("*", "");
			this.newclanname = this.newclanname.Replace(" ", "");
			Main.myclanname = this.newclanname;
			// myclansign refers to the same texture object as newclansign.
			Main.myclansign = this.newclansign;
			Main.myclanwins = 0;
			// A copy, so that later drawing into tempcolid leaves myclancols as the sign shows it.
			Main.myclancols = (byte[])this.tempcolid.Clone();
			this.leaderboard.LoadScores(100, "", 2);
		}
		if (GUI.Button(this.menubuttonrect, "Close", this.buttonstyle))
		{
			Main.buttonpushed = true;
			Main.menumode = 18;
		}
	}

	private void showclanscreen()
	{
		GUI.DrawTexture(this.ScreenRect, this.menubackground, ScaleMode.StretchToFill);
		GUI.Label(this.TitleRect, "CLAN", this.txtstle2);
		// A myclanid of 0 means no clan; leaving sets it to 0 and stores that in PlayerPrefs.
		if (Main.myclanid == 0)
		{
			GUI.Label(this.PlayButtonRect, "You are not in a clan\n\nYou can create a new clan here \nor join a clan inside a game.", this.txtstle);
		}
		else
		{
			GUI.DrawTexture(this.PlayButtonRect, Main.myclansign, ScaleMode.StretchToFill);
			GUI.Label(this.InstrRect, "Clanname: " + Main.myclanname + "\nClan victories: " + Main.myclanwins + "\nClanID: " + Main.myclanid + "\n\n", this.txtstle);
		}
		if (GUI.Button(this.zoomoutrect, "new\nclan", this.buttonstyle))
		{
			if (Main.cred >= 500)
			{
				Main.menumode = 19;
				// The id is drawn from 1 to 999999999, so it cannot be 0, the no-clan value.
				this.newclanid = UnityEngine.Random.Range(1, 1000000000);
				// The sign starts from whatever tempcolid currently holds.
				this.newclansign = this.generateclansign(this.tempcolid);
			}
			else
			{
				this.setmsg(24, "Cost 500 gold.", 0, -1, 0);
			}
		}
		if (Main.myclanid != 0 && GUI.Button(this.chatrect, "leave\nclan", this.buttonstyle))
		{
			Main.myclanid = 0;
			PlayerPrefs.SetInt("myclanid", 0);
		}
		if (GUI.Button(this.menubuttonrect, "Close", this.buttonstyle))
		{
			Main.buttonpushed = true;
			Main.menumode = 0;
		}
	}

	private void showprevwin()
	{
		GUI.DrawTexture(this.ScreenRect, this.menubackground, ScaleMode.StretchToFill);
		GUI.Label(this.PlayButtonRect, "The worldmap was reset.\n\nThe winner was: " + Main.prevwin + "!\n\nSecond place: " + Main.prevwin2 + "\nThird place: " + Main.prevwin3 + "\n\nCongratulations all!", this.txtstle);
		if (GUI.Button(this.menubuttonrect, "close", this.buttonstyle))
		{
			Main.showmenu = true;
			Main.menumode = 0;
			Main.buttonpushed = true;
		}
	}

	private void showbuyscreen()
	{
		GUI.DrawTexture(this.ScreenRect, this.menubackground, ScaleMode.StretchToFill);
		GUI.Label(this.PlayButtonRect, "Support this game for " + Main.pricestring[this.producttobuy] + "\n\nThis will unlock all worlds.", this.txtstle);
		if (GUI.Button(this.conquerrect, "BUY", this.buttonstyle))
		{
			// The Purchaser is found by GameObject name on each click.
			GameObject.Find("Purchaser").GetComponent<Purchaser>().BuyNonConsumable(this.producttobuy);
		}
		if (GUI.Button(this.menubuttonrect, "Close", this.buttonstyle))
		{
			Main.menumode = 0;
			Main.buttonpushed = true;
		}
	}

	private void connecttophoton()
	{
		// The version string with a "d" prefix is passed as Photon's game version, which keeps
		// clients with different strings apart.
		PhotonNetwork.ConnectUsingSettings("d" + this.version);
	}

	private void endchooseworld(int i)
	{
		// World i uses didbuy and buycodes entry i-2; it opens if the stored value equals myid
		// modulo that world's code, or if userdidbuy is true. For example, myid 1234 with code 100
		// needs a stored 34.
		if (Main.didbuy[i - 2] == Main.myid % Purchaser.buycodes[i - 2] || Main.userdidbuy())
		{
			WorldMap.curolworld = (byte)i;
			this.worldmap.poststart();
			Main.menumode = 0;
			Main.umode = 0;
			return;
		}
		// Otherwise the buy screen (mode 31) opens for product 5.
		this.producttobuy = 5;
		Main.menumode = 31;
	}

	private void prepchooseworld()
	{
		// Styles are indexed by world number; world 1 always gets the green style.
		this.cwstyle = new GUIStyle[9];
		GUIStyle guistyle = new GUIStyle(this.buttonstyle);
		guistyle.normal.textColor = new Color(0.1f, 0.7f, 0.1f);
		this.cwstyle[1] = guistyle;
		// Worlds 2 to 8 turn green by the same code test as endchooseworld, without the userdidbuy
		// check.
		for (int i = 0; i < 7; i++)
		{
			if (Main.didbuy[i] == Main.myid % Purchaser.buycodes[i])
			{
				this.cwstyle[i + 2] = guistyle;
			}
			else
			{
				this.cwstyle[i + 2] = this.buttonstyle;
			}
		}
	}

	private void showchooseworld()
	{
		GUI.DrawTexture(this.ScreenRect, this.menubackground, ScaleMode.StretchToFill);
		float x = Screen.width / 4;
		float rowh = Screen.height / 8;
		GUI.Label(new Rect(x, rowh * 0f, Screen.width / 2, Screen.height / 8), "Choose world\n(will reset your current game)", this.txtstle2);
		// World 1 opens directly; worlds 2 to 6 go through endchooseworld.
		if (GUI.Button(new Rect(Screen.width / 4, Screen.height * 0.12f, Screen.width / 2, Screen.height * 0.12f), WorldMap.olworldnames[1] + "\n24 variable maps", this.cwstyle[1]))
		{
			WorldMap.curolworld = 1;
			this.worldmap.poststart();
			Main.menumode = 0;
			Main.umode = 0;
		}
		if (GUI.Button(new Rect(Screen.width / 4, 2f * Screen.height * 0.12f, Screen.width / 2, Screen.height * 0.12f), WorldMap.olworldnames[2] + "\n24 small maps", this.cwstyle[2]))
		{
			this.endchooseworld(2);
		}
		if (GUI.Button(new Rect(Screen.width / 4, 3f * Screen.height * 0.12f, Screen.width / 2, Screen.height * 0.12f), WorldMap.olworldnames[3] + "\n24 medium maps", this.cwstyle[3]))
		{
			this.endchooseworld(3);
		}
		if (GUI.Button(new Rect(Screen.width / 4, 4f * Screen.height * 0.12f, Screen.width / 2, Screen.height * 0.12f), WorldMap.olworldnames[4] + "\n24 large maps", this.cwstyle[4]))
		{
			this.endchooseworld(4);
		}
		if (GUI.Button(new Rect(Screen.width / 4, 5f * Screen.height * 0.12f, Screen.width / 2, Screen.height * 0.12f), WorldMap.olworldnames[5] + "\n24 giant maps", this.cwstyle[5]))
		{
			this.endchooseworld(5);
		}
		if (GUI.Button(new Rect(Screen.width / 4, 6f * Screen.height * 0.12f, Screen.width / 2, Screen.height * 0.12f), WorldMap.olworldnames[6] + "\n24 ultra giant maps", this.cwstyle[6]))
		{
			this.endchooseworld(6);
		}
		// The buy button is hidden once userdidbuy returns true.
		if (!Main.userdidbuy() && GUI.Button(new Rect((float)(Screen.width / 4), 7f * (float)Screen.height * 0.12f + 20f, (float)(Screen.width / 2), (float)Screen.height * 0.1f), "Buy full version", this.buttonstyle))
		{
			this.producttobuy = 5;
			Main.menumode = 31;
		}
		if (GUI.Button(this.menubuttonrect, "Close", this.buttonstyle))
		{
			Main.menumode = 0;
			Main.buttonpushed = true;
		}
	}

	private void toworldmap()
	{
		this.manualdif = true;
		// The player name is set before the world map is prepared; meta info is loaded only
		// online.
		this.setplayername();
		Main.menumode = 24;
		this.worldmap.PrepWorldMap();
		Main.buttonpushed = true;
		Main.buttonpushed2 = true;
		if (!PhotonNetwork.offlineMode)
		{
			this.leaderboard.LoadOrSetMetaInfo();
		}
	}

	private void showareyousure()
	{
		GUI.DrawTexture(this.ScreenRect, this.menubackground, ScaleMode.StretchToFill);
		GUI.Label(this.PlayButtonRect, "Restart map\nAre you sure?", this.txtstle);
		if (GUI.Button(this.yesrect, "yes", this.buttonstyle))
		{
			// "yes" sets umode to 0; both buttons close the dialog.
			Main.umode = 0;
			Main.menumode = 0;
		}
		if (GUI.Button(this.norect, "no", this.buttonstyle))
		{
			Main.menumode = 0;
		}
	}

	private void showresetprogress()
	{
		GUI.DrawTexture(this.ScreenRect, this.menubackground, ScaleMode.StretchToFill);
		GUI.Label(this.PlayButtonRect, "Reset progress?\nThis will reset the stars of the current worldmap.", this.txtstle);
		if (GUI.Button(this.yesrect, "yes", this.buttonstyle))
		{
			Main.menumode = 24;
			// Clears the occupation of every land in the current world; oldidconquer is one flat
			// array with maxnolandsperworld slots per world, so world 3, land 2 sits at
			// 3*maxnolandsperworld+2.
			for (int i = 0; i < WorldMap.nolands; i++)
			{
				WorldMap.occupCOL[i] = 0;
				WorldMap.occupID[i] = 0;
				WorldMap.occupNAME[i] = "no one";
				WorldMap.oldidconquer[WorldMap.maxnolandsperworld * WorldMap.curolworld + i] = 0;
			}
			// Called after the arrays are cleared, so PrepWorldMap sees them empty.
			this.worldmap.PrepWorldMap();
		}
		if (GUI.Button(this.norect, "no", this.buttonstyle))
		{
			Main.menumode = 24;
		}
	}
}
