/*
 * Static helpers that produce PNG-encoded bytes from a texture, a Resources texture, a downloaded
 * image or the current screen, and all of these routes end in GetBytesTexture2DImage. The Base64
 * variant only decodes, returning whatever bytes the string holds.
 */
using System;

namespace GaldaRa.UnityHelpers
{
	public class ImageHelper
	{
	
		public ImageHelper ()
		{
		}
		
		public static byte[] GetBytesImage(UnityEngine.Texture2D texture)
		{
			return ImageHelper.GetBytesTexture2DImage(texture);
		}
	
		public static byte[] GetBytesScreenshotImage()
		{
			return ImageHelper.GetBytesTexture2DImage(ImageHelper.GetScreenshotAsTexture());
		}
		
		public static byte[] GetBytesBase64StringImage(string base64StringImage)
		{
			return Convert.FromBase64String(base64StringImage);
		}
		
		public static byte[] GetBytesImageResources(string path)
		{
			UnityEngine.Object res = UnityEngine.Resources.Load(path, typeof(UnityEngine.Texture2D));
			// A missing resource yields null, which then fails in EncodeToPNG.
			return ImageHelper.GetBytesTexture2DImage((UnityEngine.Texture2D) res);
		}
		
		public static byte[] GetBytesImageURL(string url, float secondsTimeout=0)
		{
			float timeStart = UnityEngine.Time.realtimeSinceStartup;
			UnityEngine.WWW www = new UnityEngine.WWW(url);
			// Blocks the caller in a loop until the download finishes; a positive secondsTimeout
			// returns null once that much real time has passed, while zero waits with no limit.
			while(!www.isDone)
			{
				if(secondsTimeout > 0 && ((UnityEngine.Time.realtimeSinceStartup - timeStart) >= secondsTimeout))
					return null;
			}
			return ImageHelper.GetBytesTexture2DImage(www.texture);
		}
		
		public static byte[] GetBytesTexture2DImage(UnityEngine.Texture2D texture)
		{
			return  texture.EncodeToPNG();
		}
		
		public static UnityEngine.Texture2D GetScreenshotAsTexture()
		{
			//Create a Texture2D with the size of the rendered image on the screen
			int width = UnityEngine.Screen.width;
			int height = UnityEngine.Screen.height;
			// ReadPixels copies from the active render target into this RGB24 texture, which has
			// no mipmaps, and Apply uploads the change.
			UnityEngine.Texture2D tex = new UnityEngine.Texture2D(width,height,UnityEngine.TextureFormat.RGB24,false);
			//Put the image into the texture
			tex.ReadPixels(new UnityEngine.Rect(0,0,width,height),0,0);
			//Apply the Changes
			tex.anisoLevel = 9;
			tex.filterMode = UnityEngine.FilterMode.Point;
			tex.wrapMode = UnityEngine.TextureWrapMode.Clamp;
			tex.Apply();
			return tex;
		}
		
	}
	
}
