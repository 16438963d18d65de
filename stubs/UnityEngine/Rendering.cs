// Stand-in for the Unity engine (not the engine, and no renderer): cameras, lights, materials and
// textures as plain data, and the image-effect calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>What this camera rendered in the last frame: the end of its image-effect chain.</summary>
		public RenderTexture targetTexture;

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				return Engine.Active<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
			}
		}

		/// <summary>Sends OnRenderImage(source, destination) to the enabled behaviours of each object
		/// with an enabled camera, each one's destination the next one's source.</summary>
		internal static void RenderAll()
		{
			foreach (Camera camera in Engine.Active<Camera>().Where(c => c.enabled).ToList())
			{
				var image = new RenderTexture();
				foreach (Behaviour b in camera.gameObject.components.OfType<Behaviour>().ToList())
				{
					var destination = new RenderTexture();
					if (b.enabled && Engine.Send(b, "OnRenderImage", image, destination))
						image = destination;
				}
				camera.targetTexture = image;
			}
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		Material instance;

		/// <summary>This renderer's own copy of its shared material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (instance == null && sharedMaterial != null)
					instance = new Material(sharedMaterial);
				return instance;
			}
			set { sharedMaterial = instance = value; }
		}
	}

	public class Shader : Object
	{
		public bool isSupported = true;
	}

	public class Texture : Object { }

	/// <summary>Records what was drawn into it.</summary>
	public class RenderTexture : Texture
	{
		public Texture source;
		public Material material;
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Shader shader;
		public Texture mainTexture;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			mainTexture = source.mainTexture;
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
		}
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName)
		{
			float value;
			return floats.TryGetValue(propertyName, out value) ? value : 0f;
		}
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName)
		{
			Texture texture;
			return textures.TryGetValue(propertyName, out texture) ? texture : null;
		}
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture destination, Material material)
		{
			destination.source = source;
			destination.material = material;
		}
	}

	public static class SystemInfo
	{
		public static bool supportsImageEffects = true;
	}
}
