/*
 * Keeps a weighted table of report types read from an XML resource and decides when a new report
 * appears and what type it has. The constructor loads the table and then changes weights for the
 * tutorial and for a special mode; setPopularities applies weights set by the level.
 * getNewReportType draws a type in proportion to its popularity and uses popularitySum as the
 * total, so updatePopularity must run after any popularity changes. createSearch turns a report
 * into a visible marker and a hidden target that is placed in a random node of the marker's search
 * area.
 */
using Assets.Scripts.General;
using Cyvilin.General;
using Cyvilin.GameLogic;
using Cyvilin.Managers;
using Cyvilin.Report;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

namespace Cyvilin.GameLogic
{
    public class ReportsGenerator
    {
        public CityData cityData;
		/// <summary>
		/// Report types keyed by id; a type is added only if it has no dlc code or its DLC is
		/// enabled.
		/// </summary>
		public NiceDictionary<string, ReportType> reportTypes = new NiceDictionary<string, ReportType> (); 
		/// <summary>
		/// Total of all popularities and upper bound of the weighted draw; updatePopularity
		/// recomputes it.
		/// </summary>
		private int popularitySum;
        /// <summary>
        /// Countdown to the next timed report, reduced by game time in checkForNewReport.
        /// </summary>
        internal float timeToNextGeneration = 5;

		public ReportsGenerator ()
		{
            // The int overload of Random.Range excludes its maximum, so the first wait is 3 to 6.
            timeToNextGeneration = Random.Range(3, 7);
            LoadReportsTypes ();

           // Until the search tutorial is done, outside a career and with no duties finished,
           // search types get zero weight, so no draw lands on them.
           if (!Preferences.searchTutorialCompleted && Singleton<GameManager>.instance.levelData.globalStatistics.dutiesDone == 0 && !LevelData.isCareer)
            {
                foreach (ReportType type in reportTypes.Values)
                {
                    if (type.type == "search")
                        type.popularity = 0;
                }
            }
            if (Singleton<ConsoleManager>.instance.checkSteamVersion())
            {
                Debug.Log("Special Mode");
                // In this mode rep_piracy gets weight 400, and the sum is recomputed so that the
                // draw takes it into account.
                reportTypes["rep_piracy"].popularity = 400;
                updatePopularity();
            }
        }

		public void LoadReportsTypes()
		{
            XmlDocument xmlFile = new XmlDocument();
            Debug.Log("Loading report types... \n ");
            // The database is a text asset from Resources; the reportTypes child of its root holds
            // one element per type.
            TextAsset xmldata = Resources.Load(Preferences.reportsDB) as TextAsset;
            xmlFile.LoadXml(xmldata.text);

            XmlElement root = xmlFile.DocumentElement;
            XmlNode typesNode = root.SelectSingleNode("reportTypes");
            foreach (XmlElement typeNode in typesNode.ChildNodes)
            {
                ReportType report = new ReportType(typeNode);
                if (report.dlc == string.Empty || Singleton<GameContent>.instance.isDLCenalbedByCode(report.dlc))
                    reportTypes.Add(report.id, report);
            }
            foreach (ReportType type in reportTypes.Values)
            {
                popularitySum += type.popularity;
            }
            Debug.Log("Loading report types COMPLETE! types no: " + reportTypes.Count + " pop sum: " + popularitySum);
        }

