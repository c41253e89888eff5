/*
 * Removes its game object three seconds after the object starts.
 */
using UnityEngine;


public class Destroy : MonoBehaviour

{
    float t;

    // Use this for initialization
    void Start()
    {

        Invoke("DoDestroy", 3.0F);


    }


    void DoDestroy()
    {

        Destroy(gameObject);

    }
}
