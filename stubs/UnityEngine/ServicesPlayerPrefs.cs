// Stand-in for the Unity engine: PlayerPrefs, kept in memory and saved as JSON to FilePath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Values live in memory. FilePath names the file that Save writes (a JSON object of ints and
	/// strings); null keeps them in memory only. Its default comes from the environment variable
	/// UNITY_PLAYERPREFS_FILE, read on first use, when that file is also loaded. Setting FilePath
	/// replaces the values in memory with that file's (none when it does not exist or the path is
	/// null).
	/// </summary>
	public static class PlayerPrefs
	{
		public const string FileEnvironmentVariable = "UNITY_PLAYERPREFS_FILE";

		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static bool started;
		static string filePath;

		public static string FilePath
		{
			get
			{
				Start();
				return filePath;
			}
			set
			{
				started = true;
				filePath = string.IsNullOrEmpty(value) ? null : value;
				Load();
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			Start();
			object value;
			if (values.TryGetValue(key, out value) && value is int)
			{
				return (int)value;
			}
			return defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Start();
			values[key] = value;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			Start();
			object value;
			if (values.TryGetValue(key, out value) && value is string)
			{
				return (string)value;
			}
			return defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Start();
			values[key] = value ?? string.Empty;
		}

		public static bool HasKey(string key)
		{
			Start();
			return values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Start();
			values.Remove(key);
		}

		public static void DeleteAll()
		{
			Start();
			values.Clear();
		}

		/// <summary>Writes all values to FilePath; does nothing when it is null.</summary>
		public static void Save()
		{
			Start();
			if (filePath == null)
			{
				return;
			}
			string folder = Path.GetDirectoryName(Path.GetFullPath(filePath));
			Directory.CreateDirectory(folder);
			using (FileStream stream = File.Create(filePath))
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			{
				writer.WriteStartObject();
				foreach (KeyValuePair<string, object> pair in values)
				{
					if (pair.Value is int)
					{
						writer.WriteNumber(pair.Key, (int)pair.Value);
					}
					else
					{
						writer.WriteString(pair.Key, (string)pair.Value);
					}
				}
				writer.WriteEndObject();
			}
		}

		static void Start()
		{
			if (started)
			{
				return;
			}
			started = true;
			string path = Environment.GetEnvironmentVariable(FileEnvironmentVariable);
			filePath = string.IsNullOrEmpty(path) ? null : path;
			Load();
		}

		static void Load()
		{
			values.Clear();
			if (filePath == null || !File.Exists(filePath))
			{
				return;
			}
			using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(filePath)))
			{
				foreach (JsonProperty property in document.RootElement.EnumerateObject())
				{
					if (property.Value.ValueKind == JsonValueKind.Number)
					{
						values[property.Name] = property.Value.GetInt32();
					}
					else if (property.Value.ValueKind == JsonValueKind.String)
					{
						values[property.Name] = property.Value.GetString();
					}
				}
			}
		}
	}
}
