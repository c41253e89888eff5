/*
 * Draws the game's menu screens with Unity's immediate-mode GUI: the map list, world map, land
 * info, help, chat, difficulty choice, build menus and end-of-game screens. Each show method draws
 * its screen and handles that call's button clicks. A click mostly changes shared fields: menumode
 * and showmenu, and buttonpushed/buttonpushed2 are set on many clicks. Actions that change the
 * board or the room go out as Photon RPCs to all players, or through createroomonserver and
 * JoinRoom. Whether help was seen and the last share day are kept in PlayerPrefs, so they survive
 * restarts.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Main : MonoBehaviour {

	void showmaplistscreen() {
		GUI.DrawTexture(ScreenRect,menubackground);
		GUILayout.BeginArea(specialrect);
		if (GUILayout.Button("Start fresh map", GUILayout.Height(Screen.height/16))) {
			mapname = "mapname";
			umode = 0;
			// A metanr of -1 goes to menumode 7. Any other value creates a 12-sized room at once
			// and switches to the waiting mode.
			if (WorldMap.metanr==-1) {
				menumode = 7;
			} else {
				menumode = 29;
				bosiz = 12;
				createroomonserver();
			}
			buttonpushed=true;
			buttonpushed2=true;
		}
		GUILayout.Label("", txtstle);
		GUILayout.Label("*** List of maps ***", txtstle);
		for(int i = 0; i<roomlist.Length;i++) {
			// Closed rooms are still listed, but as a plain label, so they cannot be clicked.
			if (roomlist[i].open) {
				if (GUILayout.Button(roomlist[i].name+" ("+roomlist[i].playerCount+" players)",buttonstyle)) {
					umode = 0;
					menumode = 29;//wait
					showmenu = true;
					buttonpushed =true;
					buttonpushed2=true;
					PhotonNetwork.JoinRoom(roomlist[i].name);
				}
			} else {
				GUILayout.Label(roomlist[i].name+" ("+roomlist[i].playerCount+" players)(closed)",buttonstyle);
			}

		}
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
		if (GUI.Button(menubuttonrect,"Close",buttonstyle)) {
			buttonpushed = true;
			menumode = 0;
		}
	}

	void showwatchingscreen() {
		GUI.DrawTexture(ScreenRect,menubackground);
		GUI.Label(PlayButtonRect,connecttxt,txtstle);
		if (GUI.Button(menubuttonrect,"Close",buttonstyle)) {
			buttonpushed = true;
			menumode = 0;
		}
	}

	/// <summary>
	/// Hides the share button and stores today's day of the year (1 to 366) in PlayerPrefs under
	/// "shareday".
	/// </summary>
	void saveshareday() {
		showshare = false;
		shareday = System.DateTime.Now.DayOfYear;
		PlayerPrefs.SetInt("shareday",shareday);
	}

	void showgameoverscreen1() {
		GUI.DrawTexture(ScreenRect,menubackground);
		GUI.DrawTexture(PlayButtonRect,TexMain,ScaleMode.ScaleToFit);
		GUI.Label(TitleRect,gameovertxt,txtstle);
		// Difficulty runs 0 to 3, so the star texture is picked at one past it, the same offset
		// showdifscreen uses.
		GUI.DrawTexture(starrect,stars[difficulty+1],ScaleMode.ScaleToFit);
		GUI.Label(onlinecountrect,"Your rank is: "+myrank,txtstle);
		if (showshare==true) {
			if (GUI.Button(sharerect2,sharetexture,buttonstyle)) {
				Share sh = GameObject.Find("Sharer").GetComponent<Share>();
				sh.body = "I conquered "+mapname+"! https://play.google.com/store/apps/details?id=com.garsavan.RAWAR";
				sh.shareimage();
				buttonpushed = true;
				saveshareday();
			}
		}

		if (PhotonNetwork.offlineMode) {
			GUI.Label(InstrRect,defeatedstring,txtstle);
		}
		if (GUI.Button(menubuttonrect,"Close",buttonstyle)) {
			buttonpushed = true;
			// Offline players who have not bought go to the full-version question; everyone else
			// goes back to mode 0.
			if (PhotonNetwork.offlineMode==true && userdidbuy()==false) {
				menumode = 33; // ask full version scherm
			} else {
				menumode = 0;
			}
		}

	}

	void showchoosead() {
		GUI.DrawTexture(ScreenRect,menubackground);
		GUI.Label(PlayButtonRect,"Full version gives access to all worlds.",txtstle);
		if (GUI.Button(yesrect,"buy full\nversion",buttonstyle)) {
			producttobuy =5;
			menumode = 31;
		}
		if (GUI.Button(norect,"no thanks",buttonstyle)) {
			menumode = 0;
		}
	}

	void showgameoverscreen2() {

		GUI.DrawTexture(ScreenRect,menubackground);
		GUI.DrawTexture(PlayButtonRect,landminetexture,ScaleMode.ScaleAndCrop);
		GUI.Label(InstrRect,"GAME OVER",txtstle);
		if (GUI.Button(menubuttonrect,"Close",buttonstyle)) {
			buttonpushed = true;
			menumode = 0;
		}
	}
	
	/// <summary>
	/// Shared exit for the build and options menus: it closes the menu and clears the selection by
	/// setting selx to -1.
	/// </summary>
	void closebuildmen() {
		buttonpushed = true;
		buttonpushed2 = true;
		showmenu = false;
		menumode = 0;
		selx = -1;
	}

	/// <summary>
	/// The branches are tried in order on the selected cell, and only the first match opens a menu.
	/// If gid equals umode, mode 8 opens and didbuildcast is set. If gid is 0 and gbuild equals
	/// umode, mode 14 opens. If gid is 1 or 2 and the cell has no fog, modes 22 or 23 open. Any
	/// other cell changes nothing.
	/// </summary>
	void openbuildmen() {
		if(gid(selx,sely)==umode) {
			didbuildcast = true;
			showmenu = true;
			menumode = 8;
		} else if(gid(selx,sely)==0 && gbuild(selx,sely) == umode) {
			showmenu = true;
			menumode = 14;
		} else if(gid(selx,sely)==1 && gfow(selx,sely)==false) {
			showmenu = true;
			menumode = 22;
		} else if(gid(selx,sely)==2 && gfow(selx,sely)==false) {
			showmenu = true;
			menumode = 23;
		}
	}


	void starthelp() {
		helpnum = 0;
		showmenu = true;
		menumode = 10; //help screen
	}

	/// <summary>
	/// Help starts only when the "hasseenhelp" key is missing; otherwise the view focuses on the
	/// player's colour straight away.
	/// </summary>
	void autostarthelp() {
		if (PlayerPrefs.HasKey("hasseenhelp")) {
			focusonmycolor(true);
		} else {
			starthelp();
		}
	}

	void showgenmsg() {
		GUI.DrawTexture(ScreenRect,menubackground);
		GUI.Label(buildmenrect,genmsg,txtstle);
		if (GUI.Button(menubuttonrect,"close",buttonstyle)) {
			// genmsgbacktomenu decides whether the menu stays open after the message. It is
			// cleared afterwards, so it holds for one message only.
			showmenu = genmsgbacktomenu;
			menumode = 0;
			buttonpushed = true;
			genmsgbacktomenu = false;
		}
	}

	void showwaiting() {
		GUI.DrawTexture(ScreenRect,menubackground);
		GUI.Label(PlayButtonRect,"Entering game...",txtstle);
		if (GUI.Button(menubuttonrect,"close",buttonstyle)) {
			showmenu = true;
			menumode = 0;
			buttonpushed = true;
			// Closing this screen also leaves the room being entered.
			leaveroom();
		}
	}


	void sendattackmsg(int i) {
		// Both guards are needed before indexing WorldMap.names: the index must not be negative
		// and a world map must be loaded (metanr not -1).
		if (i > -1 && WorldMap.metanr != -1) setmsg(24, "Attack on " + WorldMap.names[i] + "!", 0, -1, 0);
	}

	/// <summary>
	/// Also writes the result into the field ls on the bought branch; otherwise ls keeps the raw
	/// land size. Worked example, land size 12: buyers get (int)(12*0.1)=1 and others get
	/// (int)(12*1.1)=13.
	/// </summary>
	int getlandprice() {
		ls = WorldMap.landsiz[landsel];
		if (userdidbuy()) {
			ls = (int)(ls*0.1f);
			return ls;
		} else {
			return (int)(ls*1.1f);
		}
	}

	void restoremenu() {
		showmenu = true;
	}

	void showlandinfo() {
		GUI.DrawTexture(ScreenRect,menubackground);
		GUI.Label(TitleRect,"Landinfo", txtstle);
		GUI.Label(PlayButtonRect,landstring,txtstle);
		if (PhotonNetwork.offlineMode==true) {
			// Unlock flags are stored flat, one block of maxnolandsperworld per world. Example:
			// world 2, block size 20, land 5 reads index 45.
			if (WorldMap.unlock[WorldMap.curolworld*WorldMap.maxnolandsperworld+landsel]>0) {
				if(GUI.Button(conquerrect,"CONQUER!",buttonstyle))  {
					buttonpushed = true;
					// umode is reset to 0 only when a different land is picked, so reselecting the
					// current map keeps the player's existing side.
					if (string.Equals(WorldMap.names[landsel],mapname)==false) {
						umode =0;
					}
					mapname = WorldMap.names[landsel];
					showmenu = false;
					menumode = 0;
					bosiz = WorldMap.landsiz[landsel];
					createroomonserver();
				}
			} else {
				if(GUI.Button(conquerrect,"Locked",buttonstyle))  {
					setmsg(24,"This land is locked. Conquer other lands to unlock.",0,-1,0);
				}
			}
		} else {
			if(GUI.Button(conquerrect,"CONQUER!",buttonstyle))  {
				buttonpushed = true;
				if (string.Equals(WorldMap.names[landsel],mapname)==false) {
					umode =0;
				}
				RoomInfo[] allrooms = PhotonNetwork.GetRoomList();
				bool buildnewmap = true;
				// If no room has this land's name, a new map may be built. Otherwise the open flag
				// of the last room with that name decides.
				for (int i=0;i<allrooms.Length;i++) {
					if (string.Equals(allrooms[i].name,WorldMap.names[landsel])) {
						buildnewmap = allrooms[i].open;
					}
				}
				// A closed room can still be re-entered when umode is nonzero, that is, when the
				// player already holds a side on this same map.
				if (buildnewmap || umode !=0) {
					mapname = WorldMap.names[landsel];
					showmenu = false;
					menumode = 0;
					bosiz = WorldMap.landsiz[landsel];
					createroomonserver();
				} else {
					setmsg(24,"Too many players or game almost finished. Please choose other map",0,-1,0);
				}

			}
		}
		if (GUI.Button(menubuttonrect,"Close",buttonstyle)) {
			toworldmap();
			menumode = 24;
			buttonpushed = true;
		}
	}

	void showsuperwin() {
		GUI.DrawTexture(ScreenRect,menubackground);
		GUI.Label(TitleRect,"YOU OWN THE WORLDMAP",txtstle);
		GUI.Label(PlayButtonRect,"Congratulations! You have won the world!",txtstle);
		GUI.Label(InstrRect,"The worldmap will reset itself now...",txtstle);
		if (GUI.Button(menubuttonrect,"Close",buttonstyle)) {
			menumode = 0;
			buttonpushed = true;
		}
	}

	void showjoinclanrequest() {
		GUI.DrawTexture(ScreenRect,menubackground);
		GUI.Label(TitleRect,"Request",txtstle);
		GUI.Label(PlayButtonRect,allnames[requester]+" wants to join your clan. Do you agree?",txtstle);
		if (GUI.Button(yesrect,"YES",buttonstyle)) {
			PHOT.RPC("RPCjoinmyclan",PhotonTargets.All,requester,umode);
			showmenu = false;
			menumode = 0;
			buttonpushed = true;
		}
		if (GUI.Button(norect,"NO",buttonstyle)) {
			showmenu = false;
			menumode = 0;
			buttonpushed = true;
		}
	}

	/// <summary>
	/// Fills landstring, which showlandinfo then draws. A land of size 12 reads "Map size: 12x12".
	/// Player counts and war status are added only when online.
	/// </summary>
	void toshowlandinfo() {
		menumode = 25;
		Debug.Log("landsel"+landsel);
		landstring = "Name: "+WorldMap.names[landsel]+"\nOccupant: "
			+WorldMap.occupNAME[landsel]+"\nMap size: "+WorldMap.landsiz[landsel]+"x"+WorldMap.landsiz[landsel];
		if (PhotonNetwork.offlineMode==false) {//online
			if (WorldMap.active[landsel]==true) {
				landstring += "\n\n"+WorldMap.noplayers[landsel]+" players are battling here.";
			} else {
				landstring += "\n\nThis land is at peace.";
			}
		}
	}

	void showworldmap() {
		GUI.DrawTexture(ScreenRect,WorldMap.mapbg);

		// select land
		if (umode!=0) {
			GUI.DrawTexture(WorldMap.currect,seltexsel);
		}

		for (int i=0;i<WorldMap.nolands;i++) {
			GUI.DrawTexture(WorldMap.landrect2[i],WorldMap.flag[i],ScaleMode.ScaleToFit);
			if (GUI.Button(WorldMap.landrect2[i],WorldMap.names[i],wmstyle)) {
				buttonpushed = true;
				landsel = i;
				toshowlandinfo();
			}
		}

		if (PhotonNetwork.offlineMode) {
			for (int i=0;i<WorldMap.nolands;i++) {
				// Stars are drawn only for lands with an occupant colour above 0, and that colour
				// is used as the index into stars.
				if (WorldMap.occupCOL[i]>0) {
					GUI.DrawTexture(WorldMap.landrect3[i],stars[WorldMap.occupCOL[i]],ScaleMode.ScaleToFit);
				}
			}
		}

		GUI.Label(TitleRect,"Worldmap No."+WorldMap.metanr+"\nsize="+WorldMap.nolands,txtstle);

		if (PhotonNetwork.offlineMode) {
			if (GUI.Button(zoomoutrect,"other\nworld",buttonstyle)) {
				prepchooseworld();
				menumode = 32;
			}
			if (GUI.Button(chatrect,"reset\nstars",buttonstyle)) {
				menumode = 35;
			}
		}

		if (GUI.Button(menubuttonrect,"Close",buttonstyle)) {
			menumode = 0;
			buttonpushed = true;
		}


	}

	void showchatscreen() {
		// At most one oldest entry is dropped per call. The list is trimmed to five lines only if
		// it grows by no more than one between calls.
		if (chatlist.Count>5) {
			chatlist.RemoveAt(0);
		}
		GUI.DrawTexture(chatscreenrect2,black);
		if (chatlist.Count>0) {
			GUILayout.BeginArea(chatscreenrect);
			for (int i = 0;i<chatlist.Count; i++) {
				GUILayout.Label(chatlist[i],chatstyle);
			}
			GUILayout.EndArea();
		} else {
			GUI.Label(chatscreenrect,"No messages",chatstyle);
		}
		chatmsgtosend  = GUI.TextField(txtrect10,chatmsgtosend,txtstyle);
		if (GUI.Button(txtrect11,"send",buttonstyle)) {
			if (string.IsNullOrEmpty(chatmsgtosend)==false) {
				// Messages are cut to 100 characters and sent to all players with the sender's
				// name in front. The text field is cleared only after a send.
				if (chatmsgtosend.Length>100) {
					chatmsgtosend = chatmsgtosend.Substring(0,100);
				}
				PHOT.RPC("RPCchat",PhotonTargets.All,allnames[umode]+": "+chatmsgtosend,umode);
				chatmsgtosend = "";
			}
		}
		if (GUI.Button(closechatrect2,"",GUIStyle.none)) {
			buttonpushed = true;
			showmenu = false;
			menumode = 0;
			// Closing chat zooms the board in at the world point under the mouse. The coordinates
			// are truncated to whole cells.
			mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			zoomin((int)mousepos.x,(int)mousepos.y);
			chattxt = "chat";
		}
	}

	void showhelpcreen() {
		GUI.DrawTexture(ScreenRect,black);
		GUI.Label(TitleRect,"Help "+(helpnum+1)+"/"+helpcontent.Length,txtstle);
		GUI.DrawTexture(PlayButtonRect, helpcontent[helpnum].image,ScaleMode.ScaleToFit);
		GUI.Label(conquerrect, helpcontent[helpnum].text,txtstle2);
		GUI.Label(InstrRect, helpcontent[helpnum].tooltip,txtstle2);
		if (GUI.Button(zoomoutrect,"next",buttonstyle)) {
			helpnum++;
			buttonpushed = true;
			// Once the last page is passed, help closes. The first view focuses with true and
			// later views with false, and then the seen flag is saved.
			if (helpnum>=helpcontent.Length) {
				showmenu = false;
				menumode = 0;
				if (PlayerPrefs.HasKey("hasseenhelp")) {
					focusonmycolor(false);
				} else {
					focusonmycolor(true);
				}
				PlayerPrefs.SetString("hasseenhelp","true");
			}
		}
		// Close does the same as finishing the last page, so skipping help still marks it as seen.
		if (GUI.Button(menubuttonrect,"Close",buttonstyle)) {
			buttonpushed = true;
			showmenu = false;
			menumode = 0;
			if (PlayerPrefs.HasKey("hasseenhelp")) {
				focusonmycolor(false);
			} else {
				focusonmycolor(true);
			}
			PlayerPrefs.SetString("hasseenhelp","true");
		}	
	}


	void showdifscreen() {
		GUI.DrawTexture(ScreenRect,menubackground);
		GUI.Label(TitleRect,"You are entering "+mapname,txtstle);
		for (int i =0 ; i <4;i++) {
			// Buttons stack in eighths of the screen height: difficulty 0 starts at 2/8 and
			// difficulty 3 at 5/8. The star strip is drawn 6 pixels lower inside each button, with
			// a height of one 35th of the screen.
			if (GUI.Button(new Rect(Screen.width/4,(i+2)*Screen.height/8,Screen.width/2,Screen.height/8),difficultycontent[i],menubuttonstyle)) {
				buttonpushed = true;
				difficulty = i;
				addbots(true);
				showmenu = false;
				menumode = 0;
				autostarthelp();
				// setnamelist runs two seconds after the bots are added.
				Invoke("setnamelist",2);
			}
			GUI.DrawTexture(new Rect(Screen.width/4,(i+2)*Screen.height/8+6,Screen.width/2,Screen.height/35),stars[i+1],ScaleMode.ScaleToFit);
		}
		GUI.Label(new Rect(Screen.width/8,6.5f*Screen.height/8,6*Screen.width/8,Screen.height/8), "This sets the boldness and aggresiveness of the botplayers.",txtstle);

	}

	void buildseamine(int x,int y) {
		// A sea mine needs a cell where gbuild matches the player and gnosols is above 0.
		if(gbuild(x,y)==umode && gnosols(x,y)>0) {
			if (cred >= 130) {
				// The 130 gold is charged only when gdef is 0. If the cell already has a value,
				// nothing happens and no message is shown.
				if (gdef(x,y)==0) {
					cred -= 130;
					PHOT.RPC("RPCdef",PhotonTargets.All,x,y,(byte)5);
					PHOT.RPC("RPCbuild",PhotonTargets.All,x,y,(byte)umode);
				}
			} else {
				setmsg(24,"Cost: 130",0,-1,0);
			}
		} else {
			setmsg(24,"Select a sea where you have nonmoving ships.",0,-1,0);
		}
	}


	void showseabuildmenu() {
		GUI.DrawTexture(ScreenRect,menubackground);
		float butheight = buildmenrect.height/12;
		float butwidth = buildmenrect.width;
		float wi = 3 * butwidth/4; // width of info button
		float wi2 = butwidth/4; // width of '?' button
		GUILayout.BeginArea(buildmenrect);
		GUILayout.Label("Build what?\nGold: "+cred,txtstle);
		GUILayout.BeginHorizontal();
		if(GUILayout.Button(seaminecont,buttonstyle,GUILayout.Height(butheight),GUILayout.Width(wi))) {
			buildseamine(selx,sely);
			closebuildmen();
		}
		if (GUILayout.Button("?",buttonstyle,GUILayout.Height(butheight),GUILayout.Width(wi2))) {
			setmsg(24,seaminecont.tooltip,0,-1,0);
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		if (GUI.Button(menubuttonrect,"Close",buttonstyle)) {
			closebuildmen();
		}

	}


	/// <summary>
	/// Invoke cannot pass arguments, so the target cell comes from rdfx and rdfy, which the tree
	/// and mountain menus set just before the delayed call.
	/// </summary>
	void rdfow() {
		setfow(rdfx,rdfy,false);
		redrawfow(rdfx,rdfy);
	}


	void showtreebuildmenu() {
		GUI.DrawTexture(ScreenRect,menubackground);
		float butheight = buildmenrect.height/12;
		float butwidth = buildmenrect.width;
		float wi = 3 * butwidth/4; // width of info button
		float wi2 = butwidth/4; // width of '?' button
		GUILayout.BeginArea(buildmenrect);
		GUILayout.Label("Tree build menu\nGold: "+cred,txtstle);
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("cut tree $80",buttonstyle,GUILayout.Height(butheight),GUILayout.Width(wi))) {
			// The gold check comes before the adjacency check, so a player without enough gold
			// sees the cost message even when the cell is not adjacent.
			if (cred>=80) {
				if (isnexttoownland(selx,sely)==true) {
					cred -= 80;
					// The cell is claimed for the player and gets a sol value of 0. Fog is cleared
					// one second later through rdfow.
					PHOT.RPC("RPCput",PhotonTargets.All,selx,sely,umode);
					PHOT.RPC("RPCsol",PhotonTargets.All,selx,sely,(byte)0);
					rdfx =selx;rdfy = sely;
					Invoke("rdfow",1);
					showmenu = false;
				} else {
					setmsg(24,"Must be next to your land or next to your ships.",0,-1,0);
				}
			} else {
				setmsg(24,"Cost: 80 gold.",0,-1,0);
			}
		}
		if (GUILayout.Button("?",buttonstyle,GUILayout.Height(butheight),GUILayout.Width(wi2))) {
			setmsg(24,"you can cut down a tree next to your own land OR next to a sea where you have ships. Cost: 80 gold.",0,-1,0);
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		if (GUI.Button(menubuttonrect,"Close",buttonstyle)) {
			closebuildmen();
		}

	}

	void showmountainbuildmenu() {
		GUI.DrawTexture(ScreenRect,menubackground);
		float butheight = buildmenrect.height/12;
		float butwidth = buildmenrect.width;
		float wi = 3 * butwidth/4; // width of info button
		float wi2 = butwidth/4; // width of '?' button
		GUILayout.BeginArea(buildmenrect);
		GUILayout.Label("Mountain build menu\nGold: "+cred,txtstle);
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("Destroy mountain $250",buttonstyle,GUILayout.Height(butheight),GUILayout.Width(wi))) {
			// This follows the same order as cutting a tree, but at 250 gold.
			if (cred>=250) {
				if (isnexttoownland(selx,sely)==true) {
					cred -= 250;
					PHOT.RPC("RPCput",PhotonTargets.All,selx,sely,umode);
					PHOT.RPC("RPCsol",PhotonTargets.All,selx,sely,(byte)0);
					rdfx =selx;rdfy = sely;
					Invoke("rdfow",1);
					showmenu = false;
				} else {
					setmsg(24,"Must be next to your land or next to your ships.",0,-1,0);
				}
			} else {
				setmsg(24,"Cost: 250 gold.",0,-1,0);
			}
		}
		if (GUILayout.Button("?",buttonstyle,GUILayout.Height(butheight),GUILayout.Width(wi2))) {
			setmsg(24,"you can destroy a mountain next to your own land OR next to a sea where you have ships. Cost: 250 gold.",0,-1,0);
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		if (GUI.Button(menubuttonrect,"Close",buttonstyle)) {
			closebuildmen();
		}

	}

	void showoptionsmenu() {
		GUI.DrawTexture(ScreenRect,menubackground);
		float butheight = buildmenrect.height/12;
		float butwidth = buildmenrect.width;
		GUILayout.BeginArea(buildmenrect);
		GUILayout.Label("Options\n",txtstle);
		if(GUILayout.Button("Order "+ordersiztxt+" units/click",buttonstyle,GUILayout.Height(butheight),GUILayout.Width(butwidth))) {
			buttonpushed = true;
			buttonpushed2 = true;
			// ordersiz cycles through sizes and wraps to 0. Its last slot shows as "max". Example
			// with four sizes: 2 goes to 3 and shows "max", then 3 wraps to 0 and shows sizes[0].
			ordersiz++;
			if (ordersiz >= sizes.Length) {
				ordersiz = 0;
			}
			if (ordersiz ==sizes.Length-1) {
				ordersiztxt = "max";
			} else {
				ordersiztxt = sizes[ordersiz].ToString();
			}

		}
		if (GUILayout.Button("remove all arrows",buttonstyle,GUILayout.Height(butheight),GUILayout.Width(butwidth))) {
			removeallarrows();
		}

		GUILayout.EndArea();
		if (GUI.Button(menubuttonrect,"Close",buttonstyle)) {
			closebuildmen();
		}

	}

	/// <summary>
	/// Calls pdir with 0 on every cell of the bosiz-by-bosiz board.
	/// </summary>
	void removeallarrows() {
		for (int i = 0; i < bosiz;i++) {
			for (int j = 0; j < bosiz;j++) {
				pdir(i,j,0);
			}
		}

	}



}
