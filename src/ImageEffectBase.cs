using UnityEngine;

[AddComponentMenu("")]
[RequireComponent (typeof (Camera))]
public class ImageEffectBase : MonoBehaviour {
	
	/// Provides a shader property that is set in the inspector
	/// and a material instantiated from the shader
public	Shader shader;
 private Material m_Material;

	/// <summary>
	/// Disables the effect if the platform or shader can't run it. A disabled component gets no
	/// OnRenderImage calls.
	/// </summary>
	protected virtual void Start (){
		
		if (!SystemInfo.supportsImageEffects) {
			enabled = false;
			return;
		}
		
		if (!shader || !shader.isSupported) 
			enabled = false;
	}
 
	/// <summary>
	/// Created on first use. HideAndDontSave keeps it out of the hierarchy and scene, so OnDisable
	/// destroys it by hand.
	/// </summary>
	protected Material material { 
		get{
			if (m_Material == null) {
			 m_Material = new Material(shader);
			 m_Material.hideFlags = HideFlags.HideAndDontSave;
			} 
			return m_Material;
		} 
	}
 
	/// <summary>
	/// If the effect is enabled again, the getter builds a new material.
	/// </summary>
	protected virtual void OnDisable() {
	 if (m_Material) {
	 			 DestroyImmediate(m_Material);
	}
	}
}
