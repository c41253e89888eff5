using UnityEngine;

/// <summary>
/// On the minimap camera (Cam2): draws the frame of what the main camera sees, as it falls on
/// the minimap's viewport. Main calls showrect from its OnGUI on Repaint.
/// </summary>
public class ShowViewRect : MonoBehaviour {

	public static int bosiz;
	static Texture2D linetex;
	Camera cam2;

	public void showrect() {
		if (cam2 == null) {
			cam2 = GetComponent<Camera>();
		}
		Camera cm = Camera.main;
		if (cam2 == null || cm == null) {
			return;
		}
		if (linetex == null) {
			linetex = new Texture2D(2, 2, TextureFormat.RGB24, false);
			for (int i = 0; i < 4; i++) {
				linetex.SetPixel(i % 2, i / 2, new Color(1f, 1f, 1f));
			}
			linetex.Apply();
			linetex.name = "viewrect";
		}
		// The main camera's view corners in the world, kept on the board and its border.
		Vector3 lo = cm.ScreenToWorldPoint(new Vector3(0f, 0f, 0f));
		Vector3 hi = cm.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
		if (bosiz > 0) {
			lo.x = Mathf.Clamp(lo.x, -1f, bosiz + 1f); lo.y = Mathf.Clamp(lo.y, -1f, bosiz + 1f);
			hi.x = Mathf.Clamp(hi.x, -1f, bosiz + 1f); hi.y = Mathf.Clamp(hi.y, -1f, bosiz + 1f);
		}
		Vector3 p1 = cam2.WorldToScreenPoint(lo);
		Vector3 p2 = cam2.WorldToScreenPoint(hi);
		// Clipped to the minimap's viewport in screen pixels (origin bottom-left).
		Rect v = cam2.rect;
		float vx0 = v.x * Screen.width, vx1 = (v.x + v.width) * Screen.width;
		float vy0 = v.y * Screen.height, vy1 = (v.y + v.height) * Screen.height;
		float x0 = Mathf.Clamp(Mathf.Min(p1.x, p2.x), vx0, vx1), x1 = Mathf.Clamp(Mathf.Max(p1.x, p2.x), vx0, vx1);
		float y0 = Mathf.Clamp(Mathf.Min(p1.y, p2.y), vy0, vy1), y1 = Mathf.Clamp(Mathf.Max(p1.y, p2.y), vy0, vy1);
		if (x1 - x0 < 1f || y1 - y0 < 1f) {
			return;
		}
		// GUI coordinates run down from the top.
		float top = Screen.height - y1, h = y1 - y0, w = x1 - x0;
		float th = Mathf.Max(1f, Screen.height / 300f);
		GUI.DrawTexture(new Rect(x0, top, w, th), linetex);
		GUI.DrawTexture(new Rect(x0, top + h - th, w, th), linetex);
		GUI.DrawTexture(new Rect(x0, top, th, h), linetex);
		GUI.DrawTexture(new Rect(x1 - th, top, th, h), linetex);
	}
}
