/*
 * Draws a ">>" button across the middle third of the screen, three quarters down; pressing it
 * plays the Music object's audio and removes the button.
 */
using UnityEngine;

public class EOLButton : MonoBehaviour {


    private Rect r = new Rect(1, 1, 1, 1);
    public GUIStyle buttonstyle;

	void Start () {
        r = new Rect(Screen.width / 3, Screen.height * 0.75f, Screen.width / 3, Screen.height / 7);
	}
	

	void OnGUI () {
        if (GUI.Button(r, ">>", buttonstyle))
        {
            GameObject.Find("Scripts");
            GameObject music = GameObject.Find("Music");

            music.GetComponent<AudioSource>().Play();

            Destroy(gameObject);

        }

    }
}
