// Stand-in for Photon PUN classic's PhotonNetwork: offline mode runs as PUN runs it; online play goes to a small
// in-process server stand-in (a game's server is not rebuilt): a static list of rooms, answers on the next frame.
// Other players are simulated by the host: AddGuest / RemoveGuest put a player into or out of the current room.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PhotonNetwork
{
    /// <summary>The server stand-in's rooms (PUN removes a room when its last player leaves).</summary>
    public static readonly List<Room> ServerRooms = new List<Room>();
    public static NetworkingPeer networkingPeer = new NetworkingPeer();
    public static int sendRate = 20, sendRateOnSerialize = 10;
    public static bool autoJoinLobby = true;
    public static string gameVersion { get; private set; }

    static bool offline, online, connecting, busy;   // busy: a join is on its way to the server
    static int session;          // bumps on every mode change or disconnect: answers of an older session are dropped
    static Room current;
    static readonly PhotonPlayer local = new PhotonPlayer(true, -1, "");

    public static PhotonPlayer player => local;
    public static string playerName { get => local.name; set => local.name = value ?? ""; }
    public static bool connected => offline || online;
    public static bool inRoom => current != null;
    public static Room room => current;
    public static bool isMasterClient => offline || (current != null && current.masterClientId == local.ID);
    public static PhotonPlayer[] playerList => current != null ? current.players.ToArray() : new[] { local };
    /// <summary>
    /// PUN reads this count from the master server's statistics, refreshed every few seconds and
    /// covering every player of the application; here it is the local player plus the guests in
    /// this list's rooms, and 0 whenever not online.
    /// </summary>
    public static int countOfPlayers => online ? 1 + ServerRooms.Sum(r => r.players.Count(p => !p.isLocal)) : 0;

    public static bool offlineMode
    {
        get => offline;
        set
        {
            if (value == offline) return;
            if (value && (online || connecting)) { Debug.LogError("Can't start OFFLINE mode while connected!"); return; }
            offline = value; current = null; session++;
            local.ID = value ? 1 : -1;
            if (value) Send("OnConnectedToMaster");
        }
    }

    static void Send(string message, params object[] args) => Engine.SendMessageAll(message, args);

    static void Reply(Action a)
    {
        int s = session;
        Engine.Later(() => { if (s == session) { busy = false; a(); } });
    }

    static bool Ready(string op)
    {
        if (online && current == null && !busy) return busy = true;
        Debug.LogError(op + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
        return false;
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (offline) { Debug.LogWarning("ConnectUsingSettings() disabled the offline mode. No longer offline."); offlineMode = false; }
        if (online || connecting) { Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'."); return false; }
        connecting = true;
        PhotonNetwork.gameVersion = gameVersion;
        Reply(() =>
        {
            connecting = false; online = true;
            networkingPeer = new NetworkingPeer();
            Send(autoJoinLobby ? "OnJoinedLobby" : "OnConnectedToMaster");
        });
        return true;
    }

    public static void Disconnect()
    {
        if (offline)
        {
            offline = false; current = null; session++; local.ID = -1;
            Send("OnDisconnectedFromPhoton");
            return;
        }
        if (!online && !connecting) return;
        LeaveServerRoom();
        online = connecting = busy = false; session++;
        Engine.Later(() => Send("OnDisconnectedFromPhoton"));
    }

    public static RoomInfo[] GetRoomList() => online ? ServerRooms.Where(r => r.visible).ToArray<RoomInfo>() : new RoomInfo[0];

    public static bool JoinRandomRoom()
    {
        if (offline) return EnterOfflineRoom("offline room", "JoinRandomRoom");
        if (!Ready("JoinRandomRoom")) return false;
        Reply(() =>
        {
            var r = ServerRooms.FirstOrDefault(x => x.open && x.visible && !x.full);
            if (r == null) Send("OnPhotonRandomJoinFailed"); else Enter(r, false);
        });
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (offline) return EnterOfflineRoom(roomName, "JoinRoom");
        if (string.IsNullOrEmpty(roomName)) { Debug.LogError("JoinRoom failed. A roomname is required. If you don't know one, how will you join?"); return false; }
        if (!Ready("JoinRoom")) return false;
        Reply(() =>
        {
            var r = ServerRooms.FirstOrDefault(x => x.name == roomName);
            if (r == null || !r.open || r.full) Send("OnPhotonJoinRoomFailed"); else Enter(r, false);
        });
        return true;
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (offline) return EnterOfflineRoom(roomName, "JoinOrCreateRoom");
        if (string.IsNullOrEmpty(roomName)) { Debug.LogError("JoinOrCreateRoom failed. A roomname is required. If you don't know one, how will you join?"); return false; }
        if (!Ready("JoinOrCreateRoom")) return false;
        Reply(() =>
        {
            var r = ServerRooms.FirstOrDefault(x => x.name == roomName);
            if (r == null) { ServerRooms.Add(r = new Room(roomName, roomOptions)); Enter(r, true); }
            else if (!r.open || r.full) Send("OnPhotonJoinRoomFailed");
            else Enter(r, false);
        });
        return true;
    }

    public static bool LeaveRoom()
    {
        if (current == null) { Debug.LogWarning("PhotonNetwork.LeaveRoom() failed. You are not in a room."); return false; }
        if (offline) { current = null; Send("OnLeftRoom"); return true; }
        LeaveServerRoom();
        Reply(() =>
        {
            networkingPeer = new NetworkingPeer();   // back on the master server: a new connection
            Send("OnLeftRoom");
            Send(autoJoinLobby ? "OnJoinedLobby" : "OnConnectedToMaster");
        });
        return true;
    }

    static bool EnterOfflineRoom(string roomName, string op)
    {
        if (current != null) { Debug.LogError(op + " failed. In offline mode you still have to leave a room to enter another."); return false; }
        current = new Room(roomName, null);
        current.Add(local);
        Send("OnCreatedRoom");
        Send("OnJoinedRoom");
        return true;
    }

    static void Enter(Room r, bool created)
    {
        networkingPeer = new NetworkingPeer();   // on the room's game server: a new connection
        r.Add(local);
        current = r;
        if (created) Send("OnCreatedRoom");
        Send("OnJoinedRoom");
    }

    static void LeaveServerRoom()
    {
        if (current == null) return;
        current.Remove(local);
        if (current.playerCount == 0) ServerRooms.Remove(current);
        current = null;
        local.ID = -1;
    }

    internal static void CountOut(object[] args, int receivers)
    {
        if (offline || receivers <= 0) return;
        long n = 0;
        foreach (var a in args ?? new object[0]) n += PhotonView.Size(a);
        // Only an estimate is added here: the PhotonView.Size of each argument, times the
        // receivers. PUN's peer counts the bytes it actually sends, protocol headers included, and
        // nothing is sent here.
        networkingPeer.BytesOut += n * receivers;
    }

    /// <summary>Host: another player joins the current online room (the host's `guest NAME`); null when none can.</summary>
    public static PhotonPlayer AddGuest(string name)
    {
        if (offline || current == null) { Debug.Log("guest " + name + " can't join: not in an online room"); return null; }
        if (!current.open || current.full) { Debug.Log("guest " + name + " can't join: the room is " + (current.open ? "full" : "closed")); return null; }
        var p = current.Add(new PhotonPlayer(false, 0, name));
        Send("OnPhotonPlayerConnected", p);
        return p;
    }

    /// <summary>Host: the first other player of that name leaves the current room (the host's `guestleaves NAME`).</summary>
    public static PhotonPlayer RemoveGuest(string name)
    {
        var p = current?.players.FirstOrDefault(x => !x.isLocal && x.name == name);
        if (p == null) { Debug.Log("guestleaves: no player " + name + " in the room"); return null; }
        var master = current.Remove(p);
        Send("OnPhotonPlayerDisconnected", p);
        if (master != null) Send("OnMasterClientSwitched", master);
        return p;
    }
}
