using UnityEngine;

/// <summary>
/// Puts one of its textures, picked by name, on its renderer's material.
/// </summary>
public class TextureChanger : MonoBehaviour
{
  public Texture[] textures;

  public void SetCurrentTexture(string textureName)
  {
    foreach (Texture texture in textures)
    {
      if (texture.name == textureName)
      {
        renderer.material.mainTexture = texture;
      }
    }
  }
}
