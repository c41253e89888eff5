/*
 * Keeps a player's view of a shared tile board in step with the other clients and runs the
 * periodic game logic. The map texture is drawn from per-tile sprites, and tiles next to fogged
 * tiles get darkened edges. DoAI and updatecred reschedule themselves with Invoke, and updatecred
 * calls countsoldiers and FindNextColor every third step. When a player joins, the master client
 * sends it RPCReceiveMap1, RPCReceiveMap2, RPCNextColor (to all) and RPCReceiveClans, and the new
 * player's RPCNextColor assigns its color and starts updatecred. Color ownership is kept in
 * allids: -1 is a free color, -100 a player who left, values between them bots, and other values
 * player IDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Main : MonoBehaviour 
{
    // darkens the edges of a 16x16 tile that borders fogged tiles
    private void drawsemifow(int x, int y)
    {
        // For each of the four neighbours that is fogged, the 5-pixel strip along that side is
        // divided by a mask value, so mask values above 1 darken it; a random choice between two
        // mask variants keeps the edges from looking uniform.
        int which;
        
        // left edge
        if (x > 0 && gfow(x - 1, y)) { 
            which = UnityEngine.Random.Range(0, 2); // picks one of two mask variants

            // Left strip: columns 0..4 of the tile, with mask index px*16+py, so mask row 0 sits
            // on the tile border.
            for (int py = 0; py < 16; py++) {
                for (int px = 0; px < 5; px++) {
                    TexMain.SetPixel(
                        x * 16 + px,
                        y * 16 + py,
                        (TexMain.GetPixel(
                            x * 16 + px,
                            y * 16 + py) / Mask.Mfow[which, px * 16 + py])
                    );
                }
            }
        }
        // top edge
        if (y > 0 && gfow(x, y - 1)) {
            // Top strip: x and y are swapped in the pixel address, so the same mask layout is used
            // turned on its side along rows 0..4.
            which = UnityEngine.Random.Range(0, 2);
            for (int py = 0; py < 16; py++) {
                for (int px = 0; px < 5; px++) {
                    TexMain.SetPixel(
                        x * 16 + py,
                        y * 16 + px,
                        (TexMain.GetPixel(
                            x * 16 + py,
                            y * 16 + px) / Mask.Mfow[which, px * 16 + py])
                    );
                }
            } 
        }
        // right edge
        if (x < bosiz - 1 && gfow(x + 1, y)) {
            // Right strip: columns 11..15, with the mask row mirrored by 4-px, so row 0 again
            // touches the border (px=4 at column 15 uses row 0).
            which = UnityEngine.Random.Range(0, 2);
            for (int py = 0; py < 16; py++) {
                for (int px = 0; px < 5; px++) {
                    TexMain.SetPixel(
                        x * 16 + px + 11,
                        y * 16 + py,
                        (TexMain.GetPixel(
                            x * 16 + px + 11,
                            y * 16 + py) / Mask.Mfow[which, (4 - px) * 16 + py])
                    );
                }
            } 
        }

        // bottom edge
        if (y < bosiz - 1 && gfow(x, y + 1)) {
            // Bottom strip: rows 11..15, mirrored like the right edge and transposed like the top
            // edge.
            which = UnityEngine.Random.Range(0, 2);
            for (int py = 0; py < 16; py++) {
                for (int px = 0; px < 5; px++) {
                    TexMain.SetPixel(
                        x * 16 + py,
                        y * 16 + px + 11,
                        (TexMain.GetPixel(
                            x * 16 + py,
                            y * 16 + px + 11) / Mask.Mfow[which, (4 - px) * 16 + py])
                    );
                }  
            }    
        }
    }
    
    // darkens the edges of an 8x8 tile that borders fogged tiles
    private void drawsemifow8(int x, int y)
    {
        // Same scheme as drawsemifow for 8-pixel tiles, using a 3-pixel strip and the Mfow8 mask,
        // whose index is px*8+py.
        int which;
        if (x > 0 && gfow(x - 1, y)) {
            which = UnityEngine.Random.Range(0, 2);
            for (int py = 0; py < 8; py++) {
                for (int px = 0; px < 3; px++) {
                    TexMain.SetPixel(
                        x * 8 + px,
                        y * 8 + py, 
                        (TexMain.GetPixel(
                            x * 8 + px,
                            y * 8 + py) / Mask.Mfow8[which, px * 8 + py])
                    );
                }
            } 
        }
        // Top strip, transposed as in the 16-pixel version.
        if (y > 0 && gfow(x, y - 1)) {
            which = UnityEngine.Random.Range(0, 2);
            for (int py = 0; py < 8; py++) {
                for (int px = 0; px < 3; px++) {
                    TexMain.SetPixel(
                        x * 8 + py,
                        y * 8 + px, 
                        (TexMain.GetPixel(
                            x * 8 + py,
                            y * 8 + px) / Mask.Mfow8[which, px * 8 + py])
                    );
                }
            }  
        }
        // Right and bottom strips start at offset 5 (8-3), and 2-px mirrors the mask so its row 0
        // sits on the border.
        if (x < bosiz - 1 && gfow(x + 1, y)) {
            which = UnityEngine.Random.Range(0, 2);
            for (int py = 0; py < 8; py++) {
                for (int px = 0; px < 3; px++) {
                    TexMain.SetPixel(
                        x * 8 + px + 5, 
                        y * 8 + py, 
                        (TexMain.GetPixel(
                            x * 8 + px + 5, 
                            y * 8 + py) / Mask.Mfow8[which, (2 - px) * 8 + py])
                    );
                }
            }
        }
        if (y < bosiz - 1 && gfow(x, y + 1)) {
            which = UnityEngine.Random.Range(0, 2);
            for (int py = 0; py < 8; py++) {
                for (int px = 0; px < 3; px++) {
                    TexMain.SetPixel(
                        x * 8 + py,
                        y * 8 + px + 5,
                        (TexMain.GetPixel(
                            x * 8 + py,
                            y * 8 + px + 5) / Mask.Mfow8[which, (2 - px) * 8 + py])
                    );
                }  
            }    
        }
    }

    private void draw(int x, int y, int i, bool immediateapply) // draws the sprite of a tile into the map texture
    {
        // Out-of-board coordinates are ignored. A fogged tile shows fowsprite instead of the
        // sprite for its id.
        if (x > -1 && y > -1 && x < bosiz && y < bosiz) {
            Sprite sprite;
            if (gfow(x, y)) {
                sprite = fowsprite;
            } else {
                sprite = getsprite(i);
            }
            
            // The sprite's whole texture is copied into an 8x8 block, so that texture must hold
            // exactly 64 pixels. The change only shows after TexMain.Apply is called, which RPCput
            // does.
            Color[] colors = sprite.texture.GetPixels();
            TexMain.SetPixels(
                x * 8,
                y * 8,
                8, 
                8,
                colors
            );

            // Only visible tiles get darkened edges; fogged tiles stay fully covered.
            if (!gfow(x, y)) {
                drawsemifow8(x, y);
            }
        }
    } 

    private bool isonboard(int x, int y)
    {
        return x > -1 && y > -1 && x < bosiz && y < bosiz;
    }

    private static bool isindexof(int i, Array a)
    {
        // Bounds check with a null guard, used by the RPC handlers before they index arrays with
        // numbers sent by other clients.
        return a != null && i >= 0 && i < a.Length;
    }

    private void doput(int x, int y, int i, bool third)
    {
        // Stores the new id first so that draw picks the sprite for the new owner.
        pid(x, y, i);
        draw(x, y, i, third);
    }

    private void DoAI()
    {
        // Rescheduled before the master check, so every client keeps the 4-second loop running and
        // does the work in any round where it is master.
        Invoke("DoAI", 4);
        if (PhotonNetwork.isMasterClient) {

            int noleft = 0;
            for (int gs = player0; gs < noplayers + player0; gs++) {
                if (allids[gs] == -1) {
                    noleft++;
                }
            }

            // a bot will now set up a castle somewhere 
            bool found = false;
            int i = 0;
            int xx, yy;
            
            // Up to 100 random tiles are tried until one is found with id above 2 whose color is
            // free (allids -1). The search stops at that first tile even if no castle can be
            // placed there.
            do {
                xx = UnityEngine.Random.Range(0, bosiz);
                yy = UnityEngine.Random.Range(0, bosiz);

                if (gid(xx, yy) > 2 && allids[gid(xx, yy)] == -1) { 
                    found = true;

                    // A castle (build 1) is placed only on an empty tile that checkforothercastles
                    // accepts. It gets +5 defence, and both changes are broadcast.
                    if (checkforothercastles(xx, yy, gid(xx, yy)) && gbuild(xx, yy) == 0) {
                        pbuild(xx, yy, 1);
                        PHOT.RPC("RPCbuild", PhotonTargets.All, xx, yy, gbuild(xx, yy));
                        pdef(xx, yy, gdef(xx, yy) + 5);
                        PHOT.RPC("RPCdef", PhotonTargets.All, xx, yy, gdef(xx, yy));
                    }
                }
                i++;
            } while (!found && i < 100);

            // bot castles order new soldiers
            for (int ti = 0; ti < totalnumberoflands / 20; ti++) {
                // Runs totalnumberoflands/20 rounds, e.g. 200 lands give 10, and each round makes
                // up to 10 random picks looking for a castle of a free color.
                found = false;
                i = 0;
                do {
                    xx = UnityEngine.Random.Range(0, bosiz);
                    yy = UnityEngine.Random.Range(0, bosiz);

                    if (gid(xx, yy) > 2 && allids[gid(xx, yy)] == -1 && gbuild(xx, yy) == 1) {
                        found = true;
                        // Castles holding fewer than 20 soldiers get one soldier on order, which
                        // updatecred later turns into a soldier.
                        if (gnosols(xx, yy) < 20) {
                            pnoord(xx, yy, 1);
                        }
                    }
                    i++;
                } while (!found && i < 10);
            }

            // bots send soldiers to a random neighbouring square
            int dx, dy, noinc;
            // Moves run the same number of rounds. The source must have a free color and a build
            // other than 5.
            for (int ti = 0; ti < totalnumberoflands / 20; ti++) {
                found = false;
                i = 0;
                do {
                    xx = UnityEngine.Random.Range(0, bosiz);
                    yy = UnityEngine.Random.Range(0, bosiz);

                    if (gid(xx, yy) > 2 && gbuild(xx, yy) != 5 && allids[gid(xx, yy)] == -1) {
                        found = true;
                        // One of the four orthogonal directions is picked with equal chance.
                        if (UnityEngine.Random.Range(0, 2) == 0) {
                            dx = 0;
                            if (UnityEngine.Random.Range(0, 2) == 0) {
                                dy = -1;
                            } else {
                                dy = 1;
                            }
                        } else {
                            dy = 0;
                            if (UnityEngine.Random.Range(0, 2) == 0) {
                                dx = -1;
                            } else {
                                dx = 1;
                            }
                        }
                        // The target must be on the board, have id above 2 and have a build other
                        // than 5.
                        if (xx + dx > -1 && xx + dx < bosiz && yy + dy > -1 && yy + dy < bosiz && gid(xx + dx, yy + dy) > 2 && gbuild(xx + dx, yy + dy) != 5) {
                            // Range excludes its upper bound, so a tile with n soldiers sends
                            // 0..n-1 of them, and a tile with a single soldier sends none.
                            noinc = UnityEngine.Random.Range(0, gnosols(xx, yy)); 
                            if (noinc > 0) {
                                startmove(xx + dx, yy + dy, xx, yy, gid(xx, yy), noinc); 
                            }
                        }
                    }
                    i++;
                } while (!found && i < 10);
            }
        }
    }

    private void countsoldiers()
    {
        goldminesleft = 0; 
        goldleft = 0; 
        efsurplus = 0;

        // A fresh array each time, indexed by color. Soldiers in moving groups, on tiles and on
        // order are summed per color.
        totnosols = new int[player0 + noplayers]; // total number of soldiers for each player

        nomymovingsols = 0;
        nomymovinggroups = 0; // number of the local player's moving groups

        int ti, cb, nosol;
        for (int i = 0; i < msols.Count; i++) {
            // Groups of unittype 1 weigh 5 per unit; other groups weigh 1.
            if (msols[i].unittype == 1) {
                totnosols[msols[i].u] += msols[i].n * 5;
            }
            else {
                totnosols[msols[i].u] += msols[i].n;
            }
            if (msols[i].u == umode) {
                nomymovinggroups++;
            }
        }
        for (int i = 0; i < bosiz; i++) {
            for (int j = 0; j < bosiz; j++) {
                ti = gid(i, j);
                cb = gbuild(i, j);
                nosol = gnosols(i, j);
                
                // On tiles with id 0 the code takes the owner from the build field, and those
                // soldiers weigh 5 each.
                if (ti == 0 && nosol > 0) {
                    totnosols[cb] += nosol * 5;
                }

                if (ti > 2) {
                    if (cb == 2) {
                        goldminesleft++; 
                        goldleft += ggold(i, j);
                    }
                    // On build 5 both stationed and ordered soldiers weigh 5. Elsewhere soldiers
                    // weigh 1, and only castles (build 1) add their orders.
                    if (cb == 5) {
                        totnosols[ti] += nosol * 5; 
                        totnosols[ti] += gnoord(i, j) * 5;
                    }
                    else {
                        totnosols[ti] += nosol;
                        if (cb == 1) {
                            totnosols[ti] += gnoord(i, j);
                        }
                    }
                }
            }
        }

        // Sums every color from player0 on, the local color counting negative, so a positive
        // efsurplus means the others hold more soldiers. For example, 300 of mine against 500
        // others gives 200.
        for (int p = player0; p < totnosols.Length; p++) {
            if (p == umode) {
                efsurplus -= totnosols[p];
            } else {
                efsurplus += totnosols[p];
            }
        }

        if (!PhotonNetwork.offlineMode) {
            if (nomymovinggroups > 150) { // too many moving groups congest the network
                // Since this runs every third step, an online player over 150 moving groups first
                // gets a chat warning. If they are still over the limit at the next count, all
                // their arrows are removed and a menu explains why. Dropping to 150 or fewer
                // resets the warning.
                if (didwarn) {
                    removeallarrows();
                    genmsg = "I'm sorry but I had to remove all your arrows.\n\nYou had too many moving groups which causes network congestion.\n\nWhere they moving in circles?"+
                        "\n\nMoving groups: " + nomymovinggroups + " (max 150)\n\n";
                    menumode = 28;
                    showmenu = true;
                    didwarn = false;
                } else {
                    RPCchat("WARNING: You have too many moving troops. Please remove some arrows.", 0);
                    didwarn = true;
                }
            } else {
                didwarn = false;
            }
        }
    }

    private void updatecred() { // main game step: income, troop production, score and game end checks

        // Cancels any pending call so that only one self-scheduling chain runs, since RPCNextColor
        // also schedules this method.
        CancelInvoke("updatecred");
        
        // Base income is 4 gold per step for the local player; on the master, each bot gets
        // 3+difficulty.
        cred += 4;

        if (PhotonNetwork.isMasterClient) {
            for (int ti = 0; ti < allbots.Length; ti++) {
                if (allbots[ti] != null) {
                    allbots[ti].cred += 3 + difficulty; 
                }
            }
        }

        gamestep++;
        privgs++;

        nogoldmines = 0;

        int st;

        for (int x = 0; x < bosiz; x++) {
            for (int y = 0; y < bosiz; y++) {

                // production buildings turn ordered soldiers into soldiers
                if (gnoord(x, y) > 0) {
                    st = gbuild(x, y);

                    // Production rate by building: 1 gives 3 per step, 9 gives 1 per step, 5 gives
                    // 2 every second step, 8 gives 1 every fourth step, counted with privgs.
                    if (st == 1 || st == 9 || (st == 5 && privgs % 2 == 0) || (st == 8 && privgs % 4 == 0)) {
                        // Each client produces for its own color; the master also produces for
                        // colors not held by a player (allids below 0).
                        if (gid(x, y) == umode || (PhotonNetwork.isMasterClient && allids[gid(x, y)] < 0)) {
                            int prod = 0;
                            if (st == 1) {
                                prod = 3;
                            }
                            if (st == 5) {
                                prod = 2;
                            }
                            if (st == 8) {
                                prod = 1;
                            }
                            if (st == 9) {
                                prod = 1;
                            }
                            // Production never exceeds what is on order. For example, a castle
                            // with 2 on order makes 2, and its order drops to 0.
                            prod = Mathf.Min(prod, gnoord(x, y));
                            pnosols(x, y, gnosols(x, y) + prod);
                            PHOT.RPC("RPCsol", PhotonTargets.All, x, y, gnosols(x, y));
                            pnoord(x, y, gnoord(x, y) - prod);
                            checkautosend(x, y, prod);
                        }
                    }
                }

                // gold mines
                if (gbuild(x, y) == 2) { 
                    int i = gid(x, y);

                    if (i == umode) {
                        // Online, the mine's gold store is never checked or reduced. Offline, it
                        // drains by the amount earned, and an empty mine loses its orders and is
                        // turned back into an empty tile for everyone.
                        if (ggold(x, y) > 0 || !PhotonNetwork.offlineMode) {
                            cred += gnoord(x, y);
                            nogoldmines += gnoord(x, y);

                            if (PhotonNetwork.offlineMode) {
                                pgold(x, y, Mathf.Max(0, ggold(x, y) - gnoord(x, y)));
                            }
                        } else {
                            setmsg(24, "Goldmine empty!", 0, -1, 0);

                            pnoord(x, y, 0);
                            PHOT.RPC("RPCbuild", PhotonTargets.All, x, y, (byte)0);
                        }
                    }

                    int dixi = allids[i];

                    // Bot-owned mines pay goldmineprod to the bot, only on the master, which is
                    // where bot gold is kept.
                    if (dixi < -1 && dixi > -100) { // owned by a bot
                        if (PhotonNetwork.isMasterClient) {
                            allbots[i].cred += goldmineprod;
                        }
                    }
                }
            }
        }

        // gold is capped online
        if (cred > 2000 && !PhotonNetwork.offlineMode) {
            setmsg(24, "Gold max reached!", 0, -1, 0);
            cred = 2000;
        }

        // gamestep % 1 is always 0, so the master broadcasts the step to all clients on every
        // step, and RPCtiming derives the day and hour from it.
        if (gamestep % 1 == 0 && PhotonNetwork.isMasterClient) { 
            PHOT.RPC("RPCtiming", PhotonTargets.All, gamestep);
        }

        // Without a clan, enters comes from checkscore. With a clan, it counts lands outside the
        // clan, so clan members share one win condition.
        if (myclanid == 0) {
            enters = checkscore(umode);
            uters = countTers(umode);
        } else {
            enters = countNonClanTers(myclanid);
            uters = countTers(umode);
        }

        setscorestring();

        // the fog of war is lifted when few enemy lands are left
        if(enters < bosiz/2 && !gameover && fowon) {
            // Fog is lifted for good once enters drops below half the board size, e.g. under 20
            // when bosiz is 40.
            fowon = false;
            fow = new bool[bosiz * bosiz];
            redrawmap(0);
        } 

        // A win is counted only once, because gameover is set first.
        if (enters == 0 && !gameover) {
            gameover = true;
            gameswon++;
            PlayerPrefs.SetInt("gameswon3", gameswon);
            myrank = getrank(true);


            if (PhotonNetwork.offlineMode) {
                for (int gi = 0; gi < WorldMap.names.Length; gi++) {
                    if (string.Equals(WorldMap.names[gi], mapname)) {
                        WorldMap.occupID[gi] = 121;
                        WorldMap.occupNAME[gi] = playername;

                        // The stored conquer value only rises: a win at a lower difficulty keeps
                        // any higher earlier value.
                        byte val = (byte)Mathf.Max(difficulty + 1, WorldMap.oldidconquer[WorldMap.curolworld*WorldMap.maxnolandsperworld + gi]);
                        WorldMap.oldidconquer[WorldMap.curolworld*WorldMap.maxnolandsperworld + gi] = val;
                        
                        WorldMap.occupCOL[gi] = val;

                        // Unlocks the next land entry (gi+1) of the current world.
                        WorldMap.unlock[WorldMap.curolworld * WorldMap.maxnolandsperworld + gi + 1] = 1;

                        PHOT.RPC("RPCwin", PhotonTargets.All, umode);

                    }
                }


            } else {
                // Online, a clan member's win is announced as a clan win, and RPCclanwin credits
                // the other members.
                if (myclanid == 0) {
                    leaderboard.LoadScores(100, mapname, 1);
                    PHOT.RPC("RPCwin", PhotonTargets.All, umode);
                } else {
                    myclanwins++;
                    if (!PhotonNetwork.offlineMode) {
                        leaderboard.LoadScores(100, mapname, 1);
                    }
                    PHOT.RPC("RPCclanwin", PhotonTargets.All, umode);
                }
            }
        }

        // Losing all lands leaves the room and resets umode to 0.
        if (uters == 0) { // the local player has lost all lands
            Debug.Log("gameover");

            leaveroom();
            showmenu = true;
            gameover = true;
            menumode = 12;
            umode = 0;
        }

        if (gamestep % 3 == 0 ) {
            countsoldiers();
            FindNextColor();
        }

        if (!gameover) { 
            // No new step is scheduled after the game ends, which stops the loop.
            Invoke("updatecred", 15.1f);
        }

    }

    private void setscorestring()
    { 
        // The shown production matches the income added each step: base 4 plus gold mine orders.
        score = " prod: " + (4 + nogoldmines);
        if (!PhotonNetwork.offlineMode) {
            score += " online: ";
        }
    }

    [PunRPC]
    private void RPCtiming(int g)
    {
        // For example, with stepsperhour at 2, step 100 is 50 hours, which gives day 2 at 2:00.
        gameday = g / stepsperhour / 24; 
        gametime = g / stepsperhour % 24;

        // Night is hours 21..23 and 0..5.
        bool f = gametime < 6 || gametime > 20; // night

        // Offline, fog follows the fowoffl setting instead of the clock.
        if (PhotonNetwork.offlineMode) {
            f = fowoffl; 
        }
        // The map is redrawn only when the fog state actually changes.
        if (f != fowon) {
            fowon = f;
            setfowmap();
            redrawmap(0);
            if (!PhotonNetwork.offlineMode) {
                if (fowon) {
                    setmsg(24, "Night has started", 0, -1, 0);
                } else {
                    setmsg(24, "Day has started", 0, -1, 0);
                }
            }
        }

        if (fowon) {
            timecontent = new GUIContent(" Day " + gameday + "  " + gametime + ":00", moon);
        } else {
            timecontent = new GUIContent(" Day " + gameday + "  " + gametime + ":00", sun);
        }
    }


    [PunRPC]
    private void RPCColorSwitch(int oldcol, int newcol, int uid, string uname) {
        // Both colors are checked against both arrays before any write.
        if (!isindexof(oldcol, allids) || !isindexof(oldcol, allnames) || !isindexof(newcol, allids) || !isindexof(newcol, allnames)) {
            return;
        }
        allids[oldcol] = -1;
        allnames[oldcol] = "";
        allids[newcol] = uid;
        allnames[newcol] = uname;
        // If the new color was the one offered to the next joiner, another is picked.
        if(nextcolor == newcol) {
            FindNextColor();
        }

    }

    [PunRPC]
    private void RPCNextColor(int u, int uid, string uname) {
        if (!isindexof(u, allclanids) || !isindexof(u, allids) || !isindexof(u, allnames)) {
            return;
        }
        // The offered color starts without a clan; RPCReceiveClans and RPCIamwithclan fill it in
        // later.
        allclanids[u] = 0;

        // Only the joining client takes a color; the others just show a join message.
        if (uid == PhotonNetwork.player.ID) {
            Debug.Log("Umode=" + umode + "allids=" + allids[u]);
            // Takes the offered color if it has none yet or its current color belongs to a player.
            // Otherwise it keeps its current color and frees the offered one through
            // RPCColorSwitch.
            if (umode == 0 || allids[umode] > -1) {
                noord = new byte[bosiz * bosiz];
                umode = u; 
                autostarthelp();

                // A color starting with fewer than 6 lands gets at least 10 soldiers on each of
                // them.
                if (countTers(umode) < 6) {
                    for (int gi = 0; gi < bosiz; gi++) {
                        for (int gj = 0; gj < bosiz; gj++) {
                            if (gid(gi, gj) == umode) {
                                // a small starting color gets at least 10 soldiers per land
                                pnosols(gi, gj, Mathf.Max(10, (int)gnosols(gi, gj)));
                                PHOT.RPC("RPCsol", PhotonTargets.All, gi, gj, gnosols(gi, gj));
                            }
                        }
                    }
                }

            } else {
                focusonmycolor( false );
                PHOT.RPC("RPCColorSwitch", PhotonTargets.All, u, umode, uid, uname);
            }

            setfowmap();
            redrawmap(0);

            // Starts this client's game step loop 16 seconds after joining.
            Invoke("updatecred", 16f);

        } else {
            setmsg(11, uname, u, -1, 0);
        }

        // Records the joiner under the color it actually took: umode on the joining client, u on
        // the others.
        if (uid == PhotonNetwork.player.ID) {
            allids[umode] = uid;
            allnames[umode] = uname; 

            if (menumode != 10) {
                menumode = 0;
                showmenu = false;
            }
        } else {
            allids[u] = uid; 
            allnames[u] = uname;
        }
        
        FindNextColor();
    }

    [PunRPC]
    private void RPCretractallsols(int u)
    { 
    }

    [PunRPC]
    private void RPCReceiveClans(int[] cid, int[] cwin, string[] cname, byte[][] csign) {
        // The received arrays replace the local ones. Signs are generated only for slots with a
        // clan id above 0, looping up to the shortest of the three arrays.
        allclanids = cid;
        allclanwins = cwin;
        allclannames = cname;
        allclansigncols = csign;
        for (int msgn = 0; msgn < csign.Length && msgn < cid.Length && msgn < allclansigns.Length; msgn++) {
            if (cid[msgn] > 0) {
                allclansigns[msgn] = generateclansign(csign[msgn]);
            }
        }
        if (myclanid > 0) {
            int nop = 0; // players of my clan in this room
            for (int msgn = 0; msgn < allclanids.Length; msgn++) {
                if (allclanids[msgn] == myclanid) {
                    nop++;
                }
                
            }
            // More than four colors of this clan in the room makes this client leave. Otherwise it
            // broadcasts its own clan data for its color.
            if (nop > 4) {
                setmsg(24, "Your clan has too many players there. Max=4. Sorry.", 0, -1, 0);
                leaveroom();
            } else {
                PHOT.RPC("RPCIamwithclan", PhotonTargets.All, umode, myclanid, myclanwins, myclanname, myclancols);
            }
        }
    }

    [PunRPC]
    private void RPCIamwithclan(int pnum, int cid, int cwin, string cname, byte[] csign) {
        Debug.Log("receiving new claninfo");
        // Every target array is bounds-checked before the slot for pnum is filled.
        if (!isindexof(pnum, allclanids) || !isindexof(pnum, allclanwins) || !isindexof(pnum, allclannames) || !isindexof(pnum, allclansigns) || !isindexof(pnum, allclansigncols)) {
            return;
        }
        allclanids[pnum] = cid; 
        allclanwins[pnum] = cwin;
        allclannames[pnum] = cname;
        allclansigns[pnum] = generateclansign(csign);
        allclansigncols[pnum] = csign;
    }

    [PunRPC]
    private void RPCReceiveMap1(int bs, byte[] i, byte[] s, int gs)
    {
        bosiz = bs;
        gamestep = gs;
        gameday = gamestep / stepsperhour / 24;
        gametime = gamestep / stepsperhour % 24;
        // id and nosols are assigned after restartgame, so the master's arrays replace whatever
        // restartgame set up for them.
        restartgame(umode == 0);

        id = i;
        nosols = s;

    }

    private void copythebots()
    {
        // Difficulty is the number of bot colors minus 3, e.g. 4 bots give 1. This must be set
        // before the bots are created below.
        difficulty = -3;
        for (int i = 0; i < allids.Length; i++) {
            if (allids[i] < -1 && allids[i] > -100) {
                difficulty++;
            }
        }
        for (int i = 0; i < allids.Length; i++) {
            if (allids[i] < -1 && allids[i] > -100) {
                doaddbot(i, allnames[i],"",0, false);
            }
        }
    }

    [PunRPC]
    private void RPCReceiveMap2(byte[] d, byte[] b, string[] n, int[] uids, bool f) {
        def = d;
        build = b; 
        allnames = n;
        allids = uids;
        // Local bot objects are rebuilt from the received allids, so every client holds the same
        // bots.
        copythebots();
        fowon = f;
    }

    [PunRPC]
    private void RPCwin(int u) {
        // u is checked before it indexes sprite and allnames.
        if (!isindexof(u, sprite) || !isindexof(u, allnames)) {
            return;
        }
        winnercolor = sprite[u].texture;
        // Offline winners get 500 gold, and the defeated list names the bot of every color with
        // allids below -1.
        if (PhotonNetwork.offlineMode) {
            cred = 500;
            gameovertxt = "You conquered " + mapname + "\nat difficulty" + difficultycontent[difficulty].text + "!";
            defeatedstring = "You defeated:";
            for (int i = 0; i < player0 + noplayers; i++) {
                if (allids[i] < -1) {
                    defeatedstring += "\n" + allbots[i].botname;
                }
            }
        } else {
            gameovertxt = allnames[u] + " has won the game";
        }

        // The master closes the room so no one can join a finished game.
        if (PhotonNetwork.isMasterClient) {
            PhotonNetwork.room.open = false;
        }

        leaveroom();
        showmenu = true;
        menumode = 6;
        umode = 0;

        // Saves after all the game-over state has been set.
        savegame();
    }

    [PunRPC]
    private void RPCclanwin(int u)
    {
        if (!isindexof(u, allclanids) || !isindexof(u, allclansigns) || !isindexof(u, allclannames)) {
            return;
        }
        // umode != u leaves out the winning color itself, which already counted its win in
        // updatecred; other members of the clan count it here.
        if (allclanids[u] == myclanid && umode != u) {
            gameswon++;
            PlayerPrefs.SetInt("gameswon3", gameswon);
            myrank = getrank(true);
            myclanwins++;
        }
        winnercolor = allclansigns[u];
        gameovertxt = "Clan victory!\n" + allclannames[u] + " has won the game!";
        if (PhotonNetwork.isMasterClient) {
            PhotonNetwork.room.open = false;
        }
        leaveroom();
        showmenu = true;
        menumode = 6;
        umode = 0;
    }

    [PunRPC]
    private void RPCput(int x, int y, int i)
    {
        if (!isonboard(x, y)) {
            return;
        }
        doput(x, y, i, true);
        // Tiles taken by other colors become visible to this player.
        if (gid(x, y) != umode) {
            unsetfow(x, y);
        }
        // Uploads the pixels that draw wrote to the texture.
        TexMain.Apply();
    }

    [PunRPC]
    private void RPCsol(int x, int y, byte i)
    {
        if (!isonboard(x, y)) {
            return;
        }
        pnosols(x, y, i);
    }

    [PunRPC]
    private void RPCdef(int x, int y, byte i)
    {
        if (!isonboard(x, y)) {
            return;
        }
        pdef(x, y, i);
    }


    [PunRPC]
    private void RPCGetMyGold(int u, int c)
    {
        if (u == umode) {
            cred += c;
            setmsg(24, "You plundered a rich player! Gold+" + c, 0, -1, 0);
        }
    }

    [PunRPC]
    private void RPCDestroy(int x, int y, byte i, int oldid, int newid)
    {
        if (!isonboard(x, y)) {
            return;
        }
        // a rich player loses part of the gold to the one who destroyed the building
        if (oldid == umode && cred > 1000) {
            // A player holding over 1000 gold loses part of it. The destroyer gets 10%, while the
            // owner loses 10%, 15% above 5000 or 20% above 10000; for example, 6000 gold gives 600
            // to the destroyer and costs 900.
            int bonus = cred / 10;
            PHOT.RPC("RPCGetMyGold", PhotonTargets.All, newid, bonus);

            float f = 1.0f;

            if (cred > 5000) {
                f = 1.5f;
            }

            if (cred > 10000) {
                f = 2f;
            }

            setmsg(24, "Your building got plundered!!! Gold -" + (int)(bonus*f), 0, -1, 0);
            cred -= (int)(bonus*f);
        }

        pbuild(x, y, i);
    }

    [PunRPC]
    private void RPCbuild(int x, int y, byte i) {
        if (!isonboard(x, y)) {
            return;
        }
        pbuild(x, y, i);
    }

    public void doprovoke(int x, int y, int i, int dixy) {
        // Points the bot at the attack site and at the attacker, rebuilds its hot map and sends
        // 3+3*difficulty soldiers.
        allbots[dixy].mfocx = x;
        allbots[dixy].mfocy = y;
        allbots[dixy].provoker = i;
        allbots[dixy].sethotmap();

        allbots[dixy].movesomesols(3 + difficulty * 3);
    }


    [PunRPC]
    private void RPCstartmove(int x, int y, int xo, int yo, int i, int siz, int newnosols) 
    {
        // xo,yo is the source and x,y the target; the source is set to newnosols, the soldiers
        // left behind.
        if (!isonboard(x, y) || !isonboard(xo, yo) || !isindexof(i, allids)) {
            return;
        }
        int bxy = gbuild(x, y);
        int bxoyo = gbuild(xo, yo);
        int idxy = gid(x, y);

        if (gid(xo, yo) != 0) {
            // Groups sent from an owned build 8 or 9 have unittype 2 or 3 (build-6) and are always
            // shown.
            if (bxoyo == 8||bxoyo == 9) {
                pnosols(xo, yo, newnosols);
                msols.Add(new sols(x, y, xo, yo, i, siz, true, bxoyo - 6));
                return;
            }
        }

        // Groups from an id-0 tile or from build 5 have unittype 1, which countsoldiers weighs 5
        // per unit. They are shown only if the source is not fogged.
        if (gid(xo, yo) == 0 || bxoyo == 5) {
            pnosols(xo, yo, newnosols);
            msols.Add(new sols(x, y, xo, yo, i, siz, !gfow(xo, yo), 1)); 
        } else if (idxy != 0) {
            // A normal group is added unless it moves onto its own color's build 5 or a build
            // above 7. A normal move onto an id-0 tile adds nothing and leaves the source count
            // unchanged.
            if (idxy != i || (bxy != 5 && bxy <= 7)) {
                pnosols(xo, yo, newnosols);
                msols.Add(new sols(x, y, xo, yo, i, siz, !gfow(xo, yo), 0));
            }
        }

        // a bot that is attacked may get provoked
        if (PhotonNetwork.isMasterClient) {
            // On id-0 tiles the owner is taken from the build field, as in countsoldiers.
            if (idxy == 0) {
                idxy = bxy;
            }
            // Only bot colors react, and never to their own moves.
            if (isindexof(idxy, allids) && isindexof(idxy, allbots) && allids[idxy] < -1 && allids[idxy] > -100 && allbots[idxy] != null && idxy != i) {
                // A bot with provokecount above 0 is provoked with chance 1 in 6-difficulty, e.g.
                // 1 in 5 at difficulty 1. It is sent after the attacker only if it had no provoker
                // yet, and chats 1 time in 10, or always offline when the attacker is a player.
                if (allbots[idxy].provokecount > 0 && UnityEngine.Random.Range(0, 6 - difficulty) == 0) {
                    if (allbots[idxy].provoker == 0) {
                        doprovoke(x, y, i, idxy);
                        if (UnityEngine.Random.Range(0, 10) == 0 || (PhotonNetwork.offlineMode && allids[i] > 0)) {
                            PHOT.RPC("RPCchat", PhotonTargets.All, allnames[idxy] + ": " + botprovoketxt[UnityEngine.Random.Range(0, botprovoketxt.Length)], 0);
                        }
                    }
                    allbots[idxy].provoker = i;
                }
                // Each attack raises provokecount by 4+difficulty, capped at 30, and moves the
                // bot's focus to the attacked tile.
                allbots[idxy].provokecount = Mathf.Min(allbots[idxy].provokecount + 4 + difficulty, 30);
                allbots[idxy].mfocx = x;
                allbots[idxy].mfocy = y;
                if (allbots[idxy].provoker != 0) {
                    allbots[idxy].provoker = i;
                }
            }
        }
    }

    [PunRPC]
    private void RPCjoinmyclan(int req, int u)
    {
        // Only the addressed client acts; RPCjoinclanrequest below follows the same pattern.
        if (umode == req) {
            joinclan(u);
        }
    }

    [PunRPC]
    private void RPCjoinclanrequest(int req, int u)
    {
        if (umode == u) {
            requester = req;
            showmenu = true;
            menumode = 27;
        }
    }

    [PunRPC]
    private void RPCchat(string msg, int u) {
        // The chat line is always stored; the pop-up and red marker are skipped while menu 13 is
        // open.
        if (menumode != 13) {
            setmsg(23, msg, u, -1, 0);
            chattxt = "<color=red>chat</color>";
        }
        chatlist.Add(msg);
    }

    private void removesolsprites(int i, int nkilled) {
        // The nkilled argument is recomputed: sprites beyond the group's count are destroyed from
        // the front of the array. For example, 5 sprites with n=3 lose the first 2.
        if (msols[i].n < msols[i].sspr.Length) {
            nkilled = msols[i].sspr.Length - msols[i].n;
            for (int ia = 0; ia < nkilled; ia++) {
                Destroy(msols[i].sspr[ia]);
            }
            // A group with no sprites left is removed from msols. Callers notice this when the
            // list count shrinks.
            if (nkilled < msols[i].sspr.Length) {
                GameObject[] spr = new GameObject[msols[i].sspr.Length - nkilled];
                for (int ia = 0; ia < spr.Length; ia++) {
                    spr[ia] = msols[i].sspr[ia + nkilled];
                }
                msols[i].sspr = spr;
            } else {
                msols.Remove(msols[i]);
            }
        }
    }

    [PunRPC]
    private void RPCkillmovingsols(int x, int y, int xm, int ym, int no) {
        // no soldiers are taken from groups at xo,yo == xm,ym in list order until no is used up.
        for (int i = 0; i < msols.Count; i++) {
            if (no > 0 && msols[i].xo == xm && msols[i].yo == ym) {
                int nokilled;
                if (no >= msols[i].n) {
                    nokilled = msols[i].n;
                    no -= msols[i].n;
                    msols[i].n = 0;
                } else {
                    nokilled = no;
                    msols[i].n -= no;
                    no = 0; 
                }
                // When a group is removed, the index steps back so the next group is not skipped.
                int groups = msols.Count;
                removesolsprites(i, nokilled);
                if (msols.Count < groups) i--;
            }
        }
    }

    [PunRPC]
    private void RPCbomb(int x, int y, int effectiveness)
    {
        // The explosion sits at the tile centre and is destroyed after 2 seconds, whether or not
        // anything is hit.
        GameObject exp = GameObject.Instantiate(explosion, new Vector3(x + 0.5f, y + 0.5f, 1), Quaternion.identity);
        Destroy(exp, 2);
        if (effectiveness > 0 && isonboard(x, y)) {
            if (gdef(x, y) != 0) {
                // Defence is halved; effectiveness is the percentage of soldiers kept, e.g. 30
                // leaves 6 of 20.
                pdef(x, y, (byte)(gdef(x, y) / 2));
            }

            pnosols(x, y, gnosols(x, y) * effectiveness / 100);

            // moving groups on the bombed square are hit as well
            for (int i = 0; i < msols.Count; i++) {
                int groups = msols.Count;
                // Only unittypes 0 and 1 are hit, both at their xo,yo and at their xm,ym.
                if (msols[i].unittype < 2) {

                    if (msols[i].xo == x && msols[i].yo == y) {
                        int left = msols[i].n * effectiveness / 100;
                        int killed = msols[i].n - left;
                        msols[i].n = left;
                        removesolsprites(i, killed);
                    }
                    // a group wiped out above is gone from the list
                    if (msols.Count < groups) { i--; continue; }

                    if (msols[i].xm == x && msols[i].ym == y) {
                        int left = msols[i].n * effectiveness / 100; 
                        int killed = msols[i].n - left;
                        msols[i].n = left;
                        removesolsprites(i, killed);
                    }
                    // The second check covers a group wiped out by the xm,ym hit.
                    if (msols.Count < groups) i--;
                }
            }
        }
    }

    [PunRPC]
    private void RPCprivmes(int from, string msg) {
        // Messages from an unknown color index are ignored.
        if (!isindexof(from, allnames)) {
            return;
        }
        setmsg(23, msg + "<color=red>(private msg)</color>", from, -1, 0);
        chatlist.Add("<color=red>private</color>" + allnames[from] + ": " + msg);
    }

    // picks a free color for the next joining player and opens or closes the room
    private void FindNextColor(bool isbot = false) {
        nextcolor = -1;
        int i;
        // Makes up to 2*noplayers random picks among free colors holding more than one land, so a
        // free color can be missed by chance.
        for (int ii = 0; ii < noplayers * 2; ii++) {
            if (nextcolor == -1) {
                i = UnityEngine.Random.Range(player0, player0 + noplayers);
                if (allids[i] == -1 && countTers(i) > 1) {
                    nextcolor = i;
                }
            }
        }
        // Human joiners may also take over colors of players who left (-100); bots may not.
        if (!isbot) {
            // colors of players that left
            for (int ii = 0; ii < noplayers * 2; ii++) {
                if (nextcolor == -1) {
                    i = UnityEngine.Random.Range(player0, player0 + noplayers);
                    if (allids[i] == -100 && countTers(i) > 1) {
                        nextcolor = i;
                    }
                }
            }
        }
        // The master keeps the room open only while a color is available.
        if (nextcolor == -1) {
            if (PhotonNetwork.isMasterClient) {
                PhotonNetwork.room.open = false; 
            }
        }
        else {
            if (PhotonNetwork.isMasterClient) {
                PhotonNetwork.room.open = true;
            }
        }
    }

    // the map is sent to a new player in batches
    private void sendbatch1() {
        // np is the player set in OnPhotonPlayerConnected; only the sends to np go to that player
        // alone, while RPCNextColor goes to all.
        PHOT.RPC("RPCReceiveMap2", np, def, build, allnames, allids, fowon);
    }

    private void sendbatch2() {
        PHOT.RPC("RPCNextColor", PhotonTargets.All, nextcolor, np.ID, np.name);
    }

    private void sendbatch3() {
        PHOT.RPC("RPCReceiveClans", np, allclanids, allclanwins, allclannames, allclansigncols);
    }

    private void OnDisconnectedFromPhoton()
    {
        showmenu = true;
        menumode = 0;
        connecttxt = "Disconnected...";
        // Groups are retracted and the room is left only if the client was still in a room.
        if (PhotonNetwork.inRoom) {
            retractallsols(umode);
            leaveroom();
        }
    }

    private void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        if (PhotonNetwork.isMasterClient) {
            np = newPlayer;
            // The board size, ids, soldiers and step go first, then defence, buildings and
            // players, then the color offer and the clan data.
            PHOT.RPC("RPCReceiveMap1", newPlayer, bosiz, id, nosols, gamestep);
            sendbatch1();
            sendbatch2();
            sendbatch3();
        }
    }

    private void OnConnectionFail(DisconnectCause cause)
    {
        showmenu = true;
        menumode = 0;
        connecttxt = "Disconnected: " + cause.ToString();
    }

    private void OnPhotonJoinRoomFailed()
    {
        showmenu = true;
        menumode = 0;
        setmsg(23, "Failed to connect to map. Try again in 60 seconds.", 0, -1, 0);
    }

    private void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        showmenu = true;
        menumode = 0;
        connecttxt = "Could not connect: " + cause.ToString();
    }

    private void OnPhotonPlayerDisconnected(PhotonPlayer oldplayer)
    {
        // Marked -100 so that FindNextColor can offer the color to a later human joiner.
        for (int i = player0; i < player0 + noplayers; i++) {
            if (allids[i] == oldplayer.ID) {
                allnames[i] = "Player left";
                allids[i] = -100;
                allclanids[i] = 0;
            }
        }
        if (PhotonNetwork.isMasterClient) {
            FindNextColor();
        }
    }

    private void resetplayerlist()
    {
        for (int i = 0; i < allnames.Length; i++) {
            allnames[i] = "";
        }
        for (int i = 0; i < allids.Length; i++) {
            allids[i] = -1;
        }
        // Done after the clearing loops so the local player's entry survives.
        allnames[umode] = PhotonNetwork.playerName;
        allids[umode] = PhotonNetwork.player.ID;
        for (int m = 0; m < allclannames.Length; m++) {
            allclannames[m] = "";
        } 
    }

    private void OnCreatedRoom() {
        // A new game takes player0 and, depending on manualdif, either opens the difficulty menu
        // or starts at difficulty 0 with bots.
        if (umode == 0) {
            umode = player0;
            resetplayerlist();
            restartgame(true);

            if (manualdif) {
                showmenu = true;
                menumode = 9;
            } else {
                difficulty = 0;
                addbots(true);
                autostarthelp();
            }

        } else {
            // A player who already has a color keeps it when the room is recreated.
            resetplayerlist();
            restartgame(false);
            addbots(false);
            focusonmycolor(false);
        }

        countTers(umode);
        // The local clan data is written under the local color so that RPCReceiveClans can later
        // send it to joiners.
        allclannames[umode] = myclanname;
        allclansigns[umode] = myclansign;
        allclansigncols[umode] = myclancols;
        allclanwins[umode] = myclanwins;
        allclanids[umode] = myclanid;
        setnamelist();
    } 

    private void OnJoinedRoom() { 
    
    
    }

}
