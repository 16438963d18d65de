/*
 * One row of the room list: it shows a RoomInfo's index, name and player counts, and joins that
 * room by name when clicked.
 */
using UnityEngine;
using System;
using Object = System.Object;

public class JoinListItem : BaseListItem
{
  public UILabel indexLabel;
  public UILabel roomNameLabel;
  public UILabel userCount;
  public UILabel maxUserCount;
  public RoomInfo data;

  public override void OnSetItemData(int index, System.Object obj)
  {
    base.OnSetItemData(index, obj);
    // Any object other than a RoomInfo throws InvalidCastException here.
    data = (RoomInfo)obj;
    indexLabel.text = index.ToString();
    roomNameLabel.text = data.name;
    userCount.text = data.playerCount.ToString();
    maxUserCount.text = data.maxPlayers.ToString();
    // Assigning rather than adding keeps a reused row at a single click handler.
    UIEventListener.Get(gameObject).onClick = JoinWorld;
  }

  public override void OnStopedList()
  {
    base.OnStopedList();
  }


  void JoinWorld(GameObject go)
  {
    PhotonNetwork.JoinRoom(roomNameLabel.text);
  }


}
