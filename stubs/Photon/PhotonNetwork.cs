// Stand-in for the Photon networking client and its game server (neither is rebuilt): one
// in-process server holds the rooms and their players, and each answer reaches every active object
// as a message one frame after the call that causes it, as a network's would come.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum ConnectionState { Disconnected, Connecting, JoinedLobby, Joined }
public enum PhotonTargets { All, AllBuffered }

public class RoomOptions
{
	public int maxPlayers;
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}

public class PhotonPlayer
{
	public readonly int ID;
	public string name;
	public PhotonPlayer(int id, string name) { ID = id; this.name = name; }
}

public class RoomInfo
{
	public string name;
	/// <summary>0 for no limit.</summary>
	public int maxPlayers;
	public readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	public int playerCount { get { return players.Count; } }
	internal bool hasRoom { get { return maxPlayers == 0 || playerCount < maxPlayers; } }
}

public class Room : RoomInfo { }

public static class PhotonNetwork
{
	public static bool offlineMode;
	public static bool connected { get; private set; }
	public static bool insideLobby { get; private set; }
	public static ConnectionState connectionStateDetailed { get; private set; }
	public static Room room { get; private set; }
	public static PhotonPlayer player { get; private set; }
	public static string playerName { get { return player.name; } set { player.name = value; } }
	static int lastViewID;

	static PhotonNetwork() { PhotonServer.Reset(); }

	internal static void Reset()
	{
		offlineMode = connected = insideLobby = false;
		connectionStateDetailed = ConnectionState.Disconnected;
		room = null;
		player = new PhotonPlayer(1, "");
		lastViewID = 0;
	}

	public static void ConnectUsingSettings(string gameVersion)
	{
		connectionStateDetailed = ConnectionState.Connecting;
		Engine.Later(() => {
			connected = true;
			Engine.Broadcast("OnConnectedToPhoton");
			insideLobby = true;
			connectionStateDetailed = ConnectionState.JoinedLobby;
			Engine.Broadcast("OnJoinedLobby");
		});
	}


	public static void CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!InLobby("CreateRoom"))
			return;
		Engine.Later(() => {
			if (PhotonServer.rooms.Any(r => r.name == roomName))
				Engine.Broadcast("OnPhotonCreateRoomFailed", (object)new object[] { 32766, "A game with the name " + roomName + " already exists." });
			else
				Join(PhotonServer.AddRoom(roomName, roomOptions.maxPlayers));
		});
	}

	public static void JoinRandomRoom()
	{
		if (!InLobby("JoinRandomRoom"))
			return;
		Engine.Later(() => {
			Room free = PhotonServer.rooms.FirstOrDefault(r => r.hasRoom);
			if (free == null)
				Engine.Broadcast("OnPhotonRandomJoinFailed");
			else
				Join(free);
		});
	}

	public static void JoinRoom(string roomName)
	{
		if (!InLobby("JoinRoom"))
			return;
		Engine.Later(() => {
			Room found = PhotonServer.rooms.FirstOrDefault(r => r.name == roomName && r.hasRoom);
			if (found == null)
				Engine.Broadcast("OnPhotonJoinRoomFailed", (object)new object[] { 32758, "Game " + roomName + " is full or does not exist." });
			else
				Join(found);
		});
	}

	/// <summary>A room operation is sent from the lobby only; elsewhere the client logs an error and
	/// nothing answers.</summary>
	static bool InLobby(string operation)
	{
		if (!insideLobby)
			Debug.LogError(operation + " failed: the client is not in the lobby.");
		return insideLobby;
	}

	static void Join(Room joined)
	{
		joined.players.Add(player);
		room = joined;
		insideLobby = false;
		connectionStateDetailed = ConnectionState.Joined;
		Engine.Broadcast("OnJoinedRoom");
	}

	/// <summary>The lobby's rooms; none outside the lobby.</summary>
	public static RoomInfo[] GetRoomList() { return insideLobby ? PhotonServer.rooms.ToArray() : new RoomInfo[0]; }

	/// <summary>The player's number × 1000 + n.</summary>
	public static int AllocateViewID() { return player.ID * 1000 + ++lastViewID; }
}

/// <summary>The in-process game server: the host adds other players' rooms, and other players to a
/// room, as the server would report them.</summary>
public static class PhotonServer
{
	internal static readonly List<Room> rooms = new List<Room>();
	static int lastPlayerID;

	public static void Reset()
	{
		rooms.Clear();
		lastPlayerID = 1;
		PhotonNetwork.Reset();
	}

	public static Room AddRoom(string name, int maxPlayers)
	{
		var room = new Room { name = name, maxPlayers = maxPlayers };
		rooms.Add(room);
		return room;
	}

	public static PhotonPlayer AddPlayer(Room room, string name)
	{
		var player = new PhotonPlayer(++lastPlayerID, name);
		room.players.Add(player);
		return player;
	}

	/// <summary>A player leaves; those in its room hear OnPhotonPlayerDisconnected.</summary>
	public static void RemovePlayer(Room room, PhotonPlayer player)
	{
		room.players.Remove(player);
		if (room == PhotonNetwork.room)
			Engine.Later(() => Engine.Broadcast("OnPhotonPlayerDisconnected", player));
	}
}
