/*
 * Shows a diamond icon with a "+n" label that drifts upward from world point (x, y) and destroys
 * itself after three seconds.
 */
using UnityEngine;


public class Diamondshower : MonoBehaviour
{
    public float x;
    public float y;
    public int nodiamonds;
    public Texture2D diamond;

    private Rect r;
    private Rect r2;
    public GUIStyle diamondstyle;

    // Use this for initialization
    void Start()
    {

        Destroy(gameObject, 3.0f);
        r = new Rect(x, y, Screen.width / 15, Screen.width / 15);
        r2 = new Rect(x, y + r.width, Screen.width / 15, Screen.width / 15);
        GUIContent content = new GUIContent("+10");
        int fontsiz = 1;
        // Finds the largest font size, in steps of 5 from 5 to 45, at which "+10" fits the label
        // width; it stays 1 if even size 5 is too wide.
        for (int i = 5; i < 50; i += 5)
        {
            diamondstyle.fontSize = i;

            if (diamondstyle.CalcSize(content).x < r2.width) { fontsiz = i; continue; }

            else { break; }

        }
        diamondstyle.fontSize = fontsiz;

    }



    // Update is called once per frame
    void Update()
    {
        y += Time.deltaTime * .3f;
        var pos = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        r.x = pos.x;
        // Screen y grows upward while GUI y grows downward, so it is flipped.
        r.y = Screen.height - pos.y;
        r2.x = r.x;
        r2.y = r.y + r.width;
    }

    void OnGUI()
    {
        GUI.DrawTexture(r, diamond, ScaleMode.StretchToFill);
        GUI.Label(r2, "+" + nodiamonds, diamondstyle);


    }
}
