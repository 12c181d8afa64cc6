using UnityEngine;
using System.IO;


public class TextureLoader
{
	///<summary>
	/// Loads a texture from a certain path and return it as a sprite
	///</summary>
	static public Sprite LoadSpriteFromTexture(string filePath)
	{
		Texture2D spriteTexture = LoadJPG(filePath);
		// Logged, and no sprite is made without a texture.
		if (spriteTexture == null) 
		{
			Debug.LogError("LoadJPG " + filePath);
			return null;
		}
		Rect spriteRect = new Rect(0, 0, spriteTexture.width, spriteTexture.height);
		
		return Sprite.Create(spriteTexture, spriteRect, new Vector2(0,0));
	}
	
	///<summary>
	/// Loads a JPG from a filepath as a texture
	///</summary>
	static public Texture2D LoadJPG(string filePath) {		
		
		Texture2D tex = null;
		if (File.Exists(filePath))
		{
			byte[] fileData = File.ReadAllBytes(filePath);
			// The 2x2 size is a placeholder, because LoadImage resizes the texture to the image.
			tex = new Texture2D(2, 2);
			tex.LoadImage(fileData); // This will auto-resize the texture dimensions.
		}
		else
		{
			Debug.LogWarning("no texture at " + filePath);
		}
		return tex;
	}

	///<summary>
	/// Resizes the texture found at the filepath to 1024,1024 and saves it to the new filepath
	///</summary>
	public static void resizeAndSave(string filename)
	{
		Texture2D tex = LoadJPG(getTexturePath(filename, TextureType.BCG));
		if (tex != null)
		{
			// Always 1024x1024, so the aspect ratio is not kept; the result is saved as PNG under
			// the BCGsmall name, as <id>BCGsmall.png when there is none yet.
			TextureScale.Bilinear( tex, 1024, 1024 );
			byte[] pngBytes = tex.EncodeToPNG();
			string smallPath = getTexturePath(filename, TextureType.BCGsmall);
			File.WriteAllBytes(smallPath != string.Empty ? smallPath : Application.persistentDataPath + "/Maps/" + filename + TextureType.BCGsmall + ".png", pngBytes);
			Debug.Log("saved");
			Object.Destroy(tex); // cleanup tex memory
		}
		else
		{
			Debug.Log("not loaded?");
		}
	}

	///<summary>
	/// Returns the path to a texture as saved through downloader
	///</summary>
	public static string getTexturePath(string cityId, TextureType textureType)
	{
		// Matches any extension of cityId plus the type name; when several files match, the first
		// one is used.
		string[] filesThatMatch = Directory.GetFiles(Application.persistentDataPath + "/Maps/", cityId + textureType + ".*");
		if (filesThatMatch.Length > 0) {
			return filesThatMatch[0];
		} else {
			return string.Empty;
		}
	}



}
