// Stand-in for the Unity engine: Application, Debug, Screen, SystemInfo, QualitySettings and Gizmos.
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		IPhonePlayer = 8,
		Android = 11
	}

	public enum SystemLanguage
	{
		English = 10,
		ChineseSimplified = 40
	}

	/// <summary>Writes to the console: Log to standard output, warnings and errors to standard error.</summary>
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Out.WriteLine(Text(message));
		}

		public static void LogWarning(object message)
		{
			Console.Error.WriteLine("Warning: " + Text(message));
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + Text(message));
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine("Exception: " + exception);
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}

	/// <summary>
	/// platform and isEditor are read-only, as in the engine: a player on Android. systemLanguage is the
	/// device's language, set by the host (default English).
	/// OpenURL and Quit do nothing here.
	/// </summary>
	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static bool isEditor { get { return false; } }

		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		public static int targetFrameRate { get; set; } = -1;

		public static void LoadLevel(string name)
		{
			SceneManagement.SceneManager.LoadScene(name);
		}

		public static void OpenURL(string url)
		{
		}

		public static void Quit()
		{
		}

		/// <summary>Writes a black PNG of Screen.width x Screen.height to the file (relative to the current folder).</summary>
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(filename, BlankPng(Screen.width, Screen.height));
		}

		static byte[] BlankPng(int width, int height)
		{
			byte[] rows = new byte[(width * 3 + 1) * height];
			MemoryStream compressed = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
			{
				zlib.Write(rows, 0, rows.Length);
			}
			byte[] header = new byte[13];
			WriteBigEndian(header, 0, (uint)width);
			WriteBigEndian(header, 4, (uint)height);
			header[8] = 8;
			header[9] = 2;
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", compressed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteChunk(Stream stream, string type, byte[] data)
		{
			byte[] typeBytes = Encoding.ASCII.GetBytes(type);
			byte[] number = new byte[4];
			WriteBigEndian(number, 0, (uint)data.Length);
			stream.Write(number, 0, 4);
			stream.Write(typeBytes, 0, 4);
			stream.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			crc = Crc(crc, typeBytes);
			crc = Crc(crc, data);
			WriteBigEndian(number, 0, crc ^ 0xFFFFFFFF);
			stream.Write(number, 0, 4);
		}

		static uint Crc(uint crc, byte[] data)
		{
			foreach (byte b in data)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			}
			return crc;
		}

		static void WriteBigEndian(byte[] buffer, int offset, uint value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// <summary>Screen size and settings, set by the host (default 1280x720, full screen, dpi 0 = unknown).</summary>
	public static class Screen
	{
		public static int width { get; set; } = 1280;

		public static int height { get; set; } = 720;

		public static float dpi { get; set; }

		public static bool fullScreen { get; set; } = true;

		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		/// <summary>The display's own resolution.</summary>
		public static Resolution currentResolution { get; set; } = new Resolution { width = 1280, height = 720 };

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	/// <summary>Device facts, set by the host. The default device id is a hash of the machine name.</summary>
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get; set; } = MachineHash();

		public static string deviceModel { get; set; } = "Unknown";

		public static bool supportsVibration { get; set; } = true;

		static string MachineHash()
		{
			byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
			return Convert.ToHexString(hash).ToLowerInvariant();
		}
	}

	public static class QualitySettings
	{
		public static int GetQualityLevel()
		{
			return 0;
		}
	}

	/// <summary>Draws nothing.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}
	}
}
