/*
 * Draws the game's immediate-mode Unity GUI and holds the board arrays and UI settings it reads.
 * OnGUI runs several times per frame. While showmenu is set it only calls showmainmenu, which
 * picks a screen from menumode. Otherwise it draws labels and icons over the visible board cells,
 * then the in-game buttons, whose handlers change gold, send Photon RPCs or switch back to a menu
 * by setting showmenu and menumode. Switching between online and offline play saves state, flips
 * PhotonNetwork.offlineMode, reloads state and restarts the world map, in that order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Main : MonoBehaviour
{
    /// <summary>
    /// Shown on the main menu as the label "v" followed by this number.
    /// </summary>
    private int version = 18;

    /// <summary>
    /// Each per-cell array is a flattened board with one entry per cell of the bosiz-by-bosiz grid.
    /// </summary>
    private byte[] id = new byte[bosiz * bosiz];
    private byte[] nosols = new byte[bosiz * bosiz];
    private byte[] noord = new byte[bosiz * bosiz];
    private byte[] group = new byte[bosiz * bosiz];
    private byte[] dir = new byte[bosiz * bosiz];
    private byte[] def = new byte[bosiz * bosiz];
    private byte[] build = new byte[bosiz * bosiz];
    private bool[] fow = new bool[bosiz * bosiz];
    private bool[] conq = new bool[bosiz * bosiz];
    private int[] gold = new int[bosiz * bosiz];
    private bool[] waschecked = new bool[bosiz * bosiz];
    public GameObject[] connectsound= new GameObject[7];
    private bool soundon = true;
    List<sols> msols = new List<sols>();
    private int[] nounits = { 1, 5, 5, 1 };
    private int fowsiz = 2;
    private bool fowon = true;
    private int[] nobots = { 3, 4, 5, 6, 5, 6 };
    /// <summary>
    /// Pool of display names; only its length and contents are defined here.
    /// </summary>
    private string[] olbotnames={"Duchess Lilion","The Grey Prince", "Duke Girard","Richard the Pink","Empress Matilda","The Red Knight","King Arthur","Queen Hugolina","Baronetess Alson","Countess Emoni","Dame Sarre","Landgrave Androu","Ancelm the Valiant","Stevyn the Humble","Wymark the Brute","Isotte the Invicible","Madlin the Hawk","Rosemond the Honest","Asher the Kind","Barrett the Insane","Stefanus the Warrior","Ralf the Bear","Selle the Harbinger","Brom the Bold","Droet the Conqueror","Warren of Usher","Lord Gabel","Baron Thom","King Reginalde","Lord Rowan","Grand Duke Odibrand","Lord Hameline","Sir Drust","Sir Gilebertus","Knight Wat","Knight Adelardus","Prince Isembert","Emperor Ingelrandus","King Frank","Warlord Maximus","Zaduc Ironfang","Gill the Dreamer","Sanses the Tyrant","Percivale the Ugly","Emory the Trusted","Foulk the Honest","Teebald the Fearless","Ismanna the Lionheart","Betha the Selfish","Hersent the Fearless","Anna the Jackal","Emlyn Dark","Elianora the Tough","Gromgrund Stareye","Qeegderg Greyfeet","Telve Nightfist","Zhahn Redchewer","Qhug Flatgaze","Oggosz Cragblood","Xeng Grumbledigger","Bhretrar Rumblebrow","Zhoggehn Kragbrace","Dhomchi Stoutstride","Zridden Mudblood","Shed Mukmail","Aalgrel Skullfall","Vun Rockhead","Threang Steelcrusher","Bindem Netherbreath","Bardolph the Clumsy","Gylbarde the Beast","Maiden Anilla","Empress Royce"};
    private int focx = -1;
    public Sprite[] sprite = new Sprite[50];
    private int noplayers=15;
    private int player0=3;
    private GUIContent maxsolcontent = new GUIContent("123(12)");
    private string myrank = "";
    private Rect camrect = new Rect(0f, 0f, 1f, 1f);
    private int goldstart = 1100;
    private int[] beginsprite = { 0, 20, 36 };
    private Color[] randcol = new Color[5];
    private int ainum = 2;
    private int goldmineprod = 10;
    private int stepsperhour = 2;
    private GUIContent timecontent = new GUIContent("time");
    private bool fowoffl = true;

    /// <summary>
    /// Case 0 draws the main screen inline and every other listed menumode hands off to its own
    /// screen method; a menumode with no case draws nothing at all.
    /// </summary>
    private void showmainmenu()
    {
      switch (menumode)
    {
      case (0): 
        GUI.DrawTexture(ScreenRect,menubackground,ScaleMode.StretchToFill);

        GUI.DrawTexture(TitleRect2, rawartitle, ScaleMode.StretchToFill);
        GUI.Label(versionrect, "v" +version, chatstyle);
        // With no Photon connection the else branch only offers Reconnect and the offline toggle.
        if (PhotonNetwork.connected) {
          if (!PhotonNetwork.offlineMode) {
            GUI.Label(InstrRect, "Your rank: "+myrank + " ("+gameswon+" victories)"+instr, txtstle);
          }
          playername = GUI.TextField(namerect, playername, 10, txtstyle);
          if (GUI.Button(PrivButtonRect, "privacy", buttonstyle))
          {
            Application.OpenURL("http://devlog.example/p/privacy-policy.html");
          }
          // umode 0 means no game to resume here, so a single play button is shown; any other
          // value offers resume plus restart or join and choose.
          if (umode == 0)
          {
            if (GUI.Button(PlayButtonRect, playbuttex, menubuttonstyle))
              {
              // menumode 29 is the waiting screen (showwaiting), set before a room is joined so it
              // shows while the join is pending.
              manualdif=true;
                setplayername();
                menumode = 29;
                setrandommapname();
              Debug.Log("unloc "+WorldMap.unlock[WorldMap.curolworld*WorldMap.maxnolandsperworld+landsel]);
                if (PhotonNetwork.offlineMode)
                {
                // The unlock table is flat, with maxnolandsperworld entries per world; with world
                // 2, ten lands per world and landsel 3 the index is 23. A locked land opens its
                // info screen instead of a game.
                if (WorldMap.unlock[WorldMap.curolworld * WorldMap.maxnolandsperworld + landsel] > 0)
                    {
                        PhotonNetwork.JoinRandomRoom();
                    }
                    else
                    {
                        toshowlandinfo();
                    }
                }
                else
                {
                    PhotonNetwork.JoinRandomRoom();
                }

                buttonpushed = true;
                buttonpushed2 = true;
              }
            }
            else
            {
              // The resume label includes the current map name after a line break.
              if (GUI.Button(PlayButtonRect, "resume\n" + mapname, menubuttonstyle))
              {
                  buttonpushed = true;
                  resumegame();
              }
              if (PhotonNetwork.offlineMode)
            {
                if (GUI.Button(PlayButtonRect2, "restart\nmap", buttonstyle))
                {
                    // menumode 34 leads to showareyousure, so a restart always needs a
                    // confirmation first.
                    menumode = 34;
                }
            } else
                { 
                    // Joining a random room clears umode and mapname first, so the next main-menu
                    // pass shows the fresh-game layout.
                    if (GUI.Button(PlayButtonRect5, "join\nrandom", buttonstyle))
                    {
                        setplayername();
                        manualdif = true;
                        setrandommapname();
                        umode = 0;
                        showmenu = true;
                        menumode = 29;
                        mapname = "";
                        PhotonNetwork.JoinRandomRoom();
                    }
                    if (GUI.Button(PlayButtonRect2, "choose", buttonstyle))
                    {
                    manualdif = true;
                    setplayername();
                    // The room list is captured once here; the map list screen (menumode 5) shows
                    // this snapshot.
                    roomlist = PhotonNetwork.GetRoomList();
                    menumode = 5;
                    buttonpushed = true;
                    buttonpushed2 = true;
                    }
                }
            }
          // metanr is set to -1 when switching to online play, which hides this button.
          if (WorldMap.metanr != -1 && GUI.Button(PlayButtonRect7, "world\nmap", buttonstyle))
          {
            toworldmap();
          }
            if (PhotonNetwork.offlineMode) //offline
            {
                // Offline mode draws its own instruction label, with world name and rank, into the
                // same InstrRect that the online branch uses.
                GUI.Label(InstrRect, "Current world: " + WorldMap.olworldnames[WorldMap.curolworld] + "\n\n<color=green>You are playing offline</color>" + "\n\nYour rank: " + myrank + " (" + gameswon + " victories)", txtstle);

                if (GUI.Button(PlayButtonRect6b, "choose\nworld", buttonstyle))
                {
                    prepchooseworld();
                    // prepchooseworld runs before menumode 32 is set, so the world chooser opens
                    // with its data already prepared.
                    menumode = 32;
                }
            }
            else
            {
                GUI.Label(onlinecountrect, "Total players online: " + PhotonNetwork.countOfPlayers, txtstle);
                if (GUI.Button(PlayButtonRect6, "clan", buttonstyle))
                {
                    menumode = 18;
                }
            }
          // showbugbutton also draws the online/offline toggle, so the connected menu gets it
          // through this call.
          showbugbutton();
          // The buy button appears only while userdidbuy is false; product 5 is the "Full version"
          // entry in prodstring and matches didbuy[5].
          if (!userdidbuy())if (GUI.Button(buyrect, "buy", buttonstyle))
            {
              producttobuy = 5;
              menumode = 31;
            }
            if (GUI.Button(chatrect, "about", buttonstyle))
            {
              menumode = 17;
              return;
            }
        }
        else
        {
          GUI.Label(onlinecountrect, connecttxt, txtstle);
          if (GUI.Button(PlayButtonRect, "Reconnect", menubuttonstyle))
          {
            connecttophoton();
            // The label is reset to "Connecting..." after connecttophoton returns.
            connecttxt = "Connecting...";
          }
          showofflinebutton();
        }
          break;
        case (1): 
          showinfoscreen();
          break;
        case (2): 
          showpmscreen();
          break;
        case (5): 
          showmaplistscreen();
          break;
        case (6): 
          showgameoverscreen1();
          break;
        case (7): 
          showchoosemapsize();
          break;
        case (8): 
          showbuildmenu();
          break;
        case (9): 
          showdifscreen();
          break;
        case (10): 
          showhelpcreen();
          break;
           case (12): 
          showgameoverscreen2();
          break;
        case (13): //chatscreen
          showchatscreen();
          break;
        case (14): 
          showseabuildmenu();
          break;
         case (15): 
           showoptionsmenu();
          break;
        case (16): 
          showwatchingscreen();
          break;
         case (17): 
          showaboutscreen();
          break;
         case (18): 
           showclanscreen();
          break;
         case (19): 
          showNEWclanscreen();
          break;
        case (20): 
           showcolorpicker();
           break;
        case (21): 
           showclanscores();
           break;
        case (22): 
          showtreebuildmenu();
          break;
         case (23): 
          showmountainbuildmenu();
          break;
        case (24): 
          showworldmap();
          break;
         case (25): 
          showlandinfo();
          break;
         case (26): 
          showsuperwin();
          break;
         case (27): 
          showjoinclanrequest();
         break;
        case (28): 
          showgenmsg();
         break;
         case (29): 
          showwaiting();
         break;
         case (30): 
          showprevwin();
         break;
         case (31): 
          showbuyscreen();
         break;
         case (32):
          showchooseworld();
        break;
         case (33): 
          showchoosead();
         break;
         case (34): 
          showareyousure();
         break;
         case (35): 
          showresetprogress();
         break;     }
    }

    /// <summary>
    /// Only leaves the Photon room; unlike leaveroom it does no local cleanup.
    /// </summary>
    void doleaveroom()
    {
        PhotonNetwork.LeaveRoom();
    }

    /// <summary>
    /// Tears down local game state before leaving. CancelInvoke stops every method this
    /// MonoBehaviour scheduled with Invoke, so no timer runs after the room is gone. Objects tagged
    /// SOL and bot are destroyed, and menumode returns to the main screen. showmenu is not set
    /// here; the exit button sets it before calling this.
    /// </summary>
    void leaveroom()
    {
        updatedataused();
        CancelInvoke();
        msols=new List<sols>();
        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag("SOL");
        foreach (GameObject go in gos)
        {
            Destroy(go);
        }
        gos = GameObject.FindGameObjectsWithTag("bot");
        foreach (GameObject go in gos)
        {
            Destroy(go);
        }
        PhotonNetwork.LeaveRoom();
        testgame = false;
       menumode = 0;
    }

    int goldmineprice()
    {
        // Price rises by 10 per owned gold mine and is capped at 140: 3 mines cost 40, and 13 or
        // more cost 140.
        return Mathf.Min(10 + 10 * nogoldmines, 140);
    }



    /// <summary>
    /// Looks up the GameObject named "Sharer", sets the body text on its Share component and shares
    /// an image. Find returns null if no object has that name.
    /// </summary>
    void showsharebutton()
    {
      if (GUI.Button(sharerect, sharetexture, buttonstyle))
      { 
        Share sh = GameObject.Find("Sharer").GetComponent<Share>();
        sh.body="RAWAR https://play.google.com/store/apps/details?id=com.garsavan.RAWAR";
        sh.shareimage();
        buttonpushed=true;
      }
    }

    /// <summary>
    /// Compares the stored purchase value for product 5 with myid modulo that product's buy code;
    /// the result is true only on an exact match.
    /// </summary>
    static bool userdidbuy()
    {
        return didbuy[5] == myid % Purchaser.buycodes[5];
    }
    /// <summary>
    /// Toggles between online and offline play and stores the choice in PlayerPrefs under
    /// "wasoffline". Each direction calls savegame while the old offlineMode value is still set and
    /// loadgame after the flag flips, so the two calls run under different modes. Going offline
    /// disconnects first. Going online clears metanr and connects after loading.
    /// </summary>
    void showofflinebutton()
    {
        if (PhotonNetwork.offlineMode)
        {
            if (GUI.Button(offlinerect, "<color=red>play\nonline!</color>", buttonstyle))
            {
                PlayerPrefs.SetInt("wasoffline", 0);
                WorldMap.metanr = -1;
                savegame();
                umode = 0;
                PhotonNetwork.offlineMode = false;
                loadgame();
                connecttophoton();
                worldmap.poststart();
            }
        }
        else
        {
            if (GUI.Button(offlinerect, "<color=green>play offline\nmissions!</color>", buttonstyle))
            {
                PlayerPrefs.SetInt("wasoffline", 1);
                PhotonNetwork.Disconnect();
                savegame();
                umode = 0;
                PhotonNetwork.offlineMode = true;
                loadgame();
                worldmap.poststart();
            }
        }
    }
    void showbugbutton()
    {
        if (GUI.Button(sharerect, "blog", buttonstyle))
        {
            Application.OpenURL("http://devlog.example"); 
        }
        // Players with more than one win see a rating button; everyone else sees the intro video
        // button in the same rect.
        if (gameswon > 1)
        {
            if (GUI.Button(introvidrect, "Rate my game\n(thank you!)", buttonstyle))
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.garsavan.RAWAR");
            }
        } else
        {
            if (GUI.Button(introvidrect, "intro video\n(1 min)", buttonstyle))
            {
                Application.OpenURL("https://www.youtube.com/watch?v=44WjISwMcaA");
            }
        }
        showofflinebutton();
    }

    void OnGUI()
    {
        // A GUI.depth of 2 sets this GUI's draw order relative to other OnGUI scripts with a
        // different depth.
        GUI.depth = 2;
        if (showmenu)
        {
            showmainmenu();
            return;
        }
        if (zoomedin)
        {
          // World position of the screen's bottom-left corner. Visible cells run from there for
          // xnocells by nocells cells, clamped to the board. Example: scr1.x -3.4, xnocells 20 and
          // bosiz 50 give xmin 0 and xmax 16.
          scr1=Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
          xmax=(int)Mathf.Min(scr1.x+xnocells,bosiz);
          ymax=(int)Mathf.Min(scr1.y+nocells,bosiz);
          xmin=(int)Mathf.Max(scr1.x,0);
          ymin=(int)Mathf.Max(scr1.y,0);
            for (int x = xmin; x < xmax; x++)
                for (int y = ymin; y < ymax; y++)
                {
                    di = gid(x, y);
                    int b=gbuild(x, y);
                    int c=gnosols(x, y);
                    // Cells with di above 2 get the full overlay. di 0 gets the sea overlay, and
                    // only when not fogged. di 1 and 2 get nothing.
                    if (di > 2)
                    {
                        wts = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
                        numrect.x = wts.x;
                        // GUI coordinates start at the top left while screen points start at the
                        // bottom left, so y is flipped. Subtracting celsiz moves the rect to the
                        // top of the cell.
                        numrect.y = Screen.height - wts.y - celsiz;
                        if (b==1)
                          {
                            if (!gfow(x,y))
                            {
                              numrect2.x = wts.x + numrect2.width / 2;
                              numrect2.y = Screen.height - wts.y - numrect2.height * 1.5f;
                              GUI.DrawTexture(numrect2,casttexture,ScaleMode.StretchToFill);
                               if (gdef(x,y)!=0 && !gfow(x,y))
                                {
                                  numrect3.x = wts.x + numrect2.width / 2;
                                  numrect3.y = Screen.height - wts.y - numrect2.height * 1.8f;
                                  // The defense bar grows linearly with defense: with divisor 5, a
                                  // defense of 5 is as wide as one column (Screen.width /
                                  // xnocells2). The b==3 bar divides by 20, so it needs four times
                                  // the defense for the same width.
                                  numrect3.width=Screen.width / xnocells2*gdef(x,y) / 5;
                                  GUI.DrawTexture(numrect3,defensetexture,ScaleMode.StretchToFill);
                                }
                              // A clan sign is drawn only when the owner's clan id is nonzero.
                              if (allclanids[di] != 0)
                              {
                                    numrect4.x = wts.x + numrect.width / 8;
                                    numrect4.y = Screen.height - wts.y - numrect.height;
                                    GUI.DrawTexture(numrect4, allclansigns[di], ScaleMode.StretchToFill);
                              }
                            }
                          }
                          else
                          if  (b==2  )
                          {
                             if (!gfow(x,y))
                            {
                              numrect4.x = wts.x + numrect.width / 8;
                              numrect4.y = Screen.height - wts.y - numrect.height;
                              GUI.DrawTexture(numrect4, goldminetexture,  ScaleMode.StretchToFill);
                            }
                          }
                          else
                          if  (b==3 )
                          {
                              if (!gfow(x,y))
                              {
                                numrect2.x = wts.x + numrect2.width / 2;
                                numrect2.y = Screen.height - wts.y - numrect2.height * 1.5f;
                                GUI.DrawTexture(numrect2, defbuildtexture, ScaleMode.StretchToFill);
                                  if (gdef(x,y)!=0 && !gfow(x,y))
                                  {
                                     numrect3.x = wts.x + numrect2.width / 2;
                                      numrect3.y = Screen.height - wts.y - numrect2.height * 1.8f;
                                      numrect3.width = Screen.width / xnocells2 * gdef(x,y) / 20;
                                      GUI.DrawTexture(numrect3, defensetexture, ScaleMode.StretchToFill);
                                  }
                              }
                          }
                          else
                          if (b==4)
                          {
                            // This icon, unlike the others, is drawn without a fog check.
                            numrect2.x = wts.x + numrect2.width / 2;
                            numrect2.y = Screen.height - wts.y - numrect2.height * 1.5f;
                            GUI.DrawTexture(numrect2, landminetexture, ScaleMode.StretchToFill);
                          }
                          else
                          if (b==5)
                        {
                            if (!gfow(x,y))
                            {
                              numrect4.x = wts.x + numrect.width / 8;
                              numrect4.y = Screen.height - wts.y - numrect.height;
                            GUI.DrawTexture(numrect4, shipyardtexture,  ScaleMode.StretchToFill);
                            }
                        }
                          else
                          if (b==7)
                        {
                            if (!gfow(x,y))
                            {
                              numrect2.x = wts.x + numrect2.width / 2;
                              numrect2.y = Screen.height - wts.y - numrect2.height * 1.5f;
                              GUI.DrawTexture(numrect2, misttexture,  ScaleMode.StretchToFill);
                            }
                        }
                          else
                          if (b==8)
                        {
                            if (!gfow(x,y))
                            {
                              numrect2.x = wts.x + numrect2.width / 2;
                              numrect2.y = Screen.height - wts.y - numrect2.height * 1.5f;
                              GUI.DrawTexture(numrect2, canontexture,  ScaleMode.StretchToFill);
                            }
                        }
                        else
                          if (b==9)
                        {
                            if (!gfow(x,y))
                            {
                              numrect2.x = wts.x + numrect2.width / 2;
                              numrect2.y = Screen.height - wts.y - numrect2.height * 1.5f;
                              GUI.DrawTexture(numrect2, minidragontower,  ScaleMode.StretchToFill);
                            }
                        }
                        else 
                        if (b==6)
                        {
                            numrect6.x = wts.x ;
                            numrect6.y = Screen.height - wts.y - numrect6.height*4;
                            // The name label is drawn even on fogged cells; only the marker below
                            // is hidden by fog.
                            GUI.Label(numrect6,Names.names[gnoord(x,y)],namestyle);
                            if (!gfow(x,y))
                            {
                              numrect2.x = wts.x + numrect2.width / 2;
                              numrect2.y = Screen.height - wts.y - numrect2.height * 1.5f;
                              // Values above player0 + noplayers (3 + 15 = 18 with the defaults)
                              // get the flag texture; 18 or below get the star.
                              if (gnoord(x,y) >  player0+noplayers)
                              {
                                GUI.DrawTexture(numrect2, vlaggetje, ScaleMode.StretchToFill);
                              }
                              else 
                              {
                                GUI.DrawTexture(numrect2, sterretje, ScaleMode.StretchToFill);
                              }
                            }
                        }
                        // Arrows are drawn whether or not the cell is fogged.
                        if (gdir(x,y) > 0)
                        {
                            GUI.DrawTexture(numrect, pijl[gdir(x,y)], ScaleMode.StretchToFill);
                        }
                        landtxt = c + "";
                        // The count in parentheses is added only on cells whose di equals umode
                        // and not on b==6 cells. For example, c 12 with gnoord 5 reads "12(5)".
                        if (di == umode && gnoord(x,y) > 0 && b!=6)
                        {
                            landtxt = landtxt +"("+  gnoord(x,y)+")";
                        }
                        GUI.Label(numrect, landtxt, solstyle);
                    } else
                    if (di==0  &&  !gfow(x,y))
                    {
                      wts = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
                      // A sea cell shows an overlay only if it has a count or defense; empty sea
                      // shows just its arrow, if any.
                      if (c > 0 ||    gdef(x,y)>0)
                      {
                        numrect.x = wts.x;
                        numrect.y = Screen.height - wts.y - celsiz;
                        if (gdef(x,y)>0)
                        {
                           numrect4.x = wts.x + numrect.width / 8;
                           numrect4.y = Screen.height - wts.y - numrect.height;
                           GUI.DrawTexture(numrect4, seaminetexture, ScaleMode.StretchToFill);
                           numrect3.x = wts.x + numrect4.width;
                           numrect3.y = Screen.height - wts.y - numrect2.height * 1.8f;
                           numrect3.width = Screen.width / xnocells2 * gdef(x,y) / 5;
                           GUI.DrawTexture(numrect3, defensetexture, ScaleMode.StretchToFill);
                        }
                        numrect5.x =wts.x+numrect5.width*1.5f;
                        numrect5.y=Screen.height - wts.y-numrect5.height*2.5f;
                        // The sprite index is the raw build value, so sprite must hold an entry
                        // for every value b can take.
                        GUI.DrawTexture(numrect5, sprite[b].texture);

                        GUI.Label(numrect, c + "", solstyle);
                      }
                    // wts was computed above for this same cell, so the arrow lines up with it.
                    if (gdir(x,y) > 0)
                      {
                        numrect.x = wts.x;
                        numrect.y = Screen.height - wts.y - celsiz;
                        GUI.DrawTexture(numrect, pijl[gdir(x,y)], ScaleMode.StretchToFill);
                      }

                    }
                  }
        } else
            if (PhotonNetwork.offlineMode)
        {
            // Zoomed out in offline mode, each entry of namelist is centered on the matching nlpos
            // world position; the two lists are read by the same index.
            for (int i = 0; i < namelist.Count; i++)
            {
                wts = Camera.main.WorldToScreenPoint(nlpos[i]);
                numrect6.x = wts.x - numrect6.width / 2;
                numrect6.y = Screen.height - wts.y - numrect6.height / 2;
                GUI.Label(numrect6, namelist[i], namestylezo);
            }
        }
      // The zoom button can only zoom out; when already zoomed out it just records the press.
      if (GUI.Button(zoomoutrect, "zoom", buttonstyle))
      {
        buttonpushed = true;
        buttonpushed2 = true;
        if (zoomedin)
        {
          zoomout();
        }
      }
        showsharebutton();
      if (GUI.Button(chatrect, chattxt, buttonstyle))
      {
        zoomoutchat();       
        buttonpushed = true;
        buttonpushed2 = true;
        showmenu = true;
        menumode = 13;
      }
      if (GUI.Button(menubuttonrect, "exit", buttonstyle))
      {
        buttonpushed = true;
        buttonpushed2 = true;
        showmenu = true;
        // Order matters here: units are retracted while still in the room, leaveroom then clears
        // local objects and leaves, and savegame runs last.
        retractallsols(umode);
        leaveroom();
        savegame();
      }
        if (selx > -1)
        {
            wts = Camera.main.WorldToScreenPoint(new Vector3(selx, sely, 0));
            numrect.x = wts.x;
            // The selection highlight's height offset is Screen.height / nocells, not celsiz.
            numrect.y = Screen.height - wts.y - Screen.height / nocells;
            GUI.DrawTexture(numrect, seltex, ScaleMode.StretchToFill);
          if (showorderbut)
          {
            if (GUI.Button(spybuttonrect, ordersiztxt, buttonstyle))
            {
              buttonpushed = true;
              buttonpushed2 = true;
              // Training size cycles through indexes 0 to 3 of sizes (1, 5, 10, 20) and never
              // reaches the last entry; from index 3 it wraps to 0.
              ordersiz++;
              if (ordersiz >= sizes.Length-1)
              {
                ordersiz = 0;
              }
              setordersiztxt();
            }
          }
          if (showdestroybut)
          {
            // Selling refunds sellprice for the building type. Both RPCs go to PhotonTargets.All,
            // which includes the sender, so every client, this one too, clears the building and
            // its defense. Changing gnoord and the selection happens only locally.
            if (GUI.Button(txtrect12, "sell("+sellprice[gbuild(selx,sely)]+")", buttonstyle))
            {
              cred=cred + sellprice[gbuild(selx,sely)];
              PHOT.RPC("RPCbuild", PhotonTargets.All, selx, sely, (byte)0);
              PHOT.RPC("RPCdef", PhotonTargets.All, selx, sely, (byte)0);
              pnoord(selx,sely,0);
              buttonpushed = true;
              buttonpushed2 = true;
              showdestroybut = false;
              selx=-1;
            }
          }
          if (GUI.Button(pwbuttonrect, movesiztxt, buttonstyle))
          {
            buttonpushed = true;
            buttonpushed2 = true;
            movesiz++;
            // Move size cycles through all five entries, and the last one is shown as "all".
            if (movesiz >= sizes.Length)
            {
              movesiz = 0;
            }
            setmovesiztxt();
          }
          if (GUI.Button(txtrect12, "del arrow", buttonstyle))
          {
            pdir(selx,sely,0);
          }
              // A pending deselect is applied only after this pass has drawn the selection.
              if (dodeselect)
          {
              dodeselect=false;
              selx=-1;
          }
        }
        else
        {
          if (GUI.Button(pwbuttonrect, "info", buttonstyle))
          {
            // PhotonNetwork.room is read before the offline check. In offline mode the text is
            // replaced with "offline".
            if (PhotonNetwork.room.open)
              roomstat = "can be joined";
            else
              roomstat = "can not be joined";
            if (PhotonNetwork.offlineMode)
            {
              roomstat = "offline";
            }
            showmenu = true;
            menumode = 1;
          }
          if (GUI.Button(spybuttonrect, "del -->", buttonstyle))
          {
            // Clears arrows in the xmin..xmax by ymin..ymax window. That window is recomputed only
            // while zoomed in, so when zoomed out the last zoomed-in view is used.
            for (int x = xmin; x < xmax; x++)
              for (int y = ymin; y < ymax; y++)
              {
                pdir(x,y,0);
              }
                buttonpushed=true;
            setmsg(24, "Arrows in view deleted",0,-1,0);
        }
          // The time label shares txtrect12 with the sell and del-arrow buttons and appears only
          // when nothing is selected.
          GUI.Label(txtrect12,timecontent, txtstle);
        }
      if (PhotonNetwork.offlineMode)
      {
        GUI.Label(txtrect, "Gold: " + cred+score, txtstle);
      }
      else
      {
        // Online, the player count from PhotonNetwork.playerList is also added to the end of the
        // gold label.
        GUI.Label(txtrect, "Gold: " + cred +score+PhotonNetwork.playerList.Length , txtstle);

      }
      if (GUI.Button(helprect, "help", buttonstyle))
      {
        buttonpushed = true;
        buttonpushed2 = true;
        starthelp();
      }
        // OnGUI also runs for layout and input events, so the second camera render and the view
        // rectangle are done only on Repaint, once per drawn frame.
        if (Event.current.type.Equals(EventType.Repaint))
        {
            Cam2.Render();
            showviewrect.showrect();
        }

    }

    void setmovesiztxt()
    {
      movesiztxt = "move ";
      // The last index of sizes is shown as "all": movesiz 4 gives "move all" and movesiz 1 gives
      // "move 5".
      if (movesiz==sizes.Length-1)
        movesiztxt+="all";
      else
        movesiztxt+="" + sizes[movesiz];
     }
    void setordersiztxt()
    {
      ordersiztxt = "train ";
      // ordersiz never reaches the last index, so the label always shows a number.
      ordersiztxt+="" + sizes[ordersiz];
    }


    /// <summary>
    /// Index 5, "Full version", is the product the main-menu buy button requests.
    /// </summary>
    string[] prodstring = { "World Two (24 maps)", "World Three (24 medium maps)", "World Four (24 large maps)", "World Five (24 giant maps)", "World Six (24 ultra-giant maps)", "Full version" };
 
    int worldprice = 10;
    int worldupprice = 5;
    /// <summary>
    /// Starting indexes 1 and 2 pick sizes 5 and 10, which matches the starting texts "train 5" and
    /// "move 10".
    /// </summary>
    private int ordersiz=1;
    private int movesiz=2;
    private string ordersiztxt = "train 5";
    private string movesiztxt = "move 10";
    /// <summary>
    /// Shared by the train and move buttons. The last entry acts as "all" for moving and is never
    /// used for training.
    /// </summary>
    int[] sizes = {1,5,10,20,1000};
    private GUIContent chatmsg = new GUIContent();
    private string chatmsgtosend = "Chat";
    private string pmtosend = "";
    private string wptxt = "info";
    private string chattxt = "chat";
    private string roomstat = "unknown";
    /// <summary>
    /// Refund per build value, read by the sell button. It has entries for build values 0 to 10,
    /// and zero entries refund nothing.
    /// </summary>
    private int[] sellprice = { 0, 50, 10, 20, 0, 100, 0, 0, 40, 0, 0 };

    private string[] botprovoketxt = {"I feel provoked.", "I am under attack!", "This means war!!", "I will retaliate!", "WAR!!", "ATTACK!", "I will destroy you!",      "The humans are attacking us!",      "It is advised not to attack bots, human.",      "I saw what you did there, human.",      "GRAAAAWWWW....",      "You are provoking me!",      "I will get you!",      "Lets fight!",      "War! War! War!",      "Do you want to start a war? Cause this is how you start a war!",      "Come on! I'm not attacking you, am I?",      "You make me angry, human!",      "Ok, now you'll get what you're asking for."};
    private int castprice = 150;
    private int lastx=-1;
    private int lasty=-1;
    private float lastxf=-1;
    private float lastyf=-1;
    float tapTime = 0.3f;
    private float minimapsizy=0.3f;
    private float minimapsizx=0.3f;
    private string gameovertxt="";
    private string defeatedstring = "";

    private bool didlikefb=true;
    private int sharereward=10;
    /// <summary>
    /// The plane z = 0 with normal +z, the same plane the cells are placed on (they are drawn at z
    /// 0).
    /// </summary>
    Plane groundplane = new Plane(new Vector3(0, 0, 1), 0);
    Rect zoombutarea= new Rect(0f,0f,150,150);
    private byte curcolid = 3;
    private byte[] tempcolid = new byte[100];
    /// <summary>
    /// Offset of the selected land inside the current world's block of the unlock table.
    /// </summary>
    int landsel=-1;
    private string connecttxt="Connecting...";

    /// <summary>
    /// longrankname, rankname and winsneeded are parallel arrays of eight entries each and are read
    /// by the same rank index.
    /// </summary>
    private string[] longrankname = { "Soldier", "Sergeant", "Lieutenant", "Captain", "Major", "Colonel", "General", "General Star." };
    private string[] rankname = { "Sol.", "Sgt.", "Lt.", "Capt.", "Maj.", "Col.", "Gen.", "Gen*." };
    private int[] winsneeded = { -100, 2, 5, 9, 14, 20, 27, 35 };
    private string newclanname="clanname";
}
