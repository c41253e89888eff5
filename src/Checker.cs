/*
 * Disconnects from Photon once no setact call has refreshed lastact for ten minutes, unless
 * running in offline mode.
 */
using UnityEngine;

public class Checker : MonoBehaviour {
    public static System.DateTime lastact;

    void Start()
    {

        lastact = System.DateTime.Now;

        // The first check comes after 10 seconds, then every 30.
        InvokeRepeating("check", 10f, 30.0f);
    }

    public static void setact()
    {
        lastact = System.DateTime.Now;
    }

    void check()
    {
        if (!PhotonNetwork.offlineMode)
        {
            if ((System.DateTime.Now - lastact).TotalSeconds > 600)
            { PhotonNetwork.Disconnect(); }
        }

    }
}
