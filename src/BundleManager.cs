using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The asset bundles that the game's start loads, one for each stream item type.
/// </summary>
public static class BundleManager
{
  static Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

  public static void AddBundle(string type, AssetBundle bundle)
  {
    bundles[type] = bundle;
  }

  /// <summary>
  /// Null when no bundle is registered for the type.
  /// </summary>
  public static AssetBundle GetBundle(string type)
  {
    AssetBundle bundle;
    return bundles.TryGetValue(type, out bundle) ? bundle : null;
  }
}
