using UnityEngine;

public class GUICharacterController : MonoBehaviour
{

  /// <summary>
  /// The scene's player object. It is CharacterManager.PlayerOject under another name.
  /// </summary>
  public GameObject PlayerOject
  {
    get { return CharacterManager.PlayerOject; }
    set { CharacterManager.PlayerOject = value; }
  }

  public void SetPlayerObject(GameObject player)
  {
    PlayerOject = player;
  }
}
