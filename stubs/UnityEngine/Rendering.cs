// Part of the stand-in for the Unity engine (UnityEngine): renderers, materials, shaders and meshes keep their state; nothing is drawn.
namespace UnityEngine
{
	public class Shader : Object { }

	public class Material : Object
	{
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
			renderQueue = source.renderQueue;
		}
		internal Material() { }

		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);
		public int renderQueue { get; set; } = 2000;
	}

	public class Mesh : Object
	{
		/// <summary>
		/// The getter returns the stored array itself, so writing into its elements changes the
		/// mesh. Unity's vertices getter returns a new copy on each read.
		/// </summary>
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int vertexCount => vertices.Length;
		public void RecalculateBounds() { }
	}

	public class Renderer : Component
	{
		Material[] mats = { new Material() };
		bool shared = true;

		public bool enabled { get; set; } = true;
		public bool useLightProbes { get; set; }

		// Reading material or materials gives this renderer its own copies, as in Unity.
		public Material material { get => materials[0]; set => mats = new[] { value }; }
		public Material[] sharedMaterials { get => mats; set { mats = value; shared = true; } }
		public Material[] materials
		{
			get
			{
				if (shared) { mats = System.Array.ConvertAll(mats, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }); shared = false; }
				return mats;
			}
			set { mats = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
		public bool updateWhenOffscreen { get; set; }
	}

	public class TrailRenderer : Renderer { }
}
