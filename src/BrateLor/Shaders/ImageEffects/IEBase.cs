/*
 * Base for image effects: lazily builds a material from a shader and blits a source to a
 * destination through it. The material is destroyed when the component is disabled.
 */
using UnityEngine;

namespace BrateLor.Shaders.ImageEffects
{
    [ExecuteInEditMode]
    [System.Serializable]
	public class IEBase : MonoBehaviour 
	{
		#region Variables/accessors.

		protected Shader shader { get; set; }
		/// <summary>
		/// A subclass must set shader before first access. HideAndDontSave keeps the material out
		/// of the scene file, which matters because the class runs in edit mode.
		/// </summary>
		protected Material material 
		{ 
			get 
			{ 
				if (!_material) 
				{
					_material = new Material(shader);
                    _material.hideFlags = HideFlags.HideAndDontSave;
				}
			
				return _material; 
			} 
		}
		
		protected Camera camera
		{
			get
			{
				// Looks up the Camera on the same object once and caches it.
				if (!_camera) 
				{
					_camera = GetComponent<Camera>();
				}
                
				return _camera;
			}
		}
		
		private Material _material;
		private Camera _camera;
		
		#endregion

		#region Methods.
		
		protected void blit(RenderTexture source, RenderTexture destination)
		{
			Graphics.Blit(source, destination, material);
		}
		
		#endregion

		private void Awake() {}
		
		// Use this for initialization
		private void Start() {}
		
		// Update is called once per frame
		private void Update() {}

		private void OnRenderImage(RenderTexture source, RenderTexture destination) {}
		
		private void OnDisable() 
		{
			// After DestroyImmediate the Unity null check fails, so the next material access
			// builds a new one.
			if (_material) DestroyImmediate(_material);
		}
	}
}
