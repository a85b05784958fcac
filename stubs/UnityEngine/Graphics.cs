// Stand-in for UnityEngine's meshes, renderers, materials, textures and audio, kept as data (nothing is drawn or played).
using System;
using System.IO;

namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Vector2[] uv2 = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		// Indices of another topology than triangles (SetIndices), one set for the whole mesh.
		int[] indices = new int[0];
		public MeshTopology topology;
		public Mesh() { name = "Mesh"; }
		public void SetIndices(int[] indices, MeshTopology topology, int submesh) { this.indices = indices; this.topology = topology; }
		public int[] GetIndices(int submesh) { return indices; }
		public Bounds bounds
		{
			get
			{
				if (vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
				Bounds b = new Bounds(vertices[0], Vector3.zero);
				foreach (Vector3 v in vertices) b.Encapsulate(v);
				return b;
			}
		}
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; indices = new int[0]; }
		public void RecalculateNormals()
		{
			normals = new Vector3[vertices.Length];
			// Every normal is set to Vector3.back whatever the triangles are; Unity computes each
			// normal from the triangles around the vertex.
			for (int i = 0; i < normals.Length; i++) normals[i] = Vector3.back;
		}
		public void Optimize() { }
	}

	public enum MeshTopology { Triangles, Lines, LineStrip }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// The getter hands out the shared mesh itself, creating one if none is set; Unity's mesh
		/// getter gives a copy of the shared mesh owned by this filter, so edits here also reach
		/// every other user of the shared mesh.
		/// </summary>
		public Mesh mesh
		{
			get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; }
			set { sharedMesh = value; }
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial = new Material();
		/// <summary>
		/// This returns the shared material itself, so a change affects every renderer that shares
		/// it; Unity's material getter gives this renderer its own copy.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
		// The world-space box of the object's mesh; without a mesh, a unit box scaled by the transform.
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				if (filter == null || filter.sharedMesh == null || filter.sharedMesh.vertices.Length == 0) return new Bounds(transform.position, transform.lossyScale);
				Bounds local = filter.sharedMesh.bounds;
				Bounds b = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? local.min.x : local.max.x, (i & 2) == 0 ? local.min.y : local.max.y, (i & 4) == 0 ? local.min.z : local.max.z)));
				}
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Texture : Object
	{
		public int width, height;
	}
	public enum TextureFormat { Alpha8, RGB24, RGBA32, ARGB32 }

	public class Texture2D : Texture
	{
		public byte[] data = new byte[0];
		public Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		// Reads the picture's size from a PNG or JPEG header; the pixels are kept as the file's bytes.
		public bool LoadImage(byte[] bytes)
		{
			if (bytes == null || bytes.Length < 24) return false;
			data = bytes;
			if (bytes[0] == 0x89 && bytes[1] == (byte)'P')
			{
				width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
				height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
				return true;
			}
			for (int i = 2; i + 8 < bytes.Length; i++)
			{
				if (bytes[i] == 0xFF && (bytes[i + 1] == 0xC0 || bytes[i + 1] == 0xC2))
				{
					height = bytes[i + 5] << 8 | bytes[i + 6];
					width = bytes[i + 7] << 8 | bytes[i + 8];
					return true;
				}
			}
			return false;
		}
		// Pixels set one by one wait until Apply uploads them; pixels holds what the texture shows (the picture's bytes are not re-encoded).
		public Color[] pixels;
		Color[] pending;
		public void SetPixel(int x, int y, Color color)
		{
			if (pending == null) pending = pixels == null ? new Color[width * height] : (Color[])pixels.Clone();
			if (x >= 0 && x < width && y >= 0 && y < height) pending[y * width + x] = color;
		}
		public void Apply() { if (pending != null) pixels = pending; pending = null; }
	}

	public class AudioClip : Object
	{
	}

	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying;
		/// <summary>
		/// isPlaying turns true whenever a clip is set and stays true until set by hand, because
		/// nothing plays; in Unity it turns false once the clip has finished.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
	}

	public class TextAsset : Object
	{
		public byte[] bytes = new byte[0];
	}
}
