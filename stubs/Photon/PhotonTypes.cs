// Stand-in for Photon PUN classic (Exit Games' networking for Unity): its types as src/ uses them (PhotonView with
// [PunRPC] calls, PhotonPlayer, Room/RoomInfo, RoomOptions, TypedLobby, PhotonTargets, DisconnectCause); the library is
// not rebuilt. RPCs run here at once on the view's object; what goes to other players is only counted in bytes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using UnityEngine;

namespace ExitGames.Client.Photon { internal static class Marker { } }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public enum DisconnectCause { ExceptionOnConnect, DisconnectByServerTimeout, DisconnectByClientTimeout, DisconnectByServerLogic, DisconnectByServerUserLimit, Exception, MaxCcuReached }

public class TypedLobby
{
    public string name = "";
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomOptions
{
    public bool isVisible = true, isOpen = true;
    public byte maxPlayers;   // 0: no limit
}

public class PhotonPlayer
{
    public int ID;
    public string name;
    public readonly bool isLocal;
    public PhotonPlayer(bool isLocal, int actorID, string name) { this.isLocal = isLocal; ID = actorID; this.name = name; }
    public bool isMasterClient => PhotonNetwork.room != null && PhotonNetwork.room.masterClientId == ID;
    public override string ToString() => $"#{ID:00} '{name}'";
}

/// <summary>A room as a lobby lists it.</summary>
public class RoomInfo
{
    public string name;
    public bool open = true, visible = true;
    public byte maxPlayers;
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    public int playerCount => players.Count;
    public override string ToString() => $"Room: '{name}' {(visible ? "visible" : "hidden")},{(open ? "open" : "closed")} {playerCount}/{maxPlayers} players.";
}

/// <summary>A room on the server stand-in (or PUN's offline room); PhotonNetwork.room is the very object.</summary>
public class Room : RoomInfo
{
    public int masterClientId;
    internal int nextActor = 1;
    public Room(string roomName, RoomOptions options)
    {
        name = roomName;
        options = options ?? new RoomOptions();
        open = options.isOpen; visible = options.isVisible; maxPlayers = options.maxPlayers;
    }
    internal bool full => maxPlayers > 0 && players.Count >= maxPlayers;
    internal PhotonPlayer Add(PhotonPlayer p)
    {
        p.ID = nextActor++;
        players.Add(p);
        if (players.Count == 1) masterClientId = p.ID;
        return p;
    }
    /// <summary>Removes a player; returns the new master client when the master left and others stay.</summary>
    internal PhotonPlayer Remove(PhotonPlayer p)
    {
        players.Remove(p);
        if (p.ID != masterClientId || players.Count == 0) return null;
        var m = players.OrderBy(q => q.ID).First();
        masterClientId = m.ID;
        return m;
    }
}

public class NetworkingPeer
{
    public long BytesIn, BytesOut;   // this connection's traffic (reset on each new server connection, as a peer's are)
}

/// <summary>PUN's network view: "Scripts" carries one; RPCs call [PunRPC] methods on the behaviours of its object.</summary>
public class PhotonView : MonoBehaviour
{
    public int viewID = 1;

    public static PhotonView Get(Component component) => component.GetComponent<PhotonView>();
    public static PhotonView Get(GameObject gameObj) => gameObj.GetComponent<PhotonView>();

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (!CanSend()) return;
        var room = PhotonNetwork.room;
        bool local = target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered
                     && (target != PhotonTargets.MasterClient || PhotonNetwork.isMasterClient);
        int others = room.playerCount - 1;
        if (target == PhotonTargets.MasterClient) others = PhotonNetwork.isMasterClient ? 0 : 1;
        PhotonNetwork.CountOut(parameters, others);
        if (local) Execute(methodName, parameters);
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        if (!CanSend()) return;
        if (targetPlayer == null) { Debug.LogError("RPC can't be sent to target PhotonPlayer being null! Did not send \"" + methodName + "\" call."); return; }
        if (targetPlayer.ID == PhotonNetwork.player.ID) Execute(methodName, parameters);
        else PhotonNetwork.CountOut(parameters, 1);
    }

    static bool CanSend()
    {
        if (!PhotonNetwork.connected) { Debug.LogError("Could not execute RPC. Cannot send messages when not connected. Either connect to Photon OR use offline mode!"); return false; }
        if (!PhotonNetwork.inRoom) { Debug.LogWarning("RPCs can only be sent and received by clients in a room!"); return false; }
        return true;
    }

    /// <summary>Runs the [PunRPC] method of that name, whose parameters take the arguments, on every behaviour of this object.</summary>
    void Execute(string methodName, object[] args)
    {
        args = args ?? new object[0];
        bool named = false, ran = false;
        foreach (var b in gameObject.comps.OfType<MonoBehaviour>().ToList())
            foreach (var m in b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name != methodName || !m.IsDefined(typeof(PunRPC), true)) continue;
                named = true;
                var ps = m.GetParameters();
                if (ps.Length != args.Length) continue;
                bool fits = true;
                for (int i = 0; i < ps.Length && fits; i++)
                    fits = args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]);
                if (!fits) continue;
                ran = true;
                try { m.Invoke(b, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                break;
            }
        if (ran) return;
        string types = string.Join(", ", args.Select(a => a == null ? "null" : a.GetType().Name));
        if (named) Debug.LogError($"PhotonView with ID {viewID} has no method \"{methodName}\" that takes {args.Length} argument(s): {types}");
        else Debug.LogError($"PhotonView with ID {viewID} has no method \"{methodName}\" marked with the [PunRPC](C#) or @PunRPC(JS) property! Args: {types}");
    }

    /// <summary>Estimated serialized size: int/float 4, byte/bool 1, string UTF-8 length + 2, arrays the sum of their items.</summary>
    internal static long Size(object o) => o switch
    {
        null => 1,
        byte or sbyte or bool => 1,
        short or ushort or char => 2,
        long or ulong or double => 8,
        string s => Encoding.UTF8.GetByteCount(s) + 2,
        byte[] a => a.Length,
        Array a => a.Cast<object>().Sum(Size),
        _ => 4,
    };
}
