// Stands in for Photon PUN 2 and Realtime: one client in this process and an in-process server with
// rooms and a lobby. Callbacks reach every active MonoBehaviourPunCallbacks at once; no other client
// ever joins. A room left stays CurrentRoom until the next frame ends, as the leave is answered later.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { TryGetValue(key, out object v); return v; }
            set { base[key] = value; }
        }
        internal void Merge(Hashtable from)
        {
            if (from != null) foreach (var kv in from) this[kv.Key] = kv.Value;
        }
    }

    public class EventData
    {
        public byte Code;
        public object CustomData;
        public int Sender;
    }

    public struct SendOptions
    {
        public bool Reliability;
        public static readonly SendOptions SendReliable = new SendOptions { Reliability = true };
    }
}

namespace Photon.Realtime
{
    public enum ClientState { PeerCreated, ConnectingToMasterServer, ConnectedToMasterServer, JoinedLobby, Joined }
    public enum ReceiverGroup : byte { Others, All, MasterClient }

    public class RaiseEventOptions
    {
        public ReceiverGroup Receivers;
    }

    public interface IOnEventCallback
    {
        void OnEvent(EventData photonEvent);
    }

    public class AppSettings
    {
        public string AppIdChat = "";
        public string FixedRegion;
    }

    public class RoomOptions
    {
        public int MaxPlayers;
        public bool IsOpen = true;
        public bool IsVisible = true;
        public Hashtable CustomRoomProperties;
        public string[] CustomRoomPropertiesForLobby = new string[0];
    }

    public class Player
    {
        public int ActorNumber { get; internal set; }
        public string NickName { get; set; } = "";
        public Hashtable CustomProperties { get; } = new Hashtable();

        internal Player(int actorNumber) { ActorNumber = actorNumber; }

        /// <summary>
        /// Merges into the local copy at once and always returns true, ignoring expectedProperties
        /// and webFlags. Photon uses expectedProperties as a server-side check that rejects the
        /// change when the current values differ.
        /// </summary>
        public bool SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedProperties = null, object webFlags = null)
        {
            CustomProperties.Merge(propertiesToSet);
            return true;
        }
    }

    public class RoomInfo
    {
        internal List<Player> players = new List<Player>();
        internal int lastActor, master;
        public string Name { get; internal set; }
        public int PlayerCount => players.Count;
        public int MaxPlayers { get; internal set; }
        public bool IsOpen { get; internal set; }
        public bool IsVisible { get; internal set; }
        public Hashtable CustomProperties { get; } = new Hashtable();
    }

    public class Room : RoomInfo
    {
        public new bool IsOpen { get { return base.IsOpen; } set { base.IsOpen = value; } }
        public new bool IsVisible { get { return base.IsVisible; } set { base.IsVisible = value; } }

        public bool SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedProperties = null, object webFlags = null)
        {
            CustomProperties.Merge(propertiesToSet);
            return true;
        }
    }
}

namespace Photon.Pun
{
    public enum RpcTarget { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

    [System.AttributeUsage(System.AttributeTargets.Method)]
    public class PunRPC : System.Attribute { }

    public struct PhotonMessageInfo
    {
        public readonly Player Sender;
        public readonly PhotonView photonView;
        public int SentServerTimestamp { get; }

        public PhotonMessageInfo(Player player, int timestamp, PhotonView view)
        {
            Sender = player;
            SentServerTimestamp = timestamp;
            photonView = view;
        }
    }

    public class ServerSettings : ScriptableObject
    {
        public AppSettings AppSettings = new AppSettings();
    }

    public class MonoBehaviourPun : MonoBehaviour
    {
        public PhotonView photonView => GetComponentInParent<PhotonView>();
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviourPun
    {
        public virtual void OnJoinedRoom() { }
        public virtual void OnJoinRandomFailed(short returnCode, string message) { }
        public virtual void OnRoomListUpdate(List<RoomInfo> roomList) { }
    }

    public class PhotonView : MonoBehaviour
    {
        public int ViewID { get; set; }
        public int OwnerActorNr { get; set; }
        public Player Owner => PhotonNetwork.GetPlayer(OwnerActorNr == 0 && PhotonNetwork.InRoom ? PhotonNetwork.CurrentRoom.master : OwnerActorNr);
        public bool IsMine => OwnerActorNr == PhotonNetwork.LocalPlayer.ActorNumber || OwnerActorNr == 0 && PhotonNetwork.IsMasterClient;

