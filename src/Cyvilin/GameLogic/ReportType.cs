using System;
using System.Globalization;
using System.Xml;
using UnityEngine;

namespace Cyvilin.GameLogic
{
    /// <summary>
    /// A kind of incident, read from the reports database (Preferences.reportsDB): its weight in
    /// the random draw, the POI group it happens at, its search and reaction times. A call makes
    /// its own type from the call's title and scene.
    /// </summary>
    public class ReportType
    {
        public string id = string.Empty;
        public string name = string.Empty;
        public string description = string.Empty;
        /// <summary>
        /// Kind of incident for the rules that single some out: "fire", "search", "marker",
        /// "earthq"; any other value is a plain incident.
        /// </summary>
        public string type = string.Empty;
        public int popularity;
        /// <summary>
        /// POI group of the city the incident happens at; empty for anywhere.
        /// </summary>
        public string poi = string.Empty;
        /// <summary>
        /// Add-on code; empty for the base game.
        /// </summary>
        public string dlc = string.Empty;
        public int searchArea;
        public int searchWork;
        /// <summary>
        /// Seconds of game time before an unattended incident fails.
        /// </summary>
        public float timeToReact = 180;
        public float opinionEffect;
        public int firework;
        public float maxSpeed;
        public int onRunAlready;
        public string icon = "call";
        public Sprite iconSprite;

        public ReportType()
        {
        }

        /// <summary>
        /// Reads one entry of the database: &lt;report id="rep_cat" name="..." type="..."
        /// popularity="10" poi="" .../&gt;; a missing attribute keeps its default.
        /// </summary>
        public ReportType(XmlElement xml)
        {
            id = xml.GetAttribute("id");
            name = xml.GetAttribute("name");
            description = xml.GetAttribute("description");
            type = xml.GetAttribute("type");
            poi = xml.GetAttribute("poi");
            dlc = xml.GetAttribute("dlc");
            popularity = (int)readNumber(xml, "popularity", 0);
            searchArea = (int)readNumber(xml, "searchArea", 0);
            searchWork = (int)readNumber(xml, "searchWork", 0);
            timeToReact = readNumber(xml, "timeToReact", timeToReact);
            opinionEffect = readNumber(xml, "opinionEffect", 0);
            firework = (int)readNumber(xml, "firework", 0);
            if (xml.HasAttribute("icon"))
            {
                icon = xml.GetAttribute("icon");
            }
            iconSprite = Resources.Load<Sprite>("Icons/Reports/" + icon);
        }

        static float readNumber(XmlElement xml, string attribute, float defaultValue)
        {
            string value = xml.GetAttribute(attribute);
            if (value == string.Empty)
            {
                return defaultValue;
            }
            return float.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
