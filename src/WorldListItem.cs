/*
 * One row of the world list: it shows its index and world name, and loads that world when clicked.
 */
using UnityEngine;
using System;
using Object = System.Object;

public class WorldListItem : BaseListItem
{
  public UILabel indexLabel;
  public UILabel worldNameLabel;

  private ListItemData data;

  public override void OnSetItemData(int index, System.Object obj)
  {
    base.OnSetItemData(index, obj);
    data = (ListItemData)obj;
    indexLabel.text = index.ToString();
    worldNameLabel.text = data.name;
    UIEventListener.Get(gameObject).onClick = LoadWorld;
  }

  public override void OnStopedList()
  {
    base.OnStopedList();
  }


  void LoadWorld(GameObject go)
  {
    // The label holds data.name from OnSetItemData, so this loads the row's own world.
    WorldManager.LoadWorld (worldNameLabel.text);
  }


}
