/*
 * Looks up the fixed string id for each demo map; the static constructor fills the table before
 * first use of the class.
 */
using System.Collections.Generic;

public class DemoMapsIds
{
	/// <summary>
	/// Has exactly one entry per DEMO_MAPS value, so indexing with any enum member succeeds.
	/// </summary>
	public static Dictionary<DEMO_MAPS, string> toMapId;

	static DemoMapsIds()
	{
		toMapId = new Dictionary<DEMO_MAPS, string>();
		toMapId.Add(DEMO_MAPS.KAPOLEI, "150921582");
		toMapId.Add(DEMO_MAPS.WARSAW, "428339515");
		toMapId.Add(DEMO_MAPS.NEW_YORK, "61785451");
		toMapId.Add(DEMO_MAPS.LONDON, "107775");
		toMapId.Add(DEMO_MAPS.BERLIN, "240109189");
		toMapId.Add(DEMO_MAPS.PARIS, "17807753");
	}

	public enum DEMO_MAPS
	{
		KAPOLEI,
		WARSAW,
		NEW_YORK,
		LONDON,
		BERLIN,
		PARIS
	}
}
