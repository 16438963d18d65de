/*
 * Feeds the world scroll list. Start fills it with Dataleng placeholder rows, and
 * GetWorldsFromFile replaces them with one row per saved world name.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldList : MonoBehaviour {

  public AdvenceListContent scrollContent;
  public int Dataleng = 3000;

  void Start() {
    
    List<object> data = new List<object>();
    // With the default of 3000, this makes 3000 identical "A World" rows.
    for (int i = 0; i < Dataleng; i++) {
      ListItemData myItem = new ListItemData();
      myItem.name = "A World";
      myItem.clickCount = 0;
      data.Add(myItem);
    }
    scrollContent.setData(data);

    targetIndex = UnityEngine.Random.Range(0, Dataleng);
  }

  int targetIndex;

  /// <summary>
  /// Replaces the list with the saved worlds, one row each.
  /// </summary>
  public void GetWorldsFromFile ()
  {
    List<object> data = new List<object>();
    foreach (string worldName in WorldManager.SavedWorldNames()) {
      ListItemData myItem = new ListItemData();
      myItem.name = worldName;
      myItem.clickCount = 0;
      data.Add(myItem);
    }
    // With no saved worlds, the list is set empty.
    scrollContent.setData(data);
  }
}