        public void TransferOwnership(int newOwnerId) { OwnerActorNr = newOwnerId; }

        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            if (target == RpcTarget.MasterClient ? PhotonNetwork.IsMasterClient : target != RpcTarget.Others && target != RpcTarget.OthersBuffered)
                Execute(methodName, parameters);
        }

        public void RPC(string methodName, Player targetPlayer, params object[] parameters)
        {
            if (targetPlayer == PhotonNetwork.LocalPlayer) Execute(methodName, parameters);
        }

        void Execute(string methodName, object[] parameters)
        {
            var info = new PhotonMessageInfo(PhotonNetwork.LocalPlayer, PhotonNetwork.ServerTimestamp, this);
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
                for (System.Type t = mb.GetType(); t != null; t = t.BaseType)
                {
                    MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == methodName && x.GetCustomAttribute<PunRPC>() != null);
                    if (m == null) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    object[] args = ps.Length > 0 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo)
                        ? parameters.Append(info).ToArray() : parameters;
                    try { m.Invoke(mb, args); }
                    catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                    break;
                }
        }
    }

    public static class PhotonNetwork
    {
        static ClientState state;
        static int connectFrame, leaveFrame, lastViewId, roomCount;
        static Room current;
        static List<Room> rooms = new List<Room>();
        static Dictionary<int, Player> absent = new Dictionary<int, Player>();

        public static ServerSettings PhotonServerSettings { get; private set; } = new ServerSettings();
        public static Player LocalPlayer { get; private set; } = new Player(-1);
        public static Room CurrentRoom
        {
            get
            {
                if (state != ClientState.Joined && Time.frameCount > leaveFrame + 1) current = null;
                return current;
            }
        }
        public static bool InRoom => state == ClientState.Joined;
        public static bool IsMasterClient => InRoom && CurrentRoom.master == LocalPlayer.ActorNumber;
        public static string NickName { get { return LocalPlayer.NickName; } set { LocalPlayer.NickName = value; } }
        /// <summary>
        /// The value comes from scaled game time, so it follows Time.timeScale and restarts at zero
        /// with the engine clock. Photon's value is the server's millisecond clock.
        /// </summary>
        public static int ServerTimestamp => (int)(Time.time * 1000);
        /// <summary>
        /// Counts only this client: 1 once connecting has finished, else 0. Photon reports every
        /// player on the server.
        /// </summary>
        public static int CountOfPlayers => NetworkClientState == ClientState.PeerCreated || NetworkClientState == ClientState.ConnectingToMasterServer ? 0 : 1;

        public static ClientState NetworkClientState
        {
            get
            {
                if (state == ClientState.ConnectingToMasterServer && Time.frameCount > connectFrame) state = ClientState.ConnectedToMasterServer;
                return state;
            }
        }

        public static void ResetServer()
        {
            state = ClientState.PeerCreated;
            connectFrame = leaveFrame = lastViewId = roomCount = 0;
            rooms.Clear();
            absent.Clear();
            PhotonServerSettings = new ServerSettings();
            LocalPlayer = new Player(-1);
            current = null;
        }

        /// <summary>
        /// No OnConnectedToMaster callback is raised. The client state turns
        /// ConnectedToMasterServer the first time NetworkClientState is read in a later frame.
        /// </summary>
        public static bool ConnectUsingSettings()
        {
            state = ClientState.ConnectingToMasterServer;
            connectFrame = Time.frameCount;
            return true;
        }

        public static bool JoinLobby()
        {
            state = ClientState.JoinedLobby;
            var list = rooms.Where(r => r.IsVisible).Cast<RoomInfo>().ToList();
            Callbacks(c => c.OnRoomListUpdate(list));
            return true;
        }

        public static bool LeaveLobby()
        {
            state = ClientState.ConnectedToMasterServer;
            return true;
        }

        public static bool CreateRoom(string roomName, RoomOptions roomOptions = null)
        {
            roomOptions = roomOptions ?? new RoomOptions();
            var room = new Room { Name = roomName ?? "room" + ++roomCount, MaxPlayers = roomOptions.MaxPlayers };
            room.IsOpen = roomOptions.IsOpen;
            room.IsVisible = roomOptions.IsVisible;
            room.CustomProperties.Merge(roomOptions.CustomRoomProperties);
            rooms.Add(room);
            Join(room);
            return true;
        }

        public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, int expectedMaxPlayers)
        {
            Room room = rooms.FirstOrDefault(r => r.IsOpen && r.IsVisible && (r.MaxPlayers == 0 || r.PlayerCount < r.MaxPlayers)
                && (expectedMaxPlayers == 0 || r.MaxPlayers == expectedMaxPlayers)
                && expectedCustomRoomProperties.All(kv => Equals(r.CustomProperties[kv.Key], kv.Value)));
            if (room == null) Callbacks(c => c.OnJoinRandomFailed(32760, "No match found"));
            else Join(room);
            return true;
        }

        static void Join(Room room)
        {
            LocalPlayer.ActorNumber = ++room.lastActor;
            room.players.Add(LocalPlayer);
            if (room.master == 0) room.master = LocalPlayer.ActorNumber;
            current = room;
            state = ClientState.Joined;
            Callbacks(c => c.OnJoinedRoom());
        }

        public static bool LeaveRoom()
        {
            if (!InRoom) return false;
            current.players.Remove(LocalPlayer);
            if (current.PlayerCount == 0) rooms.Remove(current);
            leaveFrame = Time.frameCount;
            LocalPlayer.ActorNumber = -1;
            absent.Clear();
            state = ClientState.ConnectedToMasterServer;
            return true;
        }

        internal static Player GetPlayer(int actorNumber)
        {
            if (actorNumber == LocalPlayer.ActorNumber) return LocalPlayer;
            if (!absent.TryGetValue(actorNumber, out Player p)) absent[actorNumber] = p = new Player(actorNumber);
            return p;
        }

        /// <summary>
        /// Prefabs come from names given to Engine.RegisterPrefab rather than from a Resources
        /// folder, and no room is required. Photon refuses to instantiate outside a room.
        /// </summary>
        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation)
        {
            GameObject prefab = Engine.Prefab(prefabName);
            bool active = prefab.activeSelf;
            prefab.SetActive(false);
            GameObject go = Object.Instantiate(prefab, position, rotation);
            prefab.SetActive(active);
            foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true))
            {
                view.ViewID = LocalPlayer.ActorNumber * 1000 + ++lastViewId;
                view.OwnerActorNr = LocalPlayer.ActorNumber;
            }
            go.SetActive(active);
            return go;
        }

        public static void Destroy(GameObject targetGo) { Object.Destroy(targetGo); }

        /// <summary>
        /// Events go at once to every enabled MonoBehaviour that implements IOnEventCallback, with
        /// no AddCallbackTarget registration. Photon routes All and MasterClient events through the
        /// server and hands them to registered targets later. Others, the default, reaches no one
        /// here.
        /// </summary>
        public static bool RaiseEvent(byte eventCode, object eventContent, RaiseEventOptions raiseEventOptions, SendOptions sendOptions)
        {
            if (!InRoom) return false;
            ReceiverGroup to = raiseEventOptions?.Receivers ?? ReceiverGroup.Others;
            if (to == ReceiverGroup.All || to == ReceiverGroup.MasterClient && IsMasterClient)
            {
                var data = new EventData { Code = eventCode, CustomData = eventContent, Sender = LocalPlayer.ActorNumber };
                foreach (IOnEventCallback c in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled).OfType<IOnEventCallback>())
                    c.OnEvent(data);
            }
            return true;
        }

        /// <summary>
        /// Runs the callback inside the calling operation, so OnJoinedRoom fires before CreateRoom
        /// returns. Photon holds callbacks until the client dispatches incoming messages in a later
        /// update.
        /// </summary>
        static void Callbacks(System.Action<MonoBehaviourPunCallbacks> call)
        {
            foreach (MonoBehaviourPunCallbacks c in Object.FindObjectsOfType<MonoBehaviourPunCallbacks>())
                if (c.isActiveAndEnabled) call(c);
        }
    }
}
