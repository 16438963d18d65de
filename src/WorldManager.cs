using UnityEngine;
using System.IO;
using System.Linq;

/// <summary>
/// Saves each world as one file in a Worlds folder under the persistent data path, and holds the
/// world being played.
/// </summary>
public static class WorldManager
{
  public static World currentWorld;

  static string WorldsFolder
  {
    get { return Path.Combine(Application.persistentDataPath, "Worlds"); }
  }

  static string WorldFile(string name)
  {
    return Path.Combine(WorldsFolder, name + ".world");
  }

  public static void NewWorld(string name)
  {
    World world = new World();
    world.WorldName = name;
    Directory.CreateDirectory(WorldsFolder);
    File.WriteAllText(WorldFile(name), world.WorldName);
    currentWorld = world;
  }

  /// <summary>
  /// A name with no saved world is logged and changes nothing.
  /// </summary>
  public static void LoadWorld(string name)
  {
    if (!File.Exists(WorldFile(name)))
    {
      Debug.Log("No saved world named " + name);
      return;
    }
    World world = new World();
    world.WorldName = File.ReadAllText(WorldFile(name));
    currentWorld = world;
  }

  public static string[] SavedWorldNames()
  {
    if (!Directory.Exists(WorldsFolder))
    {
      return new string[0];
    }
    return Directory.GetFiles(WorldsFolder, "*.world").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n).ToArray();
  }
}
