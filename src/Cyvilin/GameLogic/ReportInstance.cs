using System.Collections.Generic;
using UnityEngine;
using Cyvilin.General;
using Cyvilin.Managers;
using Cyvilin.Report;

namespace Cyvilin.GameLogic
{
    /// <summary>
    /// One incident while it is played: its type, its place in the city, its scene, the call that
    /// told of it, its window, the caller's opinion of how it was handled and the after-action
    /// report lines.
    /// </summary>
    public class ReportInstance
    {
        public enum ResolveType { NONEYET, RESOLVED, NOREACTION, UNHANDLED, TIMEOUT, OTHER }

        public ReportType ofType;
        public EventScene eventScene;
        public Conversation conversation;
        public ReportWindow reportWindow;
        public ResolveType wayResolved = ResolveType.NONEYET;

        public double lat;
        public double lon;
        public string address = string.Empty;
        /// <summary>
        /// The call's scene says it happens in the city centre.
        /// </summary>
        public bool inCentre;
        /// <summary>
        /// Seconds of game time left before the incident fails unattended.
        /// </summary>
        public float timeLeftToReact;
        /// <summary>
        /// False for incidents the player cannot leave (scenario events).
        /// </summary>
        public bool ignorable = true;
        public Sprite currentIcon;

        /// <summary>
        /// The opinion the incident ends with, added to the reputation when it is removed.
        /// </summary>
        public float finalOpinion;
        private float finalOpinionEver;
        /// <summary>
        /// The opinion an ignored incident ends with, when the call sets one.
        /// </summary>
        public float onIgnoreOpinion;
        public bool onIgnoreOpinionSet;

        /// <summary>
        /// The call's own after-action lines by id; reportEntries the lines the report gathered.
        /// </summary>
        public Dictionary<string, AARElement> AARspecials = new Dictionary<string, AARElement>();
        public List<string> reportEntries = new List<string>();

        public ReportInstance(ReportType type)
        {
            ofType = type;
            timeLeftToReact = type.timeToReact;
            currentIcon = type.iconSprite;
        }

        /// <summary>
        /// The largest opinion at stake so far, as a positive number.
        /// </summary>
        public float getFinalOpinionEVER()
        {
            return finalOpinionEver;
        }

        public void setValueFinalOpinionEver(float value)
        {
            finalOpinionEver = value;
        }

        public void setBiggerFinalOpinionEVER()
        {
            if (Mathf.Abs(finalOpinion) > finalOpinionEver)
            {
                finalOpinionEver = Mathf.Abs(finalOpinion);
            }
        }

        /// <summary>
        /// An ignored incident costs what its call set for it, else the largest opinion that was
        /// at stake.
        /// </summary>
        public float getIgnoreOpinion()
        {
            if (onIgnoreOpinionSet)
            {
                return onIgnoreOpinion;
            }
            return -finalOpinionEver;
        }

        /// <summary>
        /// The player left the caller without an answer: the incident fails with the ignore
        /// opinion.
        /// </summary>
        public void ReactionIgnore()
        {
            finalOpinion = getIgnoreOpinion();
            wayResolved = ResolveType.NOREACTION;
            Singleton<GameManager>.instance.FailReport(this);
        }

        public bool isRollingConversation()
        {
            return conversation != null && conversation.rolling;
        }

        public void addReportEntry(string entry)
        {
            reportEntries.Add(entry);
        }

        /// <summary>
        /// Adds the call's own after-action lines named in a ';' list of ids.
        /// </summary>
        public void addReportEntryByID(string aarIds)
        {
            if (string.IsNullOrEmpty(aarIds))
            {
                return;
            }
            foreach (string aarId in aarIds.Split(';'))
            {
                if (AARspecials.ContainsKey(aarId.Trim()))
                {
                    addReportEntry(AARspecials[aarId.Trim()].text);
                }
            }
        }

        /// <summary>
        /// Puts the incident at a point and names the street there.
        /// </summary>
        public void setLocation(double lat, double lon)
        {
            this.lat = lat;
            this.lon = lon;
            address = Singleton<GameManager>.instance.cityData.getWayNameFor(lat, lon);
        }

