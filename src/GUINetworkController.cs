using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Runs the Photon connection, room hosting and joining, and room chat. It spawns one player mesh
/// per player in the room, keyed by player ID.
/// </summary>
public class GUINetworkController : MonoBehaviour
{
  public UILabel NetworkInfo;
  public UILabel GameInfo;
  public UILabel JoinInfo;
  public GameObject chatPannel;
  public UITextList chatMessages;
  public UIInput chatInput;
  public GameObject PlayerPrefab;
  GUICharacterController charController;
  private networkAction currentAction;
  Dictionary<int, GameObject> PlayerMeshes;

  // Use this for initialization
  void Start()
  {
    PlayerMeshes = new Dictionary<int, GameObject>();
    chatPannel.SetActive(false);
    // Stay offline until the player hosts or joins. ConnectToPhoton switches offline mode off.
    PhotonNetwork.offlineMode = true;
    charController = gameObject.GetComponent<GUICharacterController>();
  }
  void Update()
  {
    // If the NetworkInfo label is shown on the screen update it with the connection state. 
    if (NetworkInfo != null && NetworkInfo.isVisible)
    {
      NetworkInfo.text = PhotonNetwork.connectionStateDetailed.ToString();
    }
  }

  public static void ConnectToPhoton()
  {
    PhotonNetwork.offlineMode = false;
    if (!PhotonNetwork.connected)
    {
      // Connect to the photon master-server. We use the gameversion as the gameversion.
      PhotonNetwork.ConnectUsingSettings("Alpha");
    }
  }

  public void CreateRoom() {
    if (PhotonNetwork.insideLobby) {
      RoomOptions myRoomOptions = new RoomOptions() { maxPlayers = 4 };
      // The room name is "<character>:<world>", so character "Ash" in world "Vale" hosts room
      // "Ash:Vale". Room names must be unique, so a clash ends in OnPhotonCreateRoomFailed.
      PhotonNetwork.CreateRoom(CharacterManager.CurrentCharacter.Name + ":" + WorldManager.currentWorld.WorldName, myRoomOptions, TypedLobby.Default);
    }else{
      // Not in a lobby yet: connect and remember the intent. OnJoinedLobby completes it once the
      // lobby is reached.
      ConnectToPhoton();
      currentAction = networkAction.host;
      NetworkManager.isHost = true;
    }
   
    // The game stays paused until OnJoinedRoom or OnPhotonCreateRoomFailed unpauses it.
    GameManager.PauseGame();
  }

  public void JoinRandomRoom() {

    if (PhotonNetwork.insideLobby)
    {
      PhotonNetwork.JoinRandomRoom();
    }else{
      ConnectToPhoton();
      currentAction = networkAction.joinRandom;
      NetworkManager.isHost = false;
    }
    
  }

  void OnConnectedToPhoton() {
   PhotonNetwork.playerName = CharacterManager.CurrentCharacter.Name;
  }

  void OnJoinedLobby() {
    if(currentAction == networkAction.host){
      PhotonNetwork.CreateRoom(CharacterManager.CurrentCharacter.Name + ":" + WorldManager.currentWorld.WorldName, new RoomOptions() { maxPlayers = 4 }, TypedLobby.Default);
    }
	  if(currentAction == networkAction.joinRandom){
      PhotonNetwork.JoinRandomRoom();
    }
  }

  void OnPhotonCreateRoomFailed(object[] codeAndMsg)
  {
    // Index 0 holds the error code and index 1 holds the message.
    JoinInfo.text = "Could not create Game. " + codeAndMsg[1];
    GameManager.UnPauseGame();
  }


  void OnPhotonRandomJoinFailed()
  {
  	JoinInfo.text = "No available games, please start a new game and host!";
  }

  void OnJoinedRoom()
  {
    chatPannel.SetActive(true);
  	// Create the network instantiation magic
  	PhotonView pView = PhotonView.Get(this);
    int viewID = PhotonNetwork.AllocateViewID();
	// Hide the local offline player object, because SpawnPlayer creates the networked one.
	charController.PlayerOject.SetActive(false);
    // AllBuffered means players who join later also receive this spawn and see players already in
    // the room.
    pView.RPC("SpawnPlayer", PhotonTargets.AllBuffered,viewID,CharacterManager.CurrentCharacter.CurrentPosition, CharacterManager.CurrentCharacter.CurrentTexture);
	
    GameInfo.text = "You are in room " + PhotonNetwork.room.name;
    SendChatMessage("Welcome "+PhotonNetwork.playerName+" to "+PhotonNetwork.room.name);
    GameManager.UnPauseGame();

  }

  void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
  {
    SendChatMessage("Player " + otherPlayer.name + " disconnected");
    // This expects SpawnPlayer to have registered a mesh under this ID. An unknown ID throws
    // KeyNotFoundException.
    GameObject PlayerMesh = PlayerMeshes[otherPlayer.ID];
    Destroy(PlayerMesh);
    PlayerMeshes.Remove(otherPlayer.ID);
  }

  public void SendChatMessage(string myMessage)
  {
    PhotonView pView = PhotonView.Get(this);
    pView.RPC("ChatMessage", PhotonTargets.All, myMessage);
    chatInput.value = string.Empty;
    chatInput.isSelected = false;
  }

  public void SendUserChatMessage(string myMessage)
  {
    PhotonView pView = PhotonView.Get(this);
    pView.RPC("ChatMessage", PhotonTargets.All, PhotonNetwork.playerName+":"+myMessage);
    chatInput.value = string.Empty;
    chatInput.isSelected = false;
  }

  [RPC]
  public void ChatMessage(string myMessage)
  {
    // Empty messages are not added to the chat list.
    if (myMessage != string.Empty)
    {
      // Every occurrence of the local player's name is coloured red. The "[-]" closes the colour.
      myMessage = myMessage.Replace(PhotonNetwork.playerName, "[FF3333]" + PhotonNetwork.playerName + "[-]");
      chatMessages.Add("[000000]" + myMessage + "[-]");
    }
  }

  [RPC]
  public void SpawnPlayer(int viewID, Vector3 Position, string Color)
  {
  
    GameObject pmesh = (GameObject)Instantiate(PlayerPrefab, Position, Quaternion.identity);
    PhotonView pView = pmesh.GetComponent<PhotonView>();
    // Every client assigns the sender's allocated ID, so all copies share one PhotonView and
    // owner.
    pView.viewID = viewID;
	// Only the local player's own mesh becomes the player object.
	if(pView.isMine)
		charController.SetPlayerObject (pmesh);
	// On remote copies, input, movement, attacks, camera and colliders are switched off, leaving a
	// mesh driven only by the network.
	if(!pView.isMine){
		pmesh.GetComponent<CharacterController>().enabled = false;
		pmesh.GetComponent<DragonInput>().enabled = false;
		pmesh.GetComponent<AttackStates>().enabled = false;
        pmesh.GetComponentInChildren<Camera>().enabled = false;
		BoxCollider[] myBoxColliders = pmesh.GetComponentsInChildren<BoxCollider> ();
		foreach (BoxCollider box in myBoxColliders) {
			box.enabled = false;
		}
	}
	TextureChanger myTextureChanger = pmesh.GetComponentInChildren<TextureChanger> ();
	if(myTextureChanger != null){
		myTextureChanger.SetCurrentTexture(Color);
	}
    // Player IDs are unique in a room, while two players may share a name.
    PlayerMeshes.Add(pView.owner.ID, pmesh);
    
  }

  enum networkAction
  {
    joinRandom,
    host
  }
}