		public bool checkForNewReport()
		{
            GameManager gm = Singleton<GameManager>.instance;
            // With instant reports the timer is skipped: a report is wanted whenever at most one
            // is queued.
            if (Preferences.instantReports)
            {
                if (gm.queuedReportsList.Count> 1)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
			// No new report while open reports outnumber police times difficulty; for example, 3
			// police at difficulty 2 allow up to 6.
			if (gm.reportList.Count > gm.policeList.Count * Singleton<GameManager> .instance.levelData.difficulty)
				return false;

			//Dont generate a report if there is no time to react
			if (gm.levelData.difficulty > 2.0f && Singleton<GameManager>.instance.timeLeft < 30)
				return false;

			// Reached only when a report is allowed, so the countdown stands still while one of
			// the checks above blocks it.
			timeToNextGeneration -=  Singleton<GameManager>.instance.getGameTimeDelta ();

			if (timeToNextGeneration < 0)
            {
                // The next interval shrinks as difficulty rises: min 10 and max 20 at difficulty 2
                // give a range from 7 to 15.
                timeToNextGeneration = Random.Range(Singleton<GameManager>.instance.levelData.reportTimesMin - (Singleton<GameManager>.instance.levelData.difficulty - 1) * 3, Singleton<GameManager>.instance.levelData.reportTimesMax - (Singleton<GameManager>.instance.levelData.difficulty - 1)*5);
				return true;
			}
			else
				return false;
		}

		public ReportInstance getNewRandomReport()
		{
            ReportType type;
            // A draw gives null when the chosen type needs a POI the city lacks, so the code draws
            // again until it gets a usable type.
            do
            {
                type = getNewReportType();
            } while (type == null);
			return new ReportInstance (type);
        }

		public ReportType getNewReportType()
		{
			// Weighted draw: with popularities 10, 30 and 60 (sum 100), a value of 35 passes the
			// first type (35 becomes 25) and stops at the second, since 25 < 30.
			int valToCheck = (int)(Random.value * popularitySum);

			foreach (ReportType rep in reportTypes.Values)
            {
				if (valToCheck < rep.popularity)
				{
                    // A type tied to a POI is usable only if the city has at least one place of
                    // that kind; if not, this draw gives null instead of moving on to the next
                    // type.
                    if (rep.poi == string.Empty || (Singleton<GameManager>.instance.cityData.POIs.ContainsKey(rep.poi) && Singleton<GameManager>.instance.cityData.POIs[rep.poi].Count>0)) 
                    { 
					return rep;
					}
					else
					{
                        return null; 
                    }
				}
				else
					valToCheck -= rep.popularity;
			}
			
			//should never get here
			return null;
		}
        public void setPopularities()
        {
            // A level can set every weight to zero first, so that only the types it lists can be
            // drawn.
            if (Singleton<GameManager>.instance.levelData.reportsNullPopulatities)
            {
                foreach (ReportType rep in reportTypes.Values)
                {
                    rep.popularity = 0;
                }
            }
            foreach(ReportPop pop in Singleton<GameManager>.instance.levelData.reportPopularities)
            {
                // A level may weigh a type this database lacks (an add-on's); it is skipped.
                if (!reportTypes.ContainsKey(pop.id))
                    continue;
                reportTypes[pop.id].popularity = pop.pop;
                Debug.Log(reportTypes[ pop.id].id+ " popularity: " + reportTypes[pop.id].popularity);
            }
            // Recomputed after the level's weights so the next draw uses them.
            updatePopularity();
        }

        public void updatePopularity()
        {
            popularitySum = 0;
            foreach (ReportType type in reportTypes.Values)
            {
                popularitySum += type.popularity;
            }
        }

		/// <summary>
		/// Builds an instance of the type with this id; an unknown id is logged and returns null.
		/// </summary>
		public ReportInstance newReportByID(string id)
		{
            if (reportTypes.ContainsKey(id))
            {
                return new ReportInstance(reportTypes[id]);
            }
            else
            {
                Debug.LogError("No such ID! " + id);
                return null;
            }
        }

        public ReportInstance createReportBasedOn(ReportInstance rep)
        {
            // Only name, description and search area are copied into the new type; other fields of
            // the source type are not copied.
            ReportType type = new ReportType();
            type.description = rep.ofType.description;
           type.name = rep.ofType.name;
            
            type.searchArea = rep.ofType.searchArea;
            ReportInstance ri = new ReportInstance(type);
            // Time to react is taken from the source's type, not from the time the source instance
            // has left.
            ri.timeLeftToReact = rep.ofType.timeToReact;

             // The copy is placed where the source is.
             ri.lat = rep.lat;
                ri.lon = rep.lon;
                ri.address = rep.address;
            return ri;
        }

        /// <summary>
        /// Splits a report into a visible marker and a hidden target that the player must find.
        /// </summary>
        public ReportBase createSearch(ReportInstance searchRep)
        {
            ReportInstance ri  =   createReportBasedOn(searchRep);

            ReportBase markerBase;
            ReportBase targetBase;
            // With a conversation, the original report becomes the visible marker and the copy
            // becomes the hidden target the character is found in.
            if (searchRep.conversation != null) // search For CHARACTER
            {
                ri.ofType.type = "search";

                targetBase = Singleton<Cyvilin.Managers.GameManager>.instance.createReportBase(ri);

                searchRep.ofType.type = "marker";
                // Elements are listed before the scene is dropped, so they can be split between
                // the two scenes once the marker base is created.
                List<EventElement> list = new List<EventElement>(searchRep.eventScene.getElements().Values);

                searchRep.eventScene = null;

                markerBase = Singleton<Cyvilin.Managers.GameManager>.instance.createReportBase(searchRep);
                foreach (EventElement elem in list)
                {
                    // Elements marked toSearch move to the target's scene and get it as their
                    // scene; the others are added to the marker's scene.
                    if (elem.elementProperties.Contains("toSearch"))
                    {
                        elem.scene = ri.eventScene;
                        ri.eventScene.addElement(elem.id, elem);
                    }
                    else
                        searchRep.eventScene.addElement(elem.id, elem);
                }


                ri.ofType.iconSprite = ri.refreshIcon();

                // The marker's SEARCH element holds the target base and the amount of search work.
                searchRep.eventScene.addElement("SEARCH", new SearchElement(searchRep.ofType.searchWork, targetBase, searchRep.eventScene));
                ScenarioEvent.setEventIcon(searchRep, ScenarioEvent.iconType.search);
            }
            else  // search for MARKER
            {
               

                // Without a conversation, the copy is the marker and the base of the original
                // report is the target.
                ri.ofType.type = "marker";

                markerBase = Singleton<Cyvilin.Managers.GameManager>.instance.createReportBase(ri);

                targetBase = searchRep.eventScene.reportBase;
                ri.eventScene.addElement("SEARCH", new SearchElement(searchRep.ofType.searchWork, targetBase, ri.eventScene));

                ScenarioEvent.setEventIcon(ri, ScenarioEvent.iconType.search);

                // The missing person in these report types gets a matching appearance.
                if (searchRep.ofType.id == "rep_takenchild" || searchRep.ofType.id == "rep_missingchild")
                {
                    setSceneElemType(searchRep, "injured0", "Children");
                }
                else if (searchRep.ofType.id == "rep_missingold")
                {
                    setSceneElemType(searchRep, "injured0", "Old");
                }
            }


            markerBase.spawnSearchArea();

            // The false argument leaves out inactive children; the int Range keeps the chosen
            // index below the array length.
            BoxCollider2D[] searchNodes = markerBase.searchAreaPanel.GetComponentsInChildren<BoxCollider2D>(false);
            BoxCollider2D searchNode = searchNodes[Random.Range(0, searchNodes.Length)];

            // Node position moved right by half its width and down by half its height.
            Vector2 targetPosition = new Vector2(searchNode.transform.position.x + searchNode.GetComponent<RectTransform>().rect.width / 2, searchNode.transform.position.y - searchNode.GetComponent<RectTransform>().rect.height / 2);

            // During the START_SEARCH tutorial phase the target is not moved, no node is flagged
            // and the area images stay visible.
            if (Singleton<TutorialManager>.instance.state != TutorialManager.TUTORIAL_PHASE.START_SEARCH)
            {
                targetBase.setNearestPossiblePosition(targetPosition, 3);
                searchNode.GetComponentInChildren<SearchCollider>().containsReport = true;
            }

            if (Singleton<TutorialManager>.instance.state != TutorialManager.TUTORIAL_PHASE.START_SEARCH)
            {
                Image[] images = markerBase.searchAreaPanel.GetComponentsInChildren<Image>();
                foreach (Image image in images)
                {
                    image.enabled = false;
                }
            }
            // The target is hidden, its tag turned off and its card taken away until it is found.
            targetBase.hided = true;
            targetBase.transform.Find("Tag").gameObject.SetActive(false);
            Singleton<ReportsTab>.instance.tabController.removeReport(targetBase);

            return markerBase;
        }

        private void setSceneElemType(ReportInstance rep, string elementId, string type)
        {
            List<EventElement> list = new List<EventElement>(rep.eventScene.getElements().Values);
            foreach (EventElement elem in list)
            {
                if (elem.id == elementId)
                {
                  

                    // The element with the given id is used as an EventPerson; its type is set
                    // first, then the face root and then the rest of the look are chosen.
                    PersonDetails appearance =(elem as EventPerson ).appearance;
                    appearance.type = type;
                    appearance.setFaceroot();
                    appearance.randomizeRest();
                }
            }
        }
    }
}
