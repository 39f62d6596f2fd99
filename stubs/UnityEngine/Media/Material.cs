// Stand-in for UnityEngine's Material and MaterialPropertyBlock: named colors, texture offsets and floats.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, float> floats = new();
		Dictionary<string, Color> colors = new();
		Dictionary<string, Vector2> offsets = new();

		/// <summary>
		/// Unity has no shaderless constructor; here a material holds only its property maps, with
		/// no shader.
		/// </summary>
		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			floats = new(source.floats);
			colors = new(source.colors);
			offsets = new(source.offsets);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : Color.white; }
		public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
		public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 o) ? o : new Vector2(0f, 0f); }
	}

	public sealed class MaterialPropertyBlock
	{
		internal Dictionary<string, float> floats = new();

		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
		public void Clear() { floats.Clear(); }
	}
}
