/*
 * Shows a GUI marker over board cell (fx, fy): in mode 0 an arrow labelled "YOU!" above a panel
 * with the soldier count from m.gnosols and a hint chosen by msgnr, in other modes just the
 * gauntlet texture. Update reprojects the cell through the main camera each frame and moves R,
 * while t, rising 5 per second, drives the sway or slide.
 */
using ExitGames.Client.Photon;
using UnityEngine;

public class ArrowShower : MonoBehaviour
{
	private string hintstring;

	public Texture2D arrow;

	public Texture2D gauntlet;

	public Rect R;

	private Rect R2;

	public int n;

	public GUIStyle S;

	public GUIStyle S2;

	public Main m;

	public int fx;

	public int fy;

	public int mode;

	public int msgnr;

	private float t;

	private float rxorig;

	private float ryorig;

	private int tdist;

	public int dir;

	private void Start()
	{
		rxorig = R.x;
		ryorig = R.y + R.height;
		int fontsiz = 0;
		GUIContent goal = new GUIContent("YOUR GOAL IS TO CONQUER THE MAP!");
		// Grow the font in steps of 2 until the goal line reaches two thirds of the screen width;
		// fontsiz keeps the last size that still fit, or 0 if even size 4 is too wide.
		for (int i = 4; i < 50; i += 2)
		{
			S2.fontSize = i;
			if (S2.CalcSize(goal).x >= 2 * Screen.width / 3)
			{
				break;
			}
			fontsiz = i;
		}
		S2.fontSize = fontsiz;
		R2 = new Rect(R.x, R.y + R.height, 2 * Screen.width / 3, 20f);
		// Height comes from a fixed six-line sample at width 160, not from the live text drawn in
		// OnGUI.
		R2.height = S2.CalcHeight(new GUIContent("x\nYou have 100 soldiers here.\nHold+drag to move them.\n\nYOUR\nx"), 160f);
		// On a 1200-pixel screen x is capped at 400, so the 800-wide panel still ends on screen.
		R2.x = Mathf.Min(R2.x, Screen.width / 3);
		Destroy(gameObject, 12f);
		switch (msgnr)
		{
		case 1:
			hintstring = "<color=red>HINT: Build a shipyard</color>";
			return;
		case 2:
			hintstring = "<color=red>HINT: Trees can be destroyed</color>";
			return;
		default:
			hintstring = "YOUR GOAL IS TO CONQUER THE MAP!";
			return;
		}
	}

	private void OnGUI()
	{
		if (mode != 0)
		{
			GUI.DrawTexture(R, gauntlet);
			return;
		}
		GUI.DrawTexture(R, arrow);
		GUI.Label(R, "YOU!", S);
		GUI.Label(R2, "\nYou have " + n + " soldiers here.\n\n" + hintstring + "\n", S2);
	}

	private void Update()
	{
		// tdist is the horizontal pixel span of one world unit.
		if (Main.selx == fx && Main.sely == fy)
		{
			mode = 2;
			tdist = (int)Mathf.Abs((Camera.main.WorldToScreenPoint(Vector3.zero) - Camera.main.WorldToScreenPoint(Vector3.one)).x);
		}
		if (Input.GetMouseButtonUp(0))
		{
			// Offline without the menu, a release in mode 0 or 1 makes the marker a square a tenth
			// of the screen wide; otherwise the release removes the marker.
			if (mode < 2 && PhotonNetwork.offlineMode && !Main.showmenu)
			{
				mode = 1;
				R.width = Screen.width / 10;
				R.height = Screen.width / 10;
			}
			else
			{
				Destroy(gameObject);
			}
		}
		Vector3 pos;
		if (mode != 0)
		{
			if (mode != 1 && mode != 3 && mode != 4)
			{
				if (mode == 2)
				{
					// Slides from the cell by 10 pixels per unit of t in direction dir (1 up, 2
					// right, 3 down, 4 left) and restarts once t passes tdist / 10, e.g. at about
					// 60 pixels for tdist 64.
					pos = Camera.main.WorldToScreenPoint(new Vector3(fx + 0.6f, fy + 0.4f, 0f));
					if (dir != 1)
					{
						if (dir != 2)
						{
							if (dir != 3)
							{
								if (dir == 4)
								{
									R.x = pos.x - 10f * t;
									R.y = Screen.height - pos.y;
								}
							}
							else
							{
								R.x = pos.x;
								R.y = Screen.height - pos.y + 10f * t;
							}
						}
						else
						{
							R.x = pos.x + 10f * t;
							R.y = Screen.height - pos.y;
						}
					}
					else
					{
						R.x = pos.x;
						R.y = Screen.height - pos.y - 10f * t;
					}
					if (t > tdist / 10)
					{
						t = 0f;
					}
				}
			}
			else
			{
				pos = Camera.main.WorldToScreenPoint(new Vector3(fx + 0.6f, fy + 0.4f, 0f));
				R.x = pos.x + 5f * Mathf.Sin(t);
				R.y = Screen.height - pos.y + 5f * Mathf.Sin(t);
			}
		}
		else
		{
			pos = Camera.main.WorldToScreenPoint(new Vector3(fx + 0.7f, fy + 1f, 0f));
			R.x = pos.x + 5f * Mathf.Sin(t);
			R.y = Screen.height - pos.y;
		}
		t += 5f * Time.deltaTime;
		n = m.gnosols(fx, fy);
	}
}
