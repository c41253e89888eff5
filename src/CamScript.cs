using UnityEngine;


/// <summary>
/// Pinch-zooms and pans the orthographic camera inside a square field of side Main.bosiz, and
/// glides to a requested view while mode is 1.
/// </summary>
public class CamScript : MonoBehaviour

{
    public int mode;
    private Vector3 moveto;
    private float zoomto;
    private Main m;
    private Camera c;

    // Use this for initialization
    void Start()
    {

        mode = 0;
        m = GameObject.Find("Scripts").GetComponent<Main>();
        c = GetComponent<Camera>();
    }

    private float olddist;
    private Vector2 oldcenter;
    private Vector3 oldworldcenter;
    private float oldworlddist;
    private float minviewsiz = 3;
    public float maxviewsiz = 10;


    // Update is called once per frame
    void Update()
    {
        

        //zoom

        if (Input.touchCount == 2 && Main.levelfrommenu > 0)
        {
            Main.didscroll = true;
            Main.mouseisdown = false;
            var touch1 = Input.GetTouch(0).position; //first finger
            var touch2 = Input.GetTouch(1).position;//second finger
            var center = (touch1 + touch2) / 2; //center of the screen between the two fingers
            var diff = Vector2.Distance(touch1, touch2);// distance between the two fingers
            float worlddist, sizechange; // absolut distance change between two fingers in game coordinates

            // The z of 10 is the distance from the camera at z=-10 to the z=0 plane.
            var touch1world = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(touch1.x, touch1.y, 10)); //transform pix to screen coordinates
            var touch2world = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(touch2.x, touch2.y, 10));//transform pix to screen coordinates
            var centerworld = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(center.x, center.y, 10));//transform pix to screen coordinates

            worlddist = Vector3.Distance(touch1world, touch2world); //get the new finger distance in game coordinates

            // The first frame of a pinch only stores positions below, so stale values from an
            // earlier gesture never move the camera.
            if (Input.GetTouch(0).phase == TouchPhase.Moved && Input.GetTouch(1).phase == TouchPhase.Moved) //are both fingers zooming?
            {
                // Fingers closing shrink the world distance and grow the size: oldworlddist 4 and
                // worlddist 3 take size 6 to 7.
                sizechange = oldworlddist - worlddist;

                // Shifts the camera by how far the world point under the finger centre moved, so
                // that point stays under the fingers.
                var newx = transform.position.x + (oldworldcenter.x - centerworld.x); //change in center in x axis
                var newy = transform.position.y + (oldworldcenter.y - centerworld.y); //change in center in y axis
                var ortho = c.orthographicSize; //current orthographic size
                // Half the view width in world units: size 5 at 1920x1080 gives 8.89.
                var aspexy = ortho * Screen.width / Screen.height; // horizontal screen size in game corrdinates

                // Keeps the view within the field plus a 0.5 margin (bosiz 20, size 5: y in
                // 4.5..15.5), or centres it when the view is taller than half the field.
                if (ortho < Main.bosiz / 2) { newy = Mathf.Max(Mathf.Min(Main.bosiz - ortho + 0.5f, newy), ortho - 0.5f); }  // dont show outside the playing field in vertical axis
                else { newy = Main.bosiz / 2; }
                if (aspexy < Main.bosiz / 2) { newx = Mathf.Max(Mathf.Min(Main.bosiz - aspexy + 0.5f, newx), aspexy - 0.5f); }
                else { newx = Main.bosiz / 2; } // dont show outside the playing field in horizontal axis

                transform.position = new Vector3(newx, newy, -10); //change the camera position
                c.orthographicSize = Mathf.Min(Mathf.Max(c.orthographicSize + sizechange, minviewsiz), maxviewsiz); //change the orthographicsize of the camera (in a way so that the object under your finger stays under your finer when zooming

                // With the default maxviewsiz of 10 only the else branch runs, which calls
                // setingameguisiz every pinch frame.
                if (c.orthographicSize > 20f) { Main.zoomedin = false; Camera.main.cullingMask = 255; }
                else
                {
                    Camera.main.cullingMask = 511; m.setingameguisiz();
                    Main.zoomedin = true;
                } //change start gui size when zomming in
            }
            olddist = diff;
            oldcenter = center;
            // Measured again after this frame's move and zoom, so next frame's difference reflects
            // finger motion only.
            touch1world = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(touch1.x, touch1.y, 10)); // transform pix to screen coordinates, needed for the next frame
            touch2world = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(touch2.x, touch2.y, 10));// transform pix to screen coordinates, needed for the next frame
            oldworldcenter = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(center.x, center.y, 10));// transform pix to screen coordinates, needed for the next frame
            oldworlddist = Vector3.Distance(touch1world, touch2world); // for the determining of the zooming direction
        }
        

        switch (mode)
        {
            case (0):
                // do nothing
                break;
            case (1):
                {
                    //do nothing but move
                    transform.position = Vector3.Lerp(transform.position, moveto, 0.2f);
                    GetComponent< Camera >().orthographicSize = Mathf.Lerp(GetComponent<Camera>().orthographicSize, zoomto, 0.2f);

                    // Only position is tested; size is snapped together with it.
                    if (Vector3.Distance(transform.position, moveto) < 0.1f) { mode = 0; GetComponent<Camera>().orthographicSize = zoomto; transform.position = moveto; if (zoomto < 9) { Main.zoomedin = true; m.setingameguisiz(); } }




                    break;
                }


        }
    }


    /// <summary>
    /// Clamps with a 2-unit margin using the target size on both axes, and only while that size is
    /// under half the field: bosiz 20, size 5 gives 3..17.
    /// </summary>
    public void movetonewpos(Vector3 v, float ort)
    {
        float x = v.x;  //to keep v unchanged
        float y = v.y;

        if (ort < Main.bosiz / 2) { y = Mathf.Max(Mathf.Min(Main.bosiz - ort + 2, y), ort - 2); x = Mathf.Max(Mathf.Min(Main.bosiz - ort + 2, x), ort - 2); } // cam pos must be within playing field

        v.x = x;
        v.y = y;

        moveto = v;
        zoomto = ort;
        mode = 1;
    }


    /// <summary>
    /// Clamps always, with a 0.5 margin, using the main camera's current size rather than the
    /// target size.
    /// </summary>
    public void movetonewpos2(Vector3 v, float ort)
    {
        float x = v.x;
        float y = v.y;

        var ortho = Camera.main.orthographicSize;
        var aspexy = ortho * Screen.width / Screen.height;

        y = Mathf.Max(Mathf.Min(Main.bosiz - ortho + 0.5f, y), ortho - 0.5f);
        x = Mathf.Max(Mathf.Min(Main.bosiz - aspexy + 0.5f, x), aspexy - 0.5f);
        

        v.x = x;
        v.y = y;

        moveto = v;
        
        zoomto = ort;
        mode = 1;
    }
}
