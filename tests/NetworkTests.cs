/*
 * Exercises hosting, joining, the join list, chat, remote players and NPC calls through GUI
 * messages and PhotonView calls, with PhotonServer supplying rooms and players and Frames letting
 * the replies arrive. Host types a world name, creates that world and hosts a room for it. Join
 * adds an open four-player room, asks for a random room and returns the room it added.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class NetworkTests : SceneTest
{
	GUINetworkController Net { get { return scene.Gui.GetComponent<GUINetworkController>(); } }
	UILabel Label(string name) { return scene.Named[name].GetComponent<UILabel>(); }

	void Host(string world)
	{
		Label("WorldNameLabel").text = world;
		scene.Gui.SendMessage("CreateNewWorld");
		scene.Gui.SendMessage("CreateRoom");
		Frames(2);
	}

	Room Join(string room)
	{
		Room joined = PhotonServer.AddRoom(room, 4);
		scene.Gui.SendMessage("JoinRandomRoom");
		Frames(2);
		return joined;
	}

	[Fact]
	public void HostingOpensTheRoomAndSpawnsTheCharacter()
	{
		Host("Vale");
		GameObject mesh = CharacterManager.PlayerOject;
		// The room name is the character name, a colon and the world, so Dragon and Vale give
		// Dragon:Vale.
		Assert.Equal("Dragon:Vale", PhotonNetwork.room.name);
		// The player is an Instantiate clone, hence the (Clone) suffix; it is live with its input
		// on, while the scene's own dragon is off.
		Assert.Equal("Dragon(Clone)", mesh.name);
		Assert.True(mesh.activeInHierarchy && mesh.GetComponent<DragonInput>().enabled);
		Assert.Equal("Red", mesh.GetComponentInChildren<Renderer>().material.mainTexture.name);
		Assert.False(scene.Dragon.activeSelf);
		Assert.Equal("[000000]Welcome [FF3333]Dragon[-] to [FF3333]Dragon[-]:Vale[-]", Net.chatMessages.lines.Single());
		Assert.Equal(GameManager.GameState.Running, GameManager.CurrentState);
	}

	[Fact]
	public void HostingATakenNameFailsAndARetryFromTheLobbyHosts()
	{
		PhotonServer.AddRoom("Dragon:Vale", 4);
		Host("Vale");
		// A taken name fails with that message, joins no room and leaves the scene's dragon
		// active.
		Assert.Equal("Could not create Game. A game with the name Dragon:Vale already exists.", Label("JoinInfo").text);
		Assert.Null(PhotonNetwork.room);
		Assert.True(scene.Dragon.activeSelf);
		// A retry from the lobby, with the world made directly, hosts a four-player room.
		WorldManager.NewWorld("Moor");
		scene.Gui.SendMessage("CreateRoom");
		Frames(1);
		Assert.Equal("Dragon:Moor", PhotonNetwork.room.name);
		Assert.Equal(4, PhotonNetwork.room.maxPlayers);
	}

	[Fact]
	public void JoinRandomRoomReportsNoGamesThenJoinsAnOpenRoom()
	{
		scene.Gui.SendMessage("JoinRandomRoom");
		Frames(2);
		Assert.Equal("No available games, please start a new game and host!", Label("JoinInfo").text);
		Assert.Same(Join("Bo:Vale"), PhotonNetwork.room);
	}

	/// <summary>Connects (a random join with no room to join), then opens the join menu on the
	/// lobby's two rooms.</summary>
	JoinListItem[] JoinRows()
	{
		// The first random join finds no room, and the two rooms are added only after it: an empty
		// Ash:Vale and a Bo:Moor holding Bo.
		scene.Gui.SendMessage("JoinRandomRoom");
		Frames(2);
		PhotonServer.AddRoom("Ash:Vale", 4);
		PhotonServer.AddPlayer(PhotonServer.AddRoom("Bo:Moor", 4), "Bo");
		scene.Gui.SendMessage("ShowJoinWorldMenu");
		Frames(1);
		return scene.Named["JoinList"].transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<JoinListItem>()).ToArray();
	}

	[Fact]
	public void JoinListShowsTheLobbysRoomsAndARowClickJoinsItsRoom()
	{
		JoinListItem[] rows = JoinRows();
		// Rows show the room name, player count and maximum; clicking Bo:Moor joins it as its
		// second player.
		Assert.Equal(new[] { "Ash:Vale 0/4", "Bo:Moor 1/4" }, rows.Select(r => r.roomNameLabel.text + " " + r.userCount.text + "/" + r.maxUserCount.text));
		rows[1].gameObject.SendMessage("OnClick");
		Frames(1);
		Assert.Equal("Bo:Moor", PhotonNetwork.room.name);
		Assert.Equal(2, PhotonNetwork.room.playerCount);
	}

	[Fact]
	public void ARowClickWhileInARoomJoinsNothing()
	{
		JoinListItem[] rows = JoinRows();
		// This join takes the empty Ash:Vale, as the counts of one each show, and clicks made
		// while in a room change neither the room nor any count.
		scene.Gui.SendMessage("JoinRandomRoom");
		Frames(1);
		Room vale = PhotonNetwork.room;
		rows[1].gameObject.SendMessage("OnClick");
		rows[0].gameObject.SendMessage("OnClick");
		Frames(2);
		Assert.Same(vale, PhotonNetwork.room);
		Assert.Equal(new[] { 1, 1 }, rows.Select(r => r.data.playerCount));
	}

	[Fact]
	public void ChatColoursTheSenderDropsEmptyMessagesAndClearsTheInput()
	{
		Join("Bo:Vale");
		var lines = Net.chatMessages.lines;
		Net.chatInput.value = "hi Bo";
		// The sender's name is coloured and the input is cleared; an empty message adds no line.
		scene.Gui.SendMessage("SendUserChatMessage", Net.chatInput.value);
		Assert.Equal("[000000][FF3333]Dragon[-]:hi Bo[-]", lines.Last());
		Assert.Equal("", Net.chatInput.value);
		int count = lines.Count;
		scene.Gui.SendMessage("SendChatMessage", "");
		Assert.Equal(count, lines.Count);
	}

	[Fact]
	public void ARemotePlayersMeshGoesWhenItDisconnects()
	{
		Room room = Join("Bo:Vale");
		GameObject own = CharacterManager.PlayerOject;
		PhotonPlayer ash = PhotonServer.AddPlayer(room, "Ash");
		// The remote view ID is the player ID times 1000 plus 1, so player 2 would give 2001; the
		// lookup below finds the spawned copy by that ID.
		PhotonView.Get(scene.Gui).RPC("SpawnPlayer", PhotonTargets.AllBuffered, ash.ID * 1000 + 1, new Vector3(5, 0, 5), "Green");
		GameObject remote = GameObject.FindGameObjectsWithTag("Player").Single(g => g.GetComponent<PhotonView>().viewID == ash.ID * 1000 + 1);
		Assert.False(remote.GetComponent<DragonInput>().enabled || remote.GetComponent<AttackStates>().enabled || remote.GetComponentInChildren<Camera>().enabled);
		Assert.All(remote.GetComponentsInChildren<Collider>().Where(c => c is BoxCollider || c is CharacterController), c => Assert.False(c.enabled));
		PhotonServer.RemovePlayer(room, ash);
		Frames(1);
		// The test uses remote == null because UnityEngine.Object's == treats a destroyed object
		// as null.
		Assert.True(remote == null);
		Assert.Equal("[000000]Player Ash disconnected[-]", Net.chatMessages.lines.Last());
		// The local player stays the character's object.
		Assert.Same(own, CharacterManager.PlayerOject);
	}

	[Fact]
	public void NpcRpcsKillRespawnAndIgnite()
	{
		GameObject villager = scene.VillagerList[2];
		itemState item = villager.GetComponent<itemState>();
		PhotonView view = PhotonView.Get(villager);
		// The villager takes damage first, so the respawn can be seen restoring full HP.
		item.takeDamage(new DamageStruct { amount = 50, damageType = DamageType.physical });
		view.RPC("KillNPC", PhotonTargets.All);
		Assert.True(item.isDead() && !villager.activeSelf);
		view.RPC("RespawnNPC", PhotonTargets.All);
		Assert.True(!item.isDead() && villager.activeSelf && item.getHP() == item.maxHP);
		view.RPC("IgniteNPC", PhotonTargets.All);
		Assert.True(item.burning);
		Frames(10);
		Assert.True(item.getHP() < item.maxHP);
	}

	[Fact]
	public void NetworkInfoShowsTheConnectionStateOnlyWhileVisible()
	{
		UILabel info = Label("NetworkInfo");
		// While the label is inactive it keeps its old text as the connection changes; one frame
		// after it is shown again it reads JoinedLobby.
		info.gameObject.SetActive(false);
		scene.Gui.SendMessage("JoinRandomRoom");
		Frames(1);
		Assert.Equal("Disconnected", info.text);
		info.gameObject.SetActive(true);
		Frames(1);
		Assert.Equal("JoinedLobby", info.text);
	}
}
