/*
 * Draws a help image over most of the screen until the first left mouse click, which sets two
 * static flags on Main and destroys this object.
 */
using UnityEngine;


public class HelpShower : MonoBehaviour {

    public Texture2D HelpTexture;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (GameObject.Find("Scripts") != null)
            {
                Debug.Log("scripts found");
            }
            Main.buttonpushed = true;
            Main.buttonpushed2 = true;
            // Destroying the object also stops OnGUI, so the image disappears.
            Destroy(this.gameObject);
            
        }
    }

    void OnGUI()
    {        
        GUI.depth = 1;
        // The image is inset 10% from each edge, so on 1920x1080 it fits within 1536x864 at
        // (192,108), keeping its aspect ratio.
        GUI.DrawTexture(new Rect(0.1f*Screen.width, 0.1f * Screen.height, 0.8f * Screen.width, 0.8f * Screen.height), HelpTexture, ScaleMode.ScaleToFit);
    }
}
