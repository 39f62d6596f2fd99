// Stand-in for UnityEngine's Renderer, MeshRenderer and RenderSettings: draws nothing, keeps enabled, materials, a property block, the skybox.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		bool own;
		// Replaced, never changed, on each SetPropertyBlock, so clones can share it.
		Dictionary<string, float> block = new();

		public Material sharedMaterial
		{
			get { return shared; }
			set { shared = value; own = false; }
		}

		// The renderer's own copy of its material, made at first use.
		public Material material
		{
			get
			{
				if (!own && shared != null)
				{
					shared = new Material(shared);
					own = true;
				}
				return shared;
			}
			set { shared = value; own = true; }
		}

		public void GetPropertyBlock(MaterialPropertyBlock properties)
		{
			properties.floats = new(block);
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties)
		{
			block = properties == null ? new() : new(properties.floats);
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
	}
}
