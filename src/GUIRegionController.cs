using UnityEngine;

/// <summary>
/// Shows the region select menu through the GUIGameController on the same object, and hides it when
/// menus are reset to keep some other menu open.
/// </summary>
public class GUIRegionController : MonoBehaviour
{

  public GameObject regionSelectMenu;
  GUIGameController GC;

  void Start()
  {
    GC = gameObject.GetComponent<GUIGameController>();
    GC.onResetMenus += ShowMyMenu;
  }

  public void ShowRegionSelectMenu()
  {
    GC.ShowMenu(regionSelectMenu);
  }

  private void ShowMyMenu(GameObject KeepOpen)
  {
    if (KeepOpen != regionSelectMenu)
    {
      regionSelectMenu.SetActive(false);
    }
  }

  public void LoadFoothillsOfMahr(){
    // Picking this region only resumes the game.
    GameManager.UnPauseGame();
  }
}
