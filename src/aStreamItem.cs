using UnityEngine;

/// <summary>
/// One item of a stream: its Type is its tag, which picks the bundle it loads from.
/// </summary>
public class aStreamItem
{
  public string Name;
  public Vector3 Position;
  public StreamController.itemStatus status;
  public string Type;
}
