// Stand-in for Photon Unity Networking (PUN, classic API) and for Photon's server, which here is an
// in-process table of rooms. One client plays; other players exist only as members of rooms, so an
// RPC sent to Others runs nowhere and what they own is never seen here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;

/// <summary>
/// The following comments cover only where this stub differs from PUN (stubs/Photon.cs).
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public sealed class PunRPC : Attribute { }

public enum PhotonTargets { All, Others }

public class PhotonPlayer
{
    public int ID { get; internal set; }
    public string NickName;
}

public class RoomInfo
{
    public string Name { get; internal set; }
    public byte MaxPlayers { get; internal set; }
    public int PlayerCount { get { return players.Count; } }
    internal bool IsVisible;
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal int lastId;

    internal PhotonPlayer Add(PhotonPlayer player)
    {
        player.ID = ++lastId;
        players.Add(player);
        return player;
    }
}

public class RoomOptions
{
    public byte MaxPlayers;
    public bool IsVisible = true;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

/// <summary>
/// Carries no fields here, while in PUN it holds the sender, the timestamp and the view that the
/// message arrived through.
/// </summary>
public struct PhotonMessageInfo { }

public class PhotonStream
{
    readonly Queue<object> data = new Queue<object>();
    public bool isWriting { get; internal set; }
    public void SendNext(object obj) { data.Enqueue(obj); }
    public object ReceiveNext() { return data.Dequeue(); }
}

public class PhotonView : MonoBehaviour
{
    internal PhotonPlayer owner; // null for a view placed in the scene

    public bool isMine { get { return owner != null ? owner == PhotonNetwork.player : PhotonNetwork.isMasterClient; } }

    public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        var calls = gameObject.components.OfType<MonoBehaviour>()
            .SelectMany(b => Host.Methods(b.GetType(), methodName).Where(m => m.IsDefined(typeof(PunRPC))).Select(m => (b, m))).ToList();
        if (calls.Count == 0) Debug.LogError("PhotonView of " + gameObject.name + " has no [PunRPC] method '" + methodName + "'");
        if (target != PhotonTargets.All) return;
        foreach (var (behaviour, method) in calls) Host.Call(behaviour, method, parameters);
    }
}

public static class GameObjectExtensions
{
    public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
}

public static class PhotonNetwork
{
    public static bool automaticallySyncScene;
    public static bool isMessageQueueRunning = true;
    public static bool offlineMode;
    public static PhotonPlayer player { get; private set; } = new PhotonPlayer();
    public static RoomInfo room { get; private set; }
    static bool connected, inLobby;
    static readonly List<(string name, object[] args)> callbacks = new List<(string, object[])>(), later = new List<(string, object[])>();

    public static string playerName { get { return player.NickName; } set { player.NickName = value; } }
    public static PhotonPlayer[] playerList { get { return room == null ? new PhotonPlayer[0] : room.players.ToArray(); } }
    public static bool isMasterClient { get { return room != null && room.players[0] == player; } }

