using System;
using System.Xml.Serialization;

namespace Cyvilin.GameLogic
{
    /// <summary>
    /// One city of the campaign as the player profile keeps it: its name, its map id and whether
    /// it is still locked. New entries start locked.
    /// </summary>
    [Serializable]
    public class Scenario
    {
        public string cityName;
        public string cityId;
        public bool locked = true;

        /// <summary>
        /// The card that shows this city in the career window; not saved.
        /// </summary>
        [XmlIgnore]
        public City menuUIelement;

        public Scenario()
        {
        }

        public Scenario(string cityName, string cityId)
        {
            this.cityName = cityName;
            this.cityId = cityId;
        }

        public void unlock()
        {
            locked = false;
        }
    }
}
