/// <summary>
/// A saved world. WorldManager writes and reads only its WorldName.
/// </summary>
public class World
{
  public string WorldName;
}
