// Stand-in for the TextureScale helper script: resizes a Texture2D in place with bilinear filtering.
using UnityEngine;

public class TextureScale
{
	// The corner pixels map onto the corner pixels; each new pixel mixes the four source pixels around it.
	public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
	{
		Color[] src = tex.GetPixels();
		int w = tex.width;
		int h = tex.height;
		Color[] dst = new Color[newWidth * newHeight];
		float ratio_x = newWidth > 1 ? (w - 1) / (float)(newWidth - 1) : 0.0f;
		float ratio_y = newHeight > 1 ? (h - 1) / (float)(newHeight - 1) : 0.0f;
		for (int y = 0; y < newHeight; y++)
		{
			float sy = y * ratio_y;
			int y0 = (int)sy;
			int y1 = y0 + 1 < h ? y0 + 1 : h - 1;
			float fy = sy - y0;
			for (int x = 0; x < newWidth; x++)
			{
				float sx = x * ratio_x;
				int x0 = (int)sx;
				int x1 = x0 + 1 < w ? x0 + 1 : w - 1;
				float fx = sx - x0;
				Color bottom = Mix(src[y0 * w + x0], src[y0 * w + x1], fx);
				Color top = Mix(src[y1 * w + x0], src[y1 * w + x1], fx);
				dst[y * newWidth + x] = Mix(bottom, top, fy);
			}
		}
		tex.Resize(newWidth, newHeight);
		tex.SetPixels(dst);
		tex.Apply();
	}

	static Color Mix(Color a, Color b, float t)
	{
		return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
	}
}
