public static class NetworkManager
{
  // Whether this player hosts the room it plays in.
  public static bool isHost;
}
