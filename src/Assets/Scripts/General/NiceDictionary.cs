using System.Collections.Generic;

namespace Assets.Scripts.General
{
    /// <summary>
    /// The game's keyed lookup tables (content types, conversations, report types).
    /// </summary>
    public class NiceDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
