// Makes a resized copy of a texture (the screenshot scaled down before it is shared), sampling the source bilinearly.
using UnityEngine;

public static class Texture2DResizer
{
	public static Texture2D ScaleTexture(Texture2D source, int width, int height)
	{
		Texture2D result = new Texture2D(width, height);
		Color[] pixels = new Color[width * height];
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < width; x++)
			{
				pixels[y * width + x] = source.GetPixelBilinear((x + 0.5f) / width, (y + 0.5f) / height);
			}
		}
		result.SetPixels(pixels);
		result.Apply();
		return result;
	}
}
