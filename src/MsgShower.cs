using UnityEngine;

/// <summary>
/// A message pop-up (msgshower prefab, tag "msg"): shows GC[msgnr] for a few seconds near the
/// top of the screen, and with ismuntje a coin rising from the world point (xmunt, ymunt).
/// </summary>
public class MsgShower : MonoBehaviour {

	public int msgnr;
	public GUIContent[] GC = newcontents();
	public bool ismuntje;
	public float xmunt, ymunt;
	public Texture2D munt;

	GUIStyle msgstyle;
	Rect msgrect, muntrect;
	float rise;

	// Every slot exists, so the code can set texts on the ones the prefab leaves empty.
	static GUIContent[] newcontents() {
		GUIContent[] gc = new GUIContent[26];
		for (int i = 0; i < gc.Length; i++) {
			gc[i] = new GUIContent();
		}
		return gc;
	}

	void Start() {
		Destroy(gameObject, 4f);
		msgrect = new Rect(Screen.width / 8, Screen.height / 8, 3 * Screen.width / 4, Screen.height / 6);
		msgstyle = new GUIStyle(GUIStyle.none);
		msgstyle.fontSize = Mathf.Max(12, Screen.height / 28);
		msgstyle.alignment = TextAnchor.MiddleLeft;
		msgstyle.padding = new RectOffset(Screen.width / 40, Screen.width / 40, 4, 4);
		msgstyle.normal.textColor = new Color(1f, 1f, 1f);
		Texture2D bg = new Texture2D(2, 2, TextureFormat.RGB24, false);
		for (int i = 0; i < 4; i++) {
			bg.SetPixel(i % 2, i / 2, new Color(0.15f, 0.15f, 0.2f));
		}
		bg.Apply();
		bg.name = "msgbox";
		msgstyle.normal.background = bg;
		if (munt == null) {
			GameObject scripts = GameObject.Find("Scripts");
			if (scripts != null && scripts.GetComponent<Main>() != null) {
				munt = scripts.GetComponent<Main>().goldcoin;
			}
		}
		float s = Screen.width / 20;
		muntrect = new Rect(0f, 0f, s, s);
		placemunt();
	}

	void Update() {
		// The coin rises 0.3 cells a second from the tile where the loot was taken, as Diamondshower.
		rise += Time.deltaTime * 0.3f;
		placemunt();
	}

	void placemunt() {
		if (!ismuntje || Camera.main == null) {
			return;
		}
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(xmunt, ymunt + rise, 0f));
		muntrect.x = p.x - muntrect.width / 2;
		muntrect.y = Screen.height - p.y - muntrect.height / 2;
	}

	void OnGUI() {
		GUI.depth = 0;
		if (GC != null && msgnr >= 0 && msgnr < GC.Length && GC[msgnr] != null && msgstyle != null) {
			GUI.Label(msgrect, GC[msgnr], msgstyle);
		}
		if (ismuntje && munt != null && msgstyle != null) {
			GUI.DrawTexture(muntrect, munt, ScaleMode.ScaleToFit);
		}
	}
}
