// Stand-in for the Unity engine: Renderer and its kinds, Material, Shader, Mesh, MeshFilter and TextMesh (they hold values, draw nothing).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Holds its materials and reports world bounds: those of the TextMesh on its object (sized by the
	/// text), else of the MeshFilter's mesh, else a point at the object's position. Reading
	/// material/materials gives this renderer its own copies of the shared materials, once.
	/// </summary>
	public class Renderer : Component
	{
		bool is_enabled = true;
		Material[] shared_materials = new Material[] { Material.Default };
		// The instance id of this renderer while it is visible, so that a copy made by Instantiate starts unseen.
		int visible_id;
		public int lightmapIndex = -1;
		public Vector4 lightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);

		public bool enabled
		{
			get { return is_enabled; }
			set { is_enabled = value; }
		}

		public bool isVisible
		{
			get { return visible_id == GetInstanceID(); }
		}

		public Material sharedMaterial
		{
			get { return shared_materials.Length > 0 ? shared_materials[0] : null; }
			set
			{
				if (shared_materials.Length == 0)
					shared_materials = new Material[1];
				shared_materials[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])shared_materials.Clone(); }
			set { shared_materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		public Material material
		{
			get
			{
				if (shared_materials.Length == 0)
					return null;
				return OwnCopy(0);
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < shared_materials.Length; i++)
					OwnCopy(i);
				return (Material[])shared_materials.Clone();
			}
			set { sharedMaterials = value; }
		}

		Material OwnCopy(int index)
		{
			Material m = shared_materials[index];
			if (m != null && m.owner != this)
			{
				m = new Material(m);
				m.name = shared_materials[index].name + " (Instance)";
				m.owner = this;
				shared_materials[index] = m;
			}
			return m;
		}

		public Bounds bounds
		{
			get { return WorldBounds(); }
		}

		internal virtual Bounds WorldBounds()
		{
			TextMesh text = gameObject.GetComponent<TextMesh>();
			if (text != null)
				return TransformBounds(text.LocalBounds(), transform.localToWorldMatrix);
			MeshFilter filter = gameObject.GetComponent<MeshFilter>();
			if (filter != null && filter.sharedMesh != null)
				return TransformBounds(filter.sharedMesh.bounds, transform.localToWorldMatrix);
			return new Bounds(transform.position, Vector3.zero);
		}

		/// <summary>The world box around the eight corners of a local box.</summary>
		internal static Bounds TransformBounds(Bounds local, Matrix4x4 matrix)
		{
			Vector3 lo = local.min, hi = local.max;
			Bounds result = new Bounds(matrix.MultiplyPoint3x4(lo), Vector3.zero);
			for (int i = 1; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z);
				result.Encapsulate(matrix.MultiplyPoint3x4(corner));
			}
			return result;
		}

		/// <summary>
		/// For the frame loop, once per frame after LateUpdate: a renderer is visible while it is enabled,
		/// its object is active and its bounds reach into the view of an enabled camera. Renderers whose
		/// visibility changed send OnBecameVisible / OnBecameInvisible to their object's scripts.
		/// </summary>
		internal static void UpdateVisibility()
		{
			List<Camera> cameras = new List<Camera>();
			List<Renderer> renderers = new List<Renderer>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					if (c is Camera cam && cam && cam.isActiveAndEnabled)
						cameras.Add(cam);
					else if (c is Renderer r && r && go.components.Exists(m => m is MonoBehaviour mb && (mb.HasMessage("OnBecameVisible") || mb.HasMessage("OnBecameInvisible"))))
						renderers.Add(r);
				}
			}
			foreach (Renderer r in renderers)
			{
				if (!r)
					continue;
				bool now = false;
				if (r.is_enabled && r.gameObject.activeInHierarchy)
				{
					Bounds b = r.WorldBounds();
					foreach (Camera cam in cameras)
						if (cam && cam.Sees(b))
						{
							now = true;
							break;
						}
				}
				if (now == r.isVisible)
					continue;
				r.visible_id = now ? r.GetInstanceID() : 0;
				r.gameObject.SendMessage(now ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class ParticleSystemRenderer : Renderer
	{
	}

	/// <summary>Holds its points, in world space; its bounds are around them.</summary>
	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[] { Vector3.zero, new Vector3(0f, 0f, 1f) };

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			positions[index] = position;
		}

		internal override Bounds WorldBounds()
		{
			Bounds b = new Bounds(positions[0], Vector3.zero);
			foreach (Vector3 p in positions)
				b.Encapsulate(p);
			return b;
		}
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			if (!found.TryGetValue(name, out Shader shader))
			{
				shader = new Shader();
				shader.name = name;
				found[name] = shader;
			}
			return shader;
		}
	}

	/// <summary>
	/// Holds named colours, textures and texture offsets; texture scales are not kept. A new material has
	/// _Color (white) and _MainTex (none); HasProperty is true for the colour and texture names it holds.
	/// </summary>
	public class Material : Object
	{
		internal Renderer owner;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material(Shader shader)
		{
			name = shader != null ? shader.name : "";
			colors["_Color"] = Color.white;
			textures["_MainTex"] = null;
		}

		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		static Material default_material;

		/// <summary>The material a new renderer starts with.</summary>
		internal static Material Default
		{
			get
			{
				if (default_material == null)
				{
					default_material = new Material(Shader.Find("Standard"));
					default_material.name = "Default-Material";
				}
				return default_material;
			}
		}

		public bool HasProperty(string propertyName)
		{
			return colors.ContainsKey(propertyName) || textures.ContainsKey(propertyName);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		public Color GetColor(string propertyName)
		{
			return colors.TryGetValue(propertyName, out Color c) ? c : new Color(0f, 0f, 0f, 0f);
		}

		public void SetColor(string propertyName, Color value)
		{
			colors[propertyName] = value;
		}

		public Texture GetTexture(string propertyName)
		{
			return textures.TryGetValue(propertyName, out Texture t) ? t : null;
		}

		public void SetTexture(string propertyName, Texture value)
		{
			textures[propertyName] = value;
		}

		public Vector2 GetTextureOffset(string propertyName)
		{
			return offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero;
		}

		public void SetTextureOffset(string propertyName, Vector2 value)
		{
			offsets[propertyName] = value;
		}

		public void SetTextureScale(string propertyName, Vector2 value)
		{
		}
	}

	/// <summary>A mesh holds only its local bounds and submesh count (both settable).</summary>
	public sealed class Mesh : Object
	{
		internal MeshFilter owner;
		public Bounds bounds;
		public int subMeshCount = 1;

		public Mesh()
		{
		}

		internal Mesh Copy()
		{
			Mesh m = new Mesh();
			m.name = name + " Instance";
			m.bounds = bounds;
			m.subMeshCount = subMeshCount;
			return m;
		}

		/// <summary>
		/// The bounds become those of all the instances' meshes placed by their matrices; merged
		/// (the default) gives one submesh, else one per instance.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
		{
			bool first = true;
			Bounds b = new Bounds();
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null)
					continue;
				Bounds placed = useMatrices ? Renderer.TransformBounds(ci.mesh.bounds, ci.transform) : ci.mesh.bounds;
				if (first)
					b = placed;
				else
					b.Encapsulate(placed);
				first = false;
			}
			bounds = b;
			subMeshCount = mergeSubMeshes ? 1 : combine.Length;
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	/// <summary>Reading mesh gives this filter its own copy of the shared mesh, once.</summary>
	public class MeshFilter : Component
	{
		Mesh shared_mesh;

		public Mesh sharedMesh
		{
			get { return shared_mesh; }
			set { shared_mesh = value; }
		}

		public Mesh mesh
		{
			get
			{
				if (shared_mesh != null && shared_mesh.owner != this)
				{
					shared_mesh = shared_mesh.Copy();
					shared_mesh.owner = this;
				}
				return shared_mesh;
			}
			set { shared_mesh = value; }
		}
	}

	/// <summary>
	/// Holds its text; the renderer on its object takes its size from it. One em is 1.6 world units
	/// before the object's scale (the font's own size, 16, at character size 1). A line is one em high
	/// and each character half an em wide; rich-text tags take no room. The box hangs from its upper-left
	/// corner at the object's position, in the object's x/y plane.
	/// </summary>
	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;

		internal Bounds LocalBounds()
		{
			float em = 1.6f;
			string[] lines = (text ?? "").Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
			int longest = 0;
			foreach (string line in lines)
				longest = Math.Max(longest, VisibleLength(line));
			float width = longest * em * 0.5f;
			float height = lines.Length * em;
			return new Bounds(new Vector3(width * 0.5f, -height * 0.5f, 0f), new Vector3(width, height, 0f));
		}

		int VisibleLength(string line)
		{
			int count = 0;
			for (int i = 0; i < line.Length; i++)
			{
				if (line[i] == '<')
				{
					int close = line.IndexOf('>', i);
					if (close > i && IsTag(line.Substring(i + 1, close - i - 1)))
					{
						i = close;
						continue;
					}
				}
				count++;
			}
			return count;
		}

		static bool IsTag(string inside)
		{
			string name = inside.TrimStart('/');
			int end = name.IndexOfAny(new char[] { '=', ' ' });
			if (end >= 0)
				name = name.Substring(0, end);
			return name == "b" || name == "i" || name == "color" || name == "size" || name == "material" || name == "quad";
		}
	}
}