    /// <summary>
    /// gameVersion is ignored, so every caller shares one table of rooms, whereas PUN keeps players
    /// of different game versions apart.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        connected = true;
        Callback("OnConnectedToPhoton");
        later.Add(("OnConnectedToMaster", new object[0]));
        return true;
    }

    public static bool JoinLobby()
    {
        if (!connected) return false;
        inLobby = true;
        Callback("OnJoinedLobby");
        Callback("OnReceivedRoomListUpdate");
        return true;
    }

    public static RoomInfo[] GetRoomList() { return PhotonServer.rooms.Values.Where(r => r.IsVisible).ToArray(); }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!connected && !offlineMode || room != null)
        {
            Debug.LogError("JoinOrCreateRoom failed: not connected, or already in a room");
            return false;
        }
        if (offlineMode || !PhotonServer.rooms.TryGetValue(roomName, out RoomInfo joining))
        {
            joining = new RoomInfo { Name = roomName, MaxPlayers = roomOptions.MaxPlayers, IsVisible = roomOptions.IsVisible };
            if (!offlineMode) PhotonServer.rooms[roomName] = joining;
        }
        if (joining.MaxPlayers > 0 && joining.PlayerCount >= joining.MaxPlayers)
        {
            Callback("OnPhotonJoinRoomFailed", new object[] { (short)32765, "Game full" });
            return true;
        }
        room = joining;
        room.Add(player);
        inLobby = false;
        Callback("OnJoinedRoom");
        return true;
    }

    public static bool CreateRoom(string roomName)
    {
        if (!offlineMode && PhotonServer.rooms.ContainsKey(roomName))
        {
            Debug.LogError("CreateRoom failed: a room named " + roomName + " exists");
            return false;
        }
        return JoinOrCreateRoom(roomName, new RoomOptions(), TypedLobby.Default);
    }

    /// <summary>
    /// Sends no callback, unlike PUN, which calls OnDisconnectedFromPhoton once the client has
    /// disconnected.
    /// </summary>
    public static void Disconnect()
    {
        if (room != null)
        {
            room.players.Remove(player);
            if (room.PlayerCount == 0) PhotonServer.rooms.Remove(room.Name);
            room = null;
        }
        connected = inLobby = offlineMode = false;
    }

    /// <summary>
    /// group is ignored here, while PUN uses it as the interest group for the new object's
    /// messages.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        if (room == null)
        {
            Debug.LogError("PhotonNetwork.Instantiate() can only instantiate objects when in a room");
            return null;
        }
        GameObject made = UnityEngine.Object.Instantiate(Host.Prefabs[prefabName], position, rotation);
        foreach (var view in Host.Hierarchy(made).SelectMany(g => g.components.OfType<PhotonView>())) view.owner = player;
        return made;
    }

    public static void Destroy(PhotonView targetView) { Destroy(targetView.gameObject); }

    public static void Destroy(GameObject targetGo)
    {
        var view = targetGo.GetComponent<PhotonView>();
        if (view != null && (view.isMine || isMasterClient)) UnityEngine.Object.Destroy(targetGo);
        else Debug.LogError("Failed to Destroy " + targetGo.name + ": not its owner nor the master client");
    }

    public static void DestroyAll()
    {
        if (!isMasterClient) { Debug.LogError("DestroyAll is for the master client"); return; }
        foreach (var g in Host.Objects.Where(g => g.components.OfType<PhotonView>().Any(v => v.owner != null))) UnityEngine.Object.Destroy(g);
    }

    public static void LoadLevel(string levelName) { Host.Load(levelName, () => isMessageQueueRunning = true); }

    internal static void Callback(string name, params object[] args) { callbacks.Add((name, args)); }

    internal static void RoomListChanged()
    {
        if (inLobby) Callback("OnReceivedRoomListUpdate");
    }

    // Callbacks reach every script on an active object, a step after what caused them (the master
    // server answers a step after the connection).
    internal static void Deliver()
    {
        if (!isMessageQueueRunning) return;
        var due = callbacks.ToList();
        callbacks.Clear();
        callbacks.AddRange(later);
        later.Clear();
        foreach (var (name, args) in due)
            foreach (var b in Host.Objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList()) Host.Send(b, name, args);
    }

    /// <summary>
    /// Only the owner's writing pass runs, and it writes into a stream that is then dropped; PUN
    /// sends what was written to the other clients, whose views get a reading call.
    /// </summary>
    internal static void Serialize()
    {
        foreach (var view in Host.Objects.SelectMany(g => g.components.OfType<PhotonView>()).Where(v => v.isMine).ToList())
            foreach (var b in view.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo write = Host.Method(b.GetType(), "OnPhotonSerializeView", 2);
                if (write != null) Host.Call(b, write, new object[] { new PhotonStream { isWriting = true }, new PhotonMessageInfo() });
            }
    }

    internal static void Reset()
    {
        automaticallySyncScene = offlineMode = connected = inLobby = false;
        isMessageQueueRunning = true;
        player = new PhotonPlayer();
        room = null;
        callbacks.Clear();
        later.Clear();
        PhotonServer.rooms.Clear();
    }
}

// Photon's server: the rooms that players have open, and the other players in them.
static class PhotonServer
{
    internal static readonly Dictionary<string, RoomInfo> rooms = new Dictionary<string, RoomInfo>();

    internal static void Open(string name, int players, int maxPlayers)
    {
        var opened = rooms[name] = new RoomInfo { Name = name, MaxPlayers = (byte)maxPlayers, IsVisible = true };
        for (int i = 0; i < players; i++) opened.Add(new PhotonPlayer { NickName = "Player" + (i + 1) });
        PhotonNetwork.RoomListChanged();
    }

    internal static void OtherPlayer(bool join)
    {
        var room = PhotonNetwork.room;
        if (room == null) { Debug.LogError("Not in a room"); return; }
        PhotonPlayer other;
        if (join)
        {
            if (room.MaxPlayers > 0 && room.PlayerCount >= room.MaxPlayers) { Debug.LogError("The room is full"); return; }
            other = room.Add(new PhotonPlayer { NickName = "Player" + (room.lastId + 1) });
        }
        else
        {
            other = room.players.LastOrDefault(p => p != PhotonNetwork.player);
            if (other == null) { Debug.LogError("No other player in the room"); return; }
            room.players.Remove(other);
        }
        PhotonNetwork.Callback(join ? "OnPhotonPlayerConnected" : "OnPhotonPlayerDisconnected", other);
    }
}
