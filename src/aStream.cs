using System.Collections.Generic;

/// <summary>
/// StreamController's snapshot of a stream: its settings and its items.
/// </summary>
public class aStream
{
  public string Name;
  public float refreshDistance;
  public float DestroyRespawnRate;
  public bool SetItemsOnLand;
  public float visibleDistance;
  public float waitingDistance;
  public List<aStreamItem> StreamItems = new List<aStreamItem>();
}