        /// <summary>
        /// A point on a road away from the map's edges: up to tries road points are drawn, the
        /// first one inside the margin (percent of the map's size on each side) is taken, else
        /// the last drawn.
        /// </summary>
        public void randSafeLocation(float margin, int tries)
        {
            CityData city = Singleton<GameManager>.instance.cityData;
            double dx = (city.xmax - city.xmin) * margin / 100;
            double dy = (city.ymax - city.ymin) * margin / 100;
            WayNode node = null;
            for (int i = 0; i < tries; i++)
            {
                node = city.wayNodes[Random.Range(0, city.wayNodes.Length)];
                if (node.lon > city.xmin + dx && node.lon < city.xmax - dx && node.lat > city.ymin + dy && node.lat < city.ymax - dy)
                {
                    break;
                }
            }
            setLocation(node.lat, node.lon);
        }

        /// <summary>
        /// Where the incident happens: at a random point of its type's POI group when the city
        /// has one, in the centre when its scene says so, else on a road away from the edges.
        /// </summary>
        public void randomizeLocation()
        {
            CityData city = Singleton<GameManager>.instance.cityData;
            if (ofType.poi != string.Empty && city.POIs.ContainsKey(ofType.poi) && city.POIs[ofType.poi].Count > 0)
            {
                MapPoint point = city.POIs[ofType.poi][Random.Range(0, city.POIs[ofType.poi].Count)];
                setLocation(point.lat, point.lon);
            }
            else if (inCentre)
            {
                setLocation((city.ymin + city.ymax) / 2, (city.xmin + city.xmax) / 2);
            }
            else
            {
                randSafeLocation(20f, 5);
            }
        }

        /// <summary>
        /// Puts the incident in the city centre, or at the POI of that group nearest to it, and
        /// puts its marker on the map.
        /// </summary>
        public void setInCityCentre(string poi)
        {
            CityData city = Singleton<GameManager>.instance.cityData;
            double centreLat = (city.ymin + city.ymax) / 2;
            double centreLon = (city.xmin + city.xmax) / 2;
            if (poi != null && city.POIs.ContainsKey(poi) && city.POIs[poi].Count > 0)
            {
                MapPoint nearest = city.POIs[poi][0];
                foreach (MapPoint point in city.POIs[poi])
                {
                    if (distance(point.lat, point.lon, centreLat, centreLon) < distance(nearest.lat, nearest.lon, centreLat, centreLon))
                    {
                        nearest = point;
                    }
                }
                setLocation(nearest.lat, nearest.lon);
            }
            else
            {
                setLocation(centreLat, centreLon);
            }
            Singleton<GameManager>.instance.createReportBase(this);
        }

        static double distance(double lat1, double lon1, double lat2, double lon2)
        {
            return System.Math.Sqrt((lat1 - lat2) * (lat1 - lat2) + (lon1 - lon2) * (lon1 - lon2));
        }

        /// <summary>
        /// A point about distance degrees from another incident, in a random direction.
        /// </summary>
        public void randomizeLocationNearSimple(ReportInstance near, ReportBase nearBase, float distance)
        {
            Vector2 dir = randomDirection(distance);
            setLocation(near.lat + dir.y, near.lon + dir.x);
        }

        /// <summary>
        /// The caller rings from near an incident on the map.
        /// </summary>
        public void setCallNextToReport(ReportBase report, float distance)
        {
            Vector2 latLon = Singleton<GameManager>.instance.VectToLatLon(report.transform.position.x, report.transform.position.y);
            Vector2 dir = randomDirection(distance);
            setLocation(latLon.y + dir.y, latLon.x + dir.x);
        }

        static Vector2 randomDirection(float distance)
        {
            float angle = Random.Range(0f, 2f * Mathf.PI);
            return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * distance;
        }

        /// <summary>
        /// The icon for what the scene needs: police for people to deal with, medical for the
        /// injured, fire for fires and technical work ("pol", "polmed", "medfire", ...); the
        /// plain call icon for an empty scene.
        /// </summary>
        public Sprite refreshIcon()
        {
            string name = getNeeds();
            if (name == string.Empty)
            {
                name = "call";
            }
            currentIcon = Resources.Load<Sprite>("Icons/Reports/" + name);
            return currentIcon;
        }

        public Sprite getIcon()
        {
            return refreshIcon();
        }

        /// <summary>
        /// The services the scene needs, as the icon names spell them.
        /// </summary>
        public string getNeeds()
        {
            bool police = false, medical = false, fire = false;
            if (eventScene != null)
            {
                foreach (EventElement element in eventScene.getElements().Values)
                {
                    if (element is Injuried)
                        medical = true;
                    else if (element is FireJob)
                        fire = true;
                    else if (element is EventPerson)
                        police = true;
                }
            }
            return (police ? "pol" : "") + (medical ? "med" : "") + (fire ? "fire" : "");
        }
    }
}
