using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace Cyvilin.GameLogic
{
    /// <summary>
    /// The level being played: the city's squads, people, gear, cash, plan and statistics. The
    /// statics say how the menu started it. It is saved with XmlSerializer to the folder of its
    /// mode, one file a city.
    /// </summary>
    public partial class LevelData
    {
        public static bool isCareer;
        public static CareerModes careerMode;

        public int cash;
        public int baseIncome;
        /// <summary>
        /// 1 (easy) to 4 (hard); the menu reads it back from the save before Continue.
        /// </summary>
        public float difficulty = 1f;

        /// <summary>
        /// The current duty's figures; globalStatistics sums the whole level.
        /// </summary>
        public Statistics statistics = new Statistics();
        public Statistics globalStatistics = new Statistics();

        public List<string> buyableEquipent = new List<string>();
        public List<string> buyableVehicle = new List<string>();

        /// <summary>
        /// Seconds between incoming calls and between random reports, drawn between min and max.
        /// </summary>
        public int callTimesMin = 20;
        public int callTimesMax = 40;
        public int reportTimesMin = 30;
        public int reportTimesMax = 60;

        /// <summary>
        /// The city is done after this many duties; 0 means it never ends by count.
        /// </summary>
        public int endCityAfterDuties;

        /// <summary>
        /// When true, report types the level gives no weight get weight 0 instead of their
        /// database weight.
        /// </summary>
        public bool reportsNullPopulatities;
        public List<ReportPop> reportPopularities = new List<ReportPop>();

        public List<EventLog> eventsLog = new List<EventLog>();
        public string scenarioEventid = string.Empty;

        /// <summary>
        /// The scenario events this player may have (ScenarioEvent.getEventByID knows them); those
        /// only the add-ons' cities log need that add-on.
        /// </summary>
        public List<string> getPossibleEvents()
        {
            List<string> events = new List<string> { "event_sf", "event_wa", "event_bomber", "event_earthq" };
            if (GameContent.instance.hasDLCELM())
                events.AddRange(new[] { "event_concert", "event_riot" });
            if (GameContent.instance.hasDLCSaR())
                events.AddRange(new[] { "event_blizzard", "event_bigfire" });
            return events;
        }

        /// <summary>
        /// Photos already given to people of this level, so no face is used twice.
        /// </summary>
        public List<string> generatedFaces = new List<string>();

        public LevelData()
        {
        }

        /// <summary>
        /// Sets a report type's weight; a later call for the same id replaces the earlier one.
        /// </summary>
        public void setReportPopularity(string id, int pop)
        {
            ReportPop rp = reportPopularities.Find(item => item.id == id);
            if (rp != null)
                rp.pop = pop;
            else
                reportPopularities.Add(new ReportPop(id, pop));
        }

        /// <summary>
        /// Adds (or with a negative amount takes) cash.
        /// </summary>
        public void addCash(int amount)
        {
            cash += amount;
        }

        /// <summary>
        /// The save of a city in the current mode: Stories for the campaign, Career for the daily
        /// routine, the city's own folder for a single-city career, FreeGames outside the career.
        /// </summary>
        public static string getSavePath(string cityId)
        {
            string folder = "/FreeGames/";
            if (isCareer)
                folder = careerMode == CareerModes.DAILYROUTINE ? "/Career/" : "/Stories/";
            string path = Application.persistentDataPath + folder + cityId + ".xml";
            if (isCareer && careerMode == CareerModes.SINGLECITY)
                singleCitySavePath(cityId, ref path);
            return path;
        }

        /// <summary>
        /// A single-city career keeps its last save with the city's checkpoint (PlayerProfileManager).
        /// </summary>
        static partial void singleCitySavePath(string cityId, ref string path);

        /// <summary>
        /// Saves the level where the menu looks for it.
        /// </summary>
        public void SaveXML()
        {
            Save(getSavePath(Preferences.cityID));
        }

        public void Save(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            XmlSerializer serializer = new XmlSerializer(typeof(LevelData));
            using (StreamWriter stream = new StreamWriter(path))
            {
                serializer.Serialize(stream, this);
            }
        }

        public static LevelData Load(string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(LevelData));
            LevelData level;
            using (StreamReader stream = new StreamReader(path))
            {
                level = serializer.Deserialize(stream) as LevelData;
            }
            level.afterLoad();
            return level;
        }

        /// <summary>
        /// Restores what the save leaves out (the links back from people and things to their
        /// squads).
        /// </summary>
        partial void afterLoad();
    }
}
