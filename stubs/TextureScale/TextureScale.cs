// Stand-in for the community TextureScale helper (bilinear texture resize): inert, the texture is left as it is
// (textures are blank placeholders on this host).
public static class TextureScale
{
	public static void Bilinear(UnityEngine.Texture2D tex, int newWidth, int newHeight) { }
}
