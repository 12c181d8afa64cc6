/// <summary>
/// Lists the career maps and links each one to a string identifier in a static lookup. Every enum
/// member has exactly one entry, so indexing the dictionary with any CAREER_MAPS value succeeds.
/// </summary>
public class MapsIds
{
    public enum CAREER_MAPS
    {
        KAPOLEI,
        MIAMI,
        ALBUQUERQUE,
        ANCHORAGE,
        CHICAGO,
        DETROIT,
        SAN_FRANCISCO,
        NEW_YORK,
        BOSTON,
        WASHINGTON
    }

    /// <summary>
    /// The dictionary is public, static and writable, so an added or replaced entry is seen by all
    /// readers, and indexing with a removed key throws KeyNotFoundException.
    /// </summary>
    public static System.Collections.Generic.Dictionary<CAREER_MAPS, string> toCareerMapsId = new System.Collections.Generic.Dictionary<CAREER_MAPS, string>()
    {
        { CAREER_MAPS.KAPOLEI, "150921582" },
        { CAREER_MAPS.MIAMI, "campaign_miami" },
        { CAREER_MAPS.ALBUQUERQUE, "151364049" },
        { CAREER_MAPS.ANCHORAGE, "150921144" },
        { CAREER_MAPS.CHICAGO, "153388690" },
        { CAREER_MAPS.DETROIT, "campaign_detroit" },
        { CAREER_MAPS.SAN_FRANCISCO, "26819236" },
        { CAREER_MAPS.NEW_YORK, "61785451" },
        { CAREER_MAPS.BOSTON, "158809705" },
        { CAREER_MAPS.WASHINGTON, "158368533" },
    };
}
