// Stand-in for the share sheet plug-in (a native "share" dialog): not rebuilt; shareimage() prints what it would share.
using UnityEngine;

public class Share : MonoBehaviour
{
    public string body = "";

    public void shareimage() => Debug.Log("Share: " + body);
}
