/*
 * Drives the world create, load and join menus through the GUIGameController on the same object.
 * Whenever menus are reset, it hides whichever of the three is not kept open. It also starts a new
 * world named from a label.
 */
using UnityEngine;
using System;

public class GUIWorldController : MonoBehaviour
{

  public GameObject worldCreateMenu;
  public GameObject worldLoadMenu;
  public GameObject worldJoinMenu;
  public UILabel newWorldNameLabel;
  GUIGameController GC;

  void Start()
  {
    GC = gameObject.GetComponent<GUIGameController>();
    GC.onResetMenus += ShowMyMenu;
  }

  private void ShowMyMenu(GameObject KeepOpen)
  {
    if (KeepOpen != worldCreateMenu)
    {
      worldCreateMenu.SetActive(false);
    }
    if (KeepOpen != worldLoadMenu)
    {
      worldLoadMenu.SetActive(false);
    }
    if (KeepOpen != worldJoinMenu)
    {
      worldJoinMenu.SetActive(false);
    }
  }

  public void ShowNewWorldMenu()
  {
    GC.ShowMenu(worldCreateMenu);
    // Unlike the load and join menus, this one is also set active directly after ShowMenu.
    worldCreateMenu.SetActive(true);
  }

  public void ShowLoadWorldMenu()
  {
    GC.ShowMenu(worldLoadMenu);
  }

  public void ShowJoinWorldMenu()
  {
    GC.ShowMenu(worldJoinMenu);
  }

  public void CreateNewWorld ()
  {
    WorldManager.NewWorld(newWorldNameLabel.text);
  }
}
