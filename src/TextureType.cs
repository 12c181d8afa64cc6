
/// <summary>
/// The images stored with a map in Maps/: the background (BCG), its large copy (BCGbig) and the
/// small copy made for the menu (BCGsmall). The name is the suffix after the city id.
/// </summary>
public enum TextureType
{
	BCG,
	BCGbig,
	BCGsmall
}
