// Stand-in for the Unity engine: Resources, answering from the assets the host registers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Assets are registered by the host under a path such as "_MainData" or "Cars/car_1" with
	/// Register. Load finds the asset registered under that exact path (of the asked type),
	/// LoadAll those under the path and its sub-folders, in registration order. Nothing
	/// registered gives null or an empty array.
	/// </summary>
	public static class Resources
	{
		struct Entry
		{
			public string path;
			public Object asset;
		}

		static readonly List<Entry> entries = new List<Entry>();

		/// <summary>Registers an asset; it replaces one of the same type already under that path.</summary>
		public static void Register(string path, Object asset)
		{
			for (int i = 0; i < entries.Count; i++)
			{
				if (entries[i].path == path && entries[i].asset.GetType() == asset.GetType())
				{
					entries[i] = new Entry { path = path, asset = asset };
					return;
				}
			}
			entries.Add(new Entry { path = path, asset = asset });
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			foreach (Entry entry in entries)
			{
				if (entry.path == path && systemTypeInstance.IsInstanceOfType(entry.asset))
				{
					return entry.asset;
				}
			}
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				foreach (string ext in new[] { ".txt", ".json", ".bytes" })
				{
					string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
					if (System.IO.File.Exists(file))
					{
						return new TextAsset(System.IO.File.ReadAllBytes(file)) { name = System.IO.Path.GetFileName(path) };
					}
				}
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> found = new List<T>();
			string folder = path.TrimEnd('/');
			foreach (Entry entry in entries)
			{
				bool inside = folder.Length == 0 || entry.path == folder || entry.path.StartsWith(folder + "/", StringComparison.Ordinal);
				if (inside && entry.asset is T)
				{
					found.Add((T)entry.asset);
				}
			}
			return found.ToArray();
		}

		/// <summary>Does nothing: registered assets stay loaded.</summary>
		public static void UnloadAsset(Object assetToUnload)
		{
		}

		/// <summary>Does nothing; the operation it returns is already done.</summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation operation = new AsyncOperation();
			operation.isDone = true;
			return operation;
		}
	}

	/// <summary>A text or binary file among the resources.</summary>
	public class TextAsset : Object
	{
		byte[] data;

		public TextAsset(byte[] data)
		{
			this.data = data;
		}

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(data); }
		}
	}
}
