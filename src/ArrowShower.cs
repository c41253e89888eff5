using ExitGames.Client.Photon;
using UnityEngine;

// Token: 0x02000003 RID: 3
public class ArrowShower : MonoBehaviour
{
	// Token: 0x04000005 RID: 5
	private string hintstring;

	// Token: 0x04000006 RID: 6
	public Texture2D arrow;

	// Token: 0x04000007 RID: 7
	public Texture2D gauntlet;

	// Token: 0x04000008 RID: 8
	public Rect R;

	// Token: 0x04000009 RID: 9
	private Rect R2;

	// Token: 0x0400000A RID: 10
	public int n;

	// Token: 0x0400000B RID: 11
	public GUIStyle S;

	// Token: 0x0400000C RID: 12
	public GUIStyle S2;

	// Token: 0x0400000D RID: 13
	public Main m;

	// Token: 0x0400000E RID: 14
	public int fx;

	// Token: 0x0400000F RID: 15
	public int fy;

	// Token: 0x04000010 RID: 16
	public int mode;

	// Token: 0x04000011 RID: 17
	public int msgnr;

	// Token: 0x04000012 RID: 18
	private float t;

	// Token: 0x04000013 RID: 19
	private float rxorig;

	// Token: 0x04000014 RID: 20
	private float ryorig;

	// Token: 0x04000015 RID: 21
	private int tdist;

	// Token: 0x04000016 RID: 22
	public int dir;

	// Token: 0x06000006 RID: 6 RVA: 0x000024C6 File Offset: 0x000006C6
	private void Start()
	{
		// Origin kept for reference; R itself is moved every frame by Update.
		rxorig = R.x;
		ryorig = R.y + R.height;
		int num = 0;
		GUIContent guicontent = new GUIContent("YOUR GOAL IS TO CONQUER THE MAP!");
		// Grow the font in steps of 2 until the goal line reaches two thirds of the screen width;
		// num keeps the last size that still fit, or 0 if even size 4 is too wide.
		for (int i = 4; i < 50; i += 2)
		{
			S2.fontSize = i;
			if (S2.CalcSize(guicontent).x >= (float)(2 * Screen.width / 3))
			{
				break;
			}
			num = i;
		}
		S2.fontSize = num;
		R2 = new Rect(R.x, R.y + R.height, (float)(2 * Screen.width / 3), 20f);
		// Height is measured on a sample of the multi-line label so the hint box fits the text
		// drawn in OnGUI, with the label width fixed at 160.
		R2.height = S2.CalcHeight(new GUIContent("x\nYou have 100 soldiers here.\nHold+drag to move them.\n\nYOUR\nx"), 160f);
		// Keep the hint box from starting past one third of the screen so the two-thirds-wide
		// label stays on screen.
		R2.x = Mathf.Min(R2.x, (float)(Screen.width / 3));
		// The pointer removes itself after 12 seconds even if the player never clicks.
		Destroy(base.gameObject, 12f);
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

	// Token: 0x06000007 RID: 7 RVA: 0x0000260C File Offset: 0x0000080C
	private void OnGUI()
	{
		// Mode 0 draws the arrow and hint text; every other mode draws only the gauntlet.
		int num = mode;
		if (num != 0)
		{
			GUI.DrawTexture(R, gauntlet);
			return;
		}
		GUI.DrawTexture(R, arrow);
		GUI.Label(R, "YOU!", S);
		GUI.Label(R2, string.Concat(new object[]
		{
			"\nYou have ",
			n,
			" soldiers here.\n\n",
			hintstring,
			"\n"
		}), S2);
	}

	// Token: 0x06000008 RID: 8 RVA: 0x000026EC File Offset: 0x000008EC
	private void Update()
	{
		// Once the player has selected the pointed-at tile, switch to the directional swipe
		// animation and measure one world unit in screen pixels for its travel distance.
		if (Main.selx == fx && Main.sely == fy)
		{
			mode = 2;
			tdist = (int)Mathf.Abs((Camera.main.WorldToScreenPoint(Vector3.zero) - Camera.main.WorldToScreenPoint(Vector3.one)).x);
		}
		if (Input.GetMouseButtonUp(0))
		{
			// A click outside the swipe mode, offline and with no menu open, shrinks the pointer
			// to a tenth of the screen width and switches it to the gauntlet; any other click
			// removes it.
			if (mode < 2 && PhotonNetwork.offlineMode && !Main.showmenu)
			{
				mode = 1;
				R.width = (float)(Screen.width / 10);
				R.height = (float)(Screen.width / 10);
			}
			else
			{
				Destroy(base.gameObject);
			}
		}
		int num = mode;
		Vector3 vector;
		if (num != 0)
		{
			if (num != 1 && num != 3 && num != 4)
			{
				if (num == 2)
				{
					// Screen y grows downward in GUI space, so world-to-screen y is flipped
					// against Screen.height.
					vector = Camera.main.WorldToScreenPoint(new Vector3((float)fx + 0.6f, (float)fy + 0.4f, 0f));
					num = dir;
					if (num != 1)
					{
						if (num != 2)
						{
							if (num != 3)
							{
								if (num == 4)
								{
									R.x = vector.x - 10f * t;
									R.y = (float)Screen.height - vector.y;
								}
							}
							else
							{
								R.x = vector.x;
								R.y = (float)Screen.height - vector.y + 10f * t;
							}
						}
						else
						{
							R.x = vector.x + 10f * t;
							R.y = (float)Screen.height - vector.y;
						}
					}
					else
					{
						R.x = vector.x;
						R.y = (float)Screen.height - vector.y - 10f * t;
					}
					// The swipe loops: t runs up to tdist/10 and then restarts, so the hand
					// travels about 10*t pixels in the dir direction before snapping back.
					if (t > (float)(tdist / 10))
					{
						t = 0f;
					}
				}
			}
			else
			{
				vector = Camera.main.WorldToScreenPoint(new Vector3((float)fx + 0.6f, (float)fy + 0.4f, 0f));
				// Modes 1, 3 and 4 bob the hand diagonally over the tile by up to 5 pixels.
				R.x = vector.x + 5f * Mathf.Sin(t);
				R.y = (float)Screen.height - vector.y + 5f * Mathf.Sin(t);
			}
		}
		else
		{
			vector = Camera.main.WorldToScreenPoint(new Vector3((float)fx + 0.7f, (float)fy + 1f, 0f));
			R.x = vector.x + 5f * Mathf.Sin(t);
			R.y = (float)Screen.height - vector.y;
		}
		// t advances 5 units per second independent of frame rate.
		t += 5f * Time.deltaTime;
		// Soldier count is refreshed every frame so the label tracks moves on the tile.
		n = m.gnosols(fx, fy);
	}
}
