using UnityEngine;

public partial class Main : MonoBehaviour {

	/// <summary>
	/// A group of n units of player u marching from cell (xo,yo) to cell (xm,ym). unittype 0 is
	/// soldiers, 1 ships, 2 a dragon, 3 a mini dragon. It arrives traveltime seconds after t;
	/// moveallsols then resolves it. Visible groups show one sprite per unit, at most maxspr.
	/// </summary>
	public class sols {
		public static GameObject solsprite, shipsprite, dragonsprite, minidragonsprite;
		public static float traveltimesol, traveltimeship, traveltimedragon, traveltimeminidragon;

		const int maxspr = 5;
		// Small offsets inside the cell so that the sprites of one group do not cover each other.
		static readonly float[] spreadx = {0f, -0.22f, 0.22f, -0.11f, 0.11f};
		static readonly float[] spready = {0f, 0.18f, 0.18f, -0.2f, -0.2f};

		public int xm, ym, xo, yo, u, n, unittype;
		public float t, traveltime;
		public GameObject[] sspr;

		public sols(int xm, int ym, int xo, int yo, int u, int n, bool visible, int unittype) {
			this.xm = xm; this.ym = ym; this.xo = xo; this.yo = yo;
			this.u = u; this.n = n; this.unittype = unittype;
			t = Time.time;
			GameObject prefab = solsprite;
			traveltime = traveltimesol;
			if (unittype == 1) { prefab = shipsprite; traveltime = traveltimeship; }
			if (unittype == 2) { prefab = dragonsprite; traveltime = traveltimedragon; }
			if (unittype == 3) { prefab = minidragonsprite; traveltime = traveltimeminidragon; }
			int nospr = 0;
			if (visible && prefab != null) {
				nospr = Mathf.Min(Mathf.Max(n, 0), maxspr);
			}
			sspr = new GameObject[nospr];
			for (int i = 0; i < nospr; i++) {
				sspr[i] = UnityEngine.Object.Instantiate(prefab, spot(i, 0f), Quaternion.identity);
			}
		}

		// Cell (x,y) has its centre at world (x+0.5, y+0.5); sprites sit just in front of the map.
		Vector3 spot(int i, float share) {
			int k = i % maxspr;
			Vector3 from = new Vector3(xo + 0.5f + spreadx[k], yo + 0.5f + spready[k], -1f);
			Vector3 to = new Vector3(xm + 0.5f + spreadx[k], ym + 0.5f + spready[k], -1f);
			return Vector3.Lerp(from, to, share);
		}

		public void movestep() {
			float share = Mathf.Clamp((Time.time - t) / Mathf.Max(traveltime, 0.01f), 0f, 1f);
			for (int i = 0; i < sspr.Length; i++) {
				if (sspr[i] != null) {
					sspr[i].transform.position = spot(i, share);
				}
			}
		}

		public void delsols() {
			for (int i = 0; i < sspr.Length; i++) {
				if (sspr[i] != null) {
					UnityEngine.Object.Destroy(sspr[i]);
				}
			}
			sspr = new GameObject[0];
		}
	}
}
