/*
 * Fills the scroll list once, in Start, with the rooms PhotonNetwork reports at that moment, one
 * row per RoomInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class JoinList : MonoBehaviour
{

  public AdvenceListContent scrollContent;

  void Start()
  {

    List<object> data = new List<object>();
    RoomInfo[] roomList = PhotonNetwork.GetRoomList();
    for (int i = 0; i < roomList.Length; i++)
    {
      data.Add(roomList[i]);
    }
    scrollContent.setData(data);
  }
}
