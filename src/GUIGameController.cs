using UnityEngine;

/// <summary>
/// Shows one menu at a time: every menu controller closes its menus on onResetMenus, except the one
/// to keep open.
/// </summary>
public class GUIGameController : MonoBehaviour
{

  public delegate void ResetMenusAction(GameObject KeepOpen);
  public event ResetMenusAction onResetMenus;

  public void ShowMenu(GameObject menu)
  {
    if (onResetMenus != null)
    {
      onResetMenus(menu);
    }
    menu.SetActive(true);
  }
}
