// Stand-in for the device-gallery plug-in (ScreenshotManager): saves the image as a PNG file in a gallery folder.
using System;
using System.IO;
using UnityEngine;

public class ScreenshotManager
{
	// The device gallery: the UNITY_GALLERY_DIR environment variable, else "Gallery" under the current folder.
	public static string GalleryFolder = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_GALLERY_DIR"))
		? "Gallery" : Environment.GetEnvironmentVariable("UNITY_GALLERY_DIR");

	// Writes GalleryFolder/album/prefix_date_time.png. The image is encoded as PNG, so the file takes the
	// .png extension whatever file type the caller asks for.
	public static void SaveImageMy(Texture2D texture, string albumName, string filePrefix, string fileType)
	{
		string folder = Path.Combine(GalleryFolder, albumName);
		Directory.CreateDirectory(folder);
		string stem = filePrefix + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss");
		string path = Path.Combine(folder, stem + ".png");
		for (int i = 1; File.Exists(path); i++)
		{
			path = Path.Combine(folder, stem + "_" + i + ".png");
		}
		File.WriteAllBytes(path, texture.EncodeToPNG());
	}
}
