// Stand-in for the Unity engine (UnityEngine): not rebuilt here; an orthographic camera that maps between world
// and screen pixels (origin bottom-left) and draws nothing (no renderer headless).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();
        public Camera() { all.Add(this); }

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);   // normalised viewport
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }

        // The active, enabled scene camera tagged "MainCamera".
        public static Camera main => all.Find(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera");

        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public float aspect { get { var p = pixelRect; return p.height > 0 ? p.width / p.height : 1; } }
        float PixelsPerUnit => pixelRect.height / (2 * orthographicSize);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position; Vector2 m = pixelRect.center; float k = PixelsPerUnit;
            return new Vector3(m.x + (p.x - c.x) * k, m.y + (p.y - c.y) * k, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position; Vector2 m = pixelRect.center; float k = PixelsPerUnit;
            return new Vector3(c.x + (s.x - m.x) / k, c.y + (s.y - m.y) / k, c.z + s.z);
        }

        public Ray ScreenPointToRay(Vector3 s) => new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), Vector3.forward);

        public void Render() { }
    }
}
