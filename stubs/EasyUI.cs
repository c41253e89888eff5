// Stand-in for the EasyUI helpers (a small GUI layout library): rects and heights given for a 1600x900 design,
// scaled to the current screen. The library itself is not rebuilt.
using UnityEngine;

namespace EasyUI
{
    public static class Helpers
    {
        public static Rect rect(float x, float y, float w, float h)
        {
            float sx = Screen.width / 1600f, sy = Screen.height / 900f;
            return new Rect(x * sx, y * sy, w * sx, h * sy);
        }

        public static float scaled_pixel_height(float h) => h * Screen.height / 900f;
    }
}
