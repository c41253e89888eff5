/*
 * Turns mouse and touch input on a square board of bosiz by bosiz cells into cell selection, troop
 * moves, unit orders and camera moves, and also draws several menu screens. Update runs every
 * frame. It advances moving soldiers, then handles the gesture: press records the cell under the
 * pointer in lastx/lasty, a held press may select that cell, a drag either draws move directions
 * cell by cell or scrolls the camera, and release sends a tap to userput and resets the
 * per-gesture flags. userput works in two steps keyed on selx: the first tap selects and describes
 * a cell, and a second tap moves troops, orders units or opens the build menu. Moves, builds and
 * defense changes are sent to every peer through PHOT.RPC.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Main : MonoBehaviour
{
	/// <summary>
	/// Scans every cell and counts those whose owner id equals i.
	/// </summary>
	private int countTers(int i) { int c = 0; for (int x = 0; x < bosiz; x++) for (int y = 0; y < bosiz; y++) if (gid(x, y) == i) c++; return c; }
	/// <summary>
	/// Here i is compared with clan ids, not player ids: counts player-owned cells (id at or above
	/// player0) whose owner belongs to a different clan.
	/// </summary>
	private int countNonClanTers(int i) { int c = 0; for (int x = 0; x < bosiz; x++) for (int y = 0; y < bosiz; y++) { int j = gid(x, y); if (j >= player0 && allclanids[j] != i) c++; } return c; }
	/// <summary>
	/// Counts player-owned cells not owned by i; if i holds 30 of 80 player cells, the result is
	/// 50.
	/// </summary>
	private int checkscore(int i) { int c = 0; for (int x = 0; x < bosiz; x++) for (int y = 0; y < bosiz; y++) { int j = gid(x, y); if (j != i && j >= player0) c++; } return c; }

	public void startmove(int x, int y, int xo, int yo, int i, int siz)
	{
		// The final argument is what stays on the source cell after the group leaves: 12 soldiers
		// sending 5 passes 7.
		PHOT.RPC("RPCstartmove", PhotonTargets.All, x, y, xo, yo, i, siz, gnosols(xo, yo) - siz);
	}
	private bool checkforothercastles(int x, int y, int u)
	{
		bool b = true;
		// Checks the 3x3 block around the cell, the cell included; off-board neighbours are
		// skipped and any castle (build code 1) makes the result false.
		for (int x2 = x - 1; x2 < x + 2; x2++) for (int y2 = y - 1; y2 < y + 2; y2++) if (x2 > -1 && x2 < bosiz && y2 > -1 && y2 < bosiz && gbuild(x2, y2) == 1) b = false;
		return b;
	}
	private void buildcast(int x, int y)
	{
		if (cred >= castprice)
		{
			if (gid(x, y) != umode)
				setmsg(24, "Not your land");
			else
			{
				// Credits are taken only after both the price and the ownership checks have
				// passed.
				cred -= castprice;
				pbuild(x, y, 1);
				PHOT.RPC("RPCbuild", PhotonTargets.All, x, y, (byte)(1));
				// The defense is raised locally first, so the RPC that follows reads the new value
				// and peers receive the same number.
				pdef(x, y, gdef(x, y) + 5);
				PHOT.RPC("RPCdef", PhotonTargets.All, x, y, gdef(x, y));
				// didbuildcast selects which tutorial message userput shows after a swipe.
				didbuildcast = true; closebuildmen();
			}
		}
		else setmsg(1, "");
	}
	private bool isi(int x, int y, int i)
	{
		// Bounds check first, so callers can pass neighbours of edge cells; off-board coordinates
		// give false.
		return (x > -1 && x < bosiz && y > -1 && y < bosiz && gid(x, y) == i);
	}
	public bool isnexttoi(int x, int y, int i)
	{
		return (isi(x - 1, y, i) || isi(x + 1, y, i) || isi(x, y - 1, i) || isi(x, y + 1, i));
	}
	private bool doisnexttogoldmine(int x, int y)
	{
		// A goldmine counts only if its owner id is above 2, so cells with ids 0, 1 or 2 are
		// ignored.
		return (x > -1 && x < bosiz && y > -1 && y < bosiz && gbuild(x, y) == 2 && gid(x, y) > 2);
	}
	public bool isnexttogoldmine(int x, int y)
	{
		// Unlike the castle test, this one also checks the four diagonal neighbours.
		return (doisnexttogoldmine(x - 1, y) || doisnexttogoldmine(x + 1, y) || doisnexttogoldmine(x, y - 1) || doisnexttogoldmine(x, y + 1) || doisnexttogoldmine(x - 1, y - 1) || doisnexttogoldmine(x + 1, y - 1) || doisnexttogoldmine(x - 1, y + 1) || doisnexttogoldmine(x + 1, y + 1));
	}
	private bool doisnexttocastle(int x, int y)
	{
		return (x > -1 && x < bosiz && y > -1 && y < bosiz && gbuild(x, y) == 1 && gid(x, y) > 2);
	}
	public bool isnexttocastle(int x, int y)
	{
		return (doisnexttocastle(x - 1, y) || doisnexttocastle(x + 1, y) || doisnexttocastle(x, y - 1) || doisnexttocastle(x, y + 1));
	}
	private bool doisnexttoownland(int x, int y)
	{
		// A sea cell (id 0) counts as own land when its build field equals umode; for sea cells
		// that field holds the owner.
		return (x > -1 && x < bosiz && y > -1 && y < bosiz && (gid(x, y) == umode || (gid(x, y) == 0 && gbuild(x, y) == umode)));
	}
	private bool isnexttoownland(int x, int y)
	{
		return (doisnexttoownland(x - 1, y) || doisnexttoownland(x + 1, y) || doisnexttoownland(x, y - 1) || doisnexttoownland(x, y + 1));
	}
	private void setseltexture(int x, int y)
	{
		// The build code picks the selection overlay and whether the order button is shown.
		switch (gbuild(x, y))
		{
			case 0: seltex = seltexbuild; showorderbut = false; break;
			case 1: seltex = seltexordersol; showorderbut = true; break;
			case 2: seltex = seltexordersol; showorderbut = true; break;
			case 5: seltex = seltexordership; showorderbut = true; break;
			case 8: seltex = seltexsel; showorderbut = true; break;
			default: seltex = seltexsel; showorderbut = false; break;
		}
		if (gbuild(x, y) > 0 && gid(x, y) == umode && gbuild(x, y) != 3) showdestroybut = false;
		else showdestroybut = false;
		// The ownership overrides run after the switch: foreign cells always get the plain
		// overlay, and owned sea cells get the build overlay.
		if (gid(x, y) != umode) seltex = seltexsel;
		if (gid(x, y) == 0 && gbuild(x, y) == umode) seltex = seltexbuild;
	}
	private void userput(int x, int y, int i)
	{
		if (x > -1 && y > -1 && x < bosiz && y < bosiz)
		{
			// selx == -1 means nothing is selected, so this tap makes the selection.
			if (selx == -1)
			{ // First time pushed
				// The direction is cleared on the tapped cell unless it is an owned cell with a
				// building.
				if (gid(x, y) != umode || gbuild(x, y) == 0) pdir(x, y, 0);
				selx = x; sely = y; focx = x; focy = y;
				setseltexture(x, y);
				if (gid(x, y) == umode)
				{
					// Build codes 8 and 9 set dragon mode; Update then draws no move directions
					// and lets the drag scroll instead.
					if (gbuild(x, y) == 8 || gbuild(x, y) == 9) dragonselected = true;
					if (gbuild(x, y) == 2)
					{
						if (PhotonNetwork.offlineMode) setmsg(24, ggold(x, y) + " gold left.\nTap again to add workers");
						else setmsg(24, "Lots of gold left. Tap again to add workers");
					}
					didselect = true;
					if (didswipe)
					{
						if (!didbuildcast)
						{
							if (gbuild(x, y) == 0)
								setmsg(4, "");
						}
						else if (!didorder && gbuild(x, y) == 1) setmsg(5, "");
					}
				}
				else
				{
					// Foreign cells are described only when fog (gfow) does not cover them.
					if (!gfow(x, y))
					{
						int ii = gid(x, y);
						int j = gbuild(x, y);
						if (ii == 0)
						{
							if (!didswipesea && j == umode && gnosols(x, y) > 0) setmsg(24, "Select, then drag to move ships.");
							if (gdef(x, y) > 0 && j != umode) setmsg(24, "Enemy seawall. Defense=" + gdef(x, y));
							else if (gnosols(x, y) > 0 && j != umode) setmsg(24, "Enemy ships.");
						}
						else
						{
							string own = "Enemy";
							if (myclanid > 0 && myclanid == allclanids[ii]) own = "Ally";
							string claninfo = ""; if (allclanids[ii] > 0) claninfo = " CLAN: " + allclannames[ii];
							switch (j)
							{
								case 0: setmsg(0, "", gnosols(x, y), x, y); break;
								case 1: setmsg(24, own + " castle. Produces soldiers. Defense=" + gdef(x, y) + claninfo); break;
								case 2: setmsg(24, own + " goldmine.Produces gold." + claninfo); break;
								case 3: setmsg(24, own + " Wall. Very strong! Defense=" + gdef(x, y) + claninfo); break;
								case 4: setmsg(24, own + " landmine. DANGER!" + claninfo); break;
								case 5: setmsg(24, own + " shipyard. Builds ships. Defense=0." + claninfo); break;
								// For camps, gnoord tells the two cases apart: a value within the
								// player range marks a player's focus point, anything higher a
								// plain milestone.
								case 6: if (gnoord(x, y) <= player0 + noplayers) setmsg(24, "Enemy camp. This is the focuspoint of " + allnames[gid(x, y)] + "."); else setmsg(24, "Milestone. This is just a landmark on the map."); break;
								case 7: setmsg(24, own + " mist. May or may not hide soldiers." + claninfo); break;
								case 8: setmsg(24, own + " dragon den. Produces dragons." + claninfo); break;
								case 9: setmsg(24, own + " mini dragon tower. Mini dragons are fast and kill 1/2 of all defenses and troops." + claninfo); break;
							}
						}
					}
				}
			}
			else
			{ // Second time pushed
				// Mini dragon towers strike at a distance. An offset of (3,2) has length 3.6 and
				// passes, while (4,1) has length 4.12 and fails. Each strike sends one unit.
				if (gbuild(selx, sely) == 9 && gid(selx, sely) == umode && (selx != x || sely != y))
				{
					int dx = x - selx; int dy = y - sely;
					if (Mathf.Sqrt(dx * dx + dy * dy) < 4.1f)
					{
						if (gnosols(selx, sely) > 0) startmove(x, y, selx, sely, umode, 1);
					}
					else setmsg(24, "Minidragons have range 4");
				}
				else
				{
					// A Manhattan distance of 1 means an orthogonal neighbour, the only step an
					// ordinary group can take.
					if (Mathf.Abs(selx - x) + Mathf.Abs(sely - y) == 1)
					{
						// An owned dragon den never makes a one-cell step; it goes to the
						// distant-target branch instead.
						if (gbuild(selx, sely) != 8 || gid(selx, sely) <= 0)
						{
							// Cells with id 1 or 2 can be neither source nor target of a step.
							if (!(gid(x, y) == 1 || gid(selx, sely) == 1 || gid(x, y) == 2 || gid(selx, sely) == 2))
							{
								if (gid(selx, sely) == umode || (gid(selx, sely) == 0 && gbuild(selx, sely) == umode))
								{
									// The group size is the smaller of the chosen preset
									// sizes[movesiz] and the soldiers on the source cell.
									startmove(x, y, selx, sely, umode, Mathf.Min(sizes[movesiz], gnosols(selx, sely)));
								}
							}
							if (!didswipe)
							{
								setmsg(6, "");
								didswipe = true;
							}
						}
					}
					else
					{
						// A dragon den sends its dragons to any non-adjacent player cell that is
						// not a castle, shipyard or den.
						if (gbuild(selx, sely) == 8 && gid(selx, sely) == umode && (selx != x || sely != y))
						{
							if (gid(x, y) >= player0)
							{
								if (gbuild(x, y) != 1 && gbuild(x, y) != 5 && gbuild(x, y) != 8)
								{
									if (gnosols(selx, sely) > 0) startmove(x, y, selx, sely, umode, Mathf.Min(sizes[movesiz], gnosols(selx, sely)));
								}
								else setmsg(24, "A dragon can not land on a shipyard, dragons den or castle.");
							}
							else setmsg(24, "Dragon can not land there.");
						}
					}
				}
				int j2 = gid(x, y);
				// A second tap on the same cell opens the build menu for empty, sea or id 1/2
				// cells; producing buildings order units instead.
				if (selx == x && sely == y)
				{
					if (j2 == umode || j2 <= 2)
					{
						int j = gbuild(x, y);
						if (j == 0 || j2 == 0 || j2 == 1 || j2 == 2) openbuildmen();
						else if (j == 1 || j == 2 || j == 5 || j == 8 || j == 9) ordersol(x, y, j);
					}
				}
				// The selection stays only while a menu is open, so the build menu still knows its
				// cell.
				if (!showmenu) selx = -1;
			}
		}
	}

	private void ordersol(int x, int y, int b)
	{
		if (x > -1 && y > -1 && x < bosiz && y < bosiz && gid(x, y) == umode)
		{
			// p is the price per unit for each building type. For goldmine workers p is 12, so
			// with 100 credits and a preset of 20, max = min(20, 8) = 8.
			int p = 1;
			switch (b)
			{
				case 1: p = 1; break;
				case 2: p = 12; break;
				case 5: p = 13; break;
				case 8: p = 35; break;
				case 9: p = 25; break;
			}
			int max = Mathf.Min(sizes[ordersiz], cred / p);
			if (b == 2)
			{
				int maxgoldmining;
				if (PhotonNetwork.offlineMode) maxgoldmining = 30; else maxgoldmining = 17;
				// The worker cap is 30 offline and 17 online, minus the workers already ordered;
				// an online mine with 15 takes at most 2 more.
				max = Mathf.Min(maxgoldmining - gnoord(x, y), max);
				nogoldmines += max;
				setscorestring();
				if (max > 0)
				{
					// The production shown is the total worker count plus 4.
					string st = max + " worker(s) added.\nProd=" + (nogoldmines + 4);
					if (PhotonNetwork.offlineMode) st = st + "\nGold left: " + ggold(x, y);
					setmsg(24, st);
				}
				else
				{
					if (gnoord(x, y) == maxgoldmining) setmsg(24, "max: " + maxgoldmining + " workers");
					else setmsg(24, "cost: " + p);
				}
			}
			// A dragon den orders at most one dragon per tap.
			if (b == 8) max = Mathf.Min(1, cred / p);
			// The stored order count is clamped to 255.
			pnoord(x, y, Mathf.Min(255, gnoord(x, y) + max));
			cred -= max * p;
			didorder = true;
		}
	}
	private void scroll()
	{
		if (lastxf != -1)
		{
			// The camera moves by the gap between the previous and the current world pointer
			// positions. Note that offy holds the x coordinate and offx the y coordinate.
			float offy = Camera.main.transform.position.x + lastxf - mousepos.x;
			float offx = Camera.main.transform.position.y + lastyf - mousepos.y;
			// torx is the visible width in cells, worked out from nocells (the visible height) and
			// the screen aspect ratio.
			float torx = nocells * Screen.width / Screen.height;
			// Both axes are clamped so the view stays over the board, with a small margin at each
			// edge.
			offx = Mathf.Max(Mathf.Min((float)bosiz - nocells / 2 + 4, offx), nocells / 2 - 2);
			offy = Mathf.Max(Mathf.Min((float)bosiz - torx / 2 + 2, offy), torx / 2 - 2);
			Camera.main.transform.position = new Vector3(offy, offx, -10);
		}
		// The pointer is sampled again after the camera has moved, ready to serve as the reference
		// for the next frame.
		mousepos = getclickpos();
		lastxf = mousepos.x; lastyf = mousepos.y;
		// Moving more than 20 pixels from the press point marks the gesture as a scroll, and
		// release then does not count it as a tap.
		if (Mathf.Abs(beginscrollx - Input.mousePosition.x) > 20 || Mathf.Abs(beginscrolly - Input.mousePosition.y) > 20) didscroll = true;
	}
	void CheckDoubleTap()
	{
		// The first tap starts a coroutine that reports a single tap after tapTime. A second tap
		// within tapTime reports a double tap and clears tapping, which cancels the single one.
		if (!tapping)
		{
			tapping = true;
			StartCoroutine(CheckForSingleTap());
		}
		if (Time.time - LastTap < tapTime)
		{
			OnDoubleTap();
			tapping = false;
		}
		LastTap = Time.time;
	}
	IEnumerator CheckForSingleTap()
	{
		yield return new WaitForSeconds(tapTime);
		if (tapping)
		{
			OnSingleTap();
			tapping = false;
		}
	}
	void OnDoubleTap()
	{
		if (zoomedin) zoomout();
		else
		{
			mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			zoomin((int)mousepos.x, (int)mousepos.y);
		}
	}
	void OnSingleTap()
	{
		// A single tap zooms in only while zoomed out, with no GUI button having used the press
		// and no touches active; otherwise it just clears buttonpushed2.
		if (!zoomedin && !buttonpushed2 && Input.touchCount == 0)
		{
			mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			zoomin((int)mousepos.x, (int)mousepos.y);
		}
		else buttonpushed2 = false;
	}
	private bool isonminimap()
	{
		// The minimap fills the top-right corner, its size given as fractions of the screen.
		return Input.mousePosition.y > (1f - minimapsizy) * Screen.height && Input.mousePosition.x > (1f - minimapsizx) * Screen.width;
	}
	private void beginhold()
	{
		begholdtime = Time.time;
		// A long press is checked only when nothing is selected; checkhold runs 0.6 s later and
		// needs more than 0.5 s since the press.
		if (selx == -1)
			Invoke("checkhold", 0.6f);
	}
	private void checkhold()
	{
		if (Time.time - begholdtime > 0.5f && !isonminimap() && !showmenu && zoomedin && !didscroll && Input.GetMouseButton(0) && !diddeselect)
		{
			// A hold selects the pressed cell without userput's messages, and didhold keeps the
			// release from also counting as a tap.
			selx = lastx; sely = lasty; setseltexture(selx, sely);
			didhold = true;
		}
	}
	private Vector3 getclickpos()
	{
		Ray camRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		// The pointer ray is intersected with groundplane; if the ray misses, the result is the
		// origin.
		if (groundplane.Raycast(camRay, out float distance)) return camRay.GetPoint(distance);
		return Vector3.zero;
	}

	void Update()
	{
		moveallsols();
		// Gesture handling is skipped while a GUI button has used this press, or while two or more
		// touches are down.
		if (!buttonpushed && Input.touchCount < 2)
		{
			if (Input.GetMouseButton(0) && zoomedin && selx > -1 && !dragonselected && lastx > -1 && !didscroll)
			{
				// Drawing begins only if the press started on the selected cell; once begun,
				// diddrawvector keeps it going.
				if (lastx == selx && lasty == sely || diddrawvector)
				{
					mousepos = getclickpos();
					curx = (int)mousepos.x; cury = (int)mousepos.y;
					// Each segment must reach an orthogonal neighbour of the last cell; diagonal
					// or skipped cells are ignored until the pointer reaches a neighbour.
					if (curx > -1 && curx < bosiz && cury > -1 && cury < bosiz && Mathf.Abs(lastx - curx) + Mathf.Abs(lasty - cury) == 1)
					{
						diddrawvector = true;
						int j = gbuild(lastx, lasty);
						int j2 = gid(lastx, lasty);
						if (!(j2 == 1 || gid(curx, cury) == 1 || j2 == 2 || gid(curx, cury) == 2))
						{
							if (j < 8 || j2 == 0)
							{ //DRAGON CANT MOVE AFTER CASTING CASTLE otherwise moving castle around
								// Direction codes: 1 is +y, 2 is +x, 3 is -y and 4 is -x.
								if (lasty - cury == -1) pdir(lastx, lasty, 1);
								if (lastx - curx == -1) pdir(lastx, lasty, 2);
								if (lasty - cury == 1) pdir(lastx, lasty, 3);
								if (lastx - curx == 1) pdir(lastx, lasty, 4);
							}
							// Because && binds tighter than ||, this autosends from owned
							// non-dragon cells and from owned sea cells.
							if (j2 == umode && (j != 8 && j != 9) || (j2 == 0 && j == umode))
							{
								checkautosend(lastx, lasty, Mathf.Min((int)gnosols(lastx, lasty), 255));
							}
							if (!didswipesea && j2 == 0 && j == umode) didswipesea = true;
							if (selx != -1)
							{
								if (!didswipe) setmsg(12, "");
								didswipe = true;
							}
							// The tip moves forward so the next segment starts from this cell.
							lastx = curx; lasty = cury;
						}
					}
				}
			}
			if (Input.GetMouseButtonDown(0))
			{
				mousepos = getclickpos();
				lastx = (int)mousepos.x; lasty = (int)mousepos.y;
				beginscrollx = (int)Input.mousePosition.x; beginscrolly = (int)Input.mousePosition.y;
				// A press more than one cell from the selection, and outside the bottom GUI strip,
				// clears the selection; an adjacent press keeps it so a move can be made.
				if (!dragonselected && !showmenu && beginscrolly < Screen.height - guih / 3 && Mathf.Abs(selx - lastx) + Mathf.Abs(sely - lasty) > 1) selx = -1;
				beginhold();
			}
			if (Input.GetMouseButtonUp(0))
			{
				if (diddrawvector && didhold) selx = -1;
				if (!isonminimap() && !showmenu)
				{
					if (zoomedin)
					{
						if (!didscroll && !didhold)
						{
							mousepos = getclickpos();
							if (lastx > -1 && lastx < bosiz && lasty > -1 && lasty < bosiz)
								userput(lastx, lasty, umode);
						}
						// A release on another cell clears the selection, except for dragon dens,
						// whose targets are distant cells.
						if (selx != -1 && !showmenu && (lastx != selx || lasty != sely) && gbuild(selx, sely) != 8)
						{
							selx = -1;
							diddeselect = true;
						}
					}
					else if (!didscroll)
					{
						mousepos = getclickpos();
						zoomin((int)mousepos.x, (int)mousepos.y);
					}
				}
			}
			if (Input.GetMouseButton(0) && zoomedin && !showmenu)
			{
				if (isonminimap())
				{
					mousepos = Cam2.ScreenToWorldPoint(Input.mousePosition);
					// Dragging on the minimap moves the main camera to the matching board
					// position.
					camscript.movetonewpos2(new Vector3(mousepos.x, mousepos.y, -10), (int)Camera.main.orthographicSize);
				}
				else
				{
					mousepos = getclickpos();
					// The view scrolls when the pointer is off the selected cell, when a scroll is
					// already under way, or in dragon mode, and never while drawing directions.
					if (selx != (int)mousepos.x || sely != (int)mousepos.y || didscroll || dragonselected)
						if (!diddrawvector) { scroll(); camscript.mode = 0; }
				}
			}
		}
		// This part runs even when a button used the press, so the gesture flags are always reset
		// on release.
		if (Input.GetMouseButtonUp(0))
		{
			Checker.setact();
			lastx = -1; lastxf = -1; mouseisdown = false;
			buttonpushed = false; didscroll = false;
			didhold = false; diddeselect = false; diddrawvector = false;
			if (selx == -1) dragonselected = false;
		}
	}
	private void zoomin(int x, int y)
	{
		float newzoom = 3f * Screen.height / Screen.width;
		camscript.movetonewpos(new Vector3(x, y, -10), newzoom);
		// Mask 511 turns on layers 0 to 8; zooming out uses 255, which hides layer 8.
		Camera.main.cullingMask = 511;// 255 + 256;
	}
	private void zoomout()
	{
		// The orthographic size is chosen to fit the whole board, centred on it.
		float newzoom = (1 + bosiz / 2) * Screen.height / Screen.width;
		camscript.movetonewpos(new Vector3(bosiz / 2, bosiz / 2, -10), newzoom);
		Camera.main.cullingMask = 255;
		selx = -1; zoomedin = false;
	}
	private void zoomoutchat()
	{
		float newzoom = (1 + bosiz / 2) * Screen.height / Screen.width;
		// Same as zooming out, but the view is centred on the board's bottom edge (y = 0).
		camscript.movetonewpos(new Vector3(bosiz / 2, 0, -10), newzoom);
		Camera.main.cullingMask = 255;
		selx = -1; zoomedin = false;
	}
	private void instantzoomout()
	{
		// Same as zooming out, but the camera jumps straight to the target instead of moving
		// there.
		float newzoom = (1 + bosiz / 2) * Screen.height / Screen.width;
		Camera.main.orthographicSize = newzoom;
		Camera.main.transform.position = new Vector3(bosiz / 2, bosiz / 2, -10);
		Camera.main.cullingMask = 255;
		camscript.mode = 0;
		selx = -1; zoomedin = false;
	}
	// PRIVATE MESSAGE CODE//
	public void sendpmbutton(string pmtosend)
	{
		buttonpushed = true; buttonpushed2 = true;
		PhotonPlayer ph = PhotonNetwork.player;
		// The recipient is looked up by network ID; if no match is found, the message goes to the
		// local player.
		for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
		{
			if (PhotonNetwork.playerList[i].ID == allids[msgto])
				ph = PhotonNetwork.playerList[i];
		}
		PHOT.RPC("RPCprivmes", ph, umode, pmtosend);
		showmenu = false; menumode = 0;
	}
	private void showpmscreen()
	{
		GUI.DrawTexture(ScreenRect, menubackground, ScaleMode.StretchToFill);
		GUI.Label(txtrect, "Private message to: " + allnames[msgto], txtstle);
		pmtosend = GUI.TextField(txtrect10, pmtosend);
		if (GUI.Button(txtrect11, "send"))
		{
			sendpmbutton(pmtosend);
			pmtosend = "";
		}
		if (GUI.Button(menubuttonrect, "Close", buttonstyle))
		{
			buttonpushed = true;
			showmenu = false; menumode = 0;
		}
	}
	private int getcurrentdataused()
	{
		// Returns kilobytes (bytes divided by 1000): the stored total plus this session's live
		// counters.
		return (dataused + (int)(PhotonNetwork.networkingPeer.BytesIn + PhotonNetwork.networkingPeer.BytesOut)) / 1000;
	}
	private void updatedataused()
	{
		dataused += (int)(PhotonNetwork.networkingPeer.BytesIn + PhotonNetwork.networkingPeer.BytesOut);
	}
	private void SendEmail()
	{
		string email = "feedback@mail.example";
		string subject = MyEscapeURL("RAWAR");
		string body = MyEscapeURL("Hello Sam,\r\nI want to say this: ");
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}
	private string MyEscapeURL(string url)
	{
		// EscapeURL turns spaces into '+', and '+' is replaced with %20 for the mailto link.
		return WWW.EscapeURL(url).Replace("+", "%20");
	}
	private void showaboutscreen()
	{
		GUI.DrawTexture(ScreenRect, menubackground, ScaleMode.StretchToFill);
		GUILayout.BeginArea(wsrect);
		GUILayout.Label("RAWAR v" + version, txtstle);
		GUILayout.FlexibleSpace();
		GUILayout.Label("Developer: Sam Carter", txtstle);
		GUILayout.Label("Tester: Robin", txtstle);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("mail developer", buttonstyle, GUILayout.Width(Screen.width / 2)))
		{
			SendEmail();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("Approx. data-usage since last start: " + getcurrentdataused() + " kB\n(not counting videoadds)", txtstle);
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
		if (GUI.Button(menubuttonrect, "Close", buttonstyle))
		{
			buttonpushed = true;
			menumode = 0;
		}
	}
	private void joinclan(int i)
	{
		myclanname = allclannames[i];
		myclanid = allclanids[i];
		myclancols = allclansigncols[i];
		myclansign = allclansigns[i];
		myclanwins = allclanwins[i];
		leaderboard.LoadScores(100, "", 2);
		PHOT.RPC("RPCIamwithclan", PhotonTargets.All, umode, myclanid, myclanwins, myclanname, myclancols);
		genmsg = "Your request was accepted!\n\nYou are now with clan " + myclanname;
		// Menu mode 28 shows genmsg as a notice.
		showmenu = true; menumode = 28;
	}
	private void showinfoscreen()
	{
		GUI.DrawTexture(ScreenRect, menubackground, ScaleMode.StretchToFill);
		GUILayout.BeginArea(wsrect);
		GUILayout.Label("Map: " + mapname, txtstle);
		GUILayout.Label("Status: " + roomstat, txtstle);
		GUILayout.Label("Difficulty: " + difficultycontent[difficulty].text, txtstle);
		GUILayout.Label("");
		for (int i = player0; i < player0 + noplayers; i++)
		{
			// allids of -1 or -100 and below are skipped; non-negative ids are shown as humans,
			// and the rest as bots with their credits.
			if (allids[i] != -1 && allids[i] > -100)
			{
				GUILayout.BeginHorizontal();
				GUILayout.Label(sprite[i].texture);
				GUILayout.Label(allnames[i], txtstle);
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				if (allids[i] > -1)
				{
					GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();

					// WITH CLAN
					if (allclanids[i] > 0)
					{
						GUILayout.Label(allclannames[i], txtstle);
						if (allclanids[i] != myclanid)
							if (GUILayout.Button("join clan", buttonstyle))
							{
								// SEND MESSAGE TO CLAN-LEADER
								PHOT.RPC("RPCjoinclanrequest", PhotonTargets.All, umode, i);
								genmsg = "Request to join clan " + allclannames[i] + " sent to user " + allnames[i] + ".";
								menumode = 28;
							}
					}
					if (GUILayout.Button("send msg", buttonstyle))
					{
						// msgto records the chosen player, and sendpmbutton later uses it to find
						// the recipient.
						showmenu = true; menumode = 2; msgto = i; buttonpushed = true; buttonpushed2 = true;
					}
					GUILayout.EndHorizontal();
					GUILayout.Label("Estimated battleforce: " + totnosols[i] + " soldiers.");
				}
				else
				{
					GUILayout.Label("Estimated battleforce: " + totnosols[i] + " soldiers. Resources: " + allbots[i].cred);
				}
			}
		}
		GUILayout.FlexibleSpace();
		GUILayout.Label("Your moving groups: " + nomymovinggroups, txtstle);
		GUILayout.Label("gml:" + goldminesleft + " gl:" + goldleft + " efsp:" + efsurplus, txtstle);
		GUILayout.EndArea();
		if (GUI.Button(menubuttonrect, "Close", buttonstyle))
		{
			buttonpushed = true;
			showmenu = false; menumode = 0;
		}
	}
}
