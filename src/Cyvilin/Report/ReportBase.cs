using System.Collections.Generic;
using UnityEngine;
using Cyvilin.General;
using Cyvilin.GameLogic;
using Cyvilin.Managers;

namespace Cyvilin.Report
{
    /// <summary>
    /// An incident's marker on the map, at its place in the city's local space. Its panel in the
    /// reports tab and its window point back at it through reportInstance.
    /// </summary>
    public partial class ReportBase : BaseLivingThing
    {
        /// <summary>
        /// Closest two markers may stand, in map units.
        /// </summary>
        public const float MIN_DISTANCE = 0.5f;

        public ReportInstance reportInstance;

        /// <summary>
        /// A search target not found yet: on the map but not shown.
        /// </summary>
        public bool hided;

        public GameObject searchAreaPanel;

        /// <summary>
        /// Units sent here and still driving.
        /// </summary>
        public List<Cyvilin.Police.PoliceBase> assignedTeams = new List<Cyvilin.Police.PoliceBase>();
        /// <summary>
        /// Units on site, working the incident.
        /// </summary>
        public List<Cyvilin.Police.PoliceBase> resolvingTeams = new List<Cyvilin.Police.PoliceBase>();

        /// <summary>
        /// Markers on the map, for the spacing of new ones.
        /// </summary>
        static readonly List<ReportBase> onMap = new List<ReportBase>();

        void OnEnable()
        {
            onMap.Add(this);
        }

        void OnDisable()
        {
            onMap.Remove(this);
        }

        /// <summary>
        /// A point (in the map's local space) where nothing stands within MIN_DISTANCE.
        /// </summary>
        public static bool canSpawnAt(Vector3 point)
        {
            foreach (ReportBase report in onMap)
            {
                if (report && Vector2.Distance(report.transform.localPosition, point) < MIN_DISTANCE)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Moves the marker to the free point nearest to pos (local space), looking up to radius
        /// steps of MIN_DISTANCE around it; it stays at pos when none is free.
        /// </summary>
        public void setNearestPossiblePosition(Vector2 pos, int radius)
        {
            onMap.Remove(this);
            Vector3 found = pos;
            for (int ring = 0; ring <= radius; ring++)
            {
                bool free = false;
                for (int x = -ring; x <= ring && !free; x++)
                {
                    for (int y = -ring; y <= ring && !free; y++)
                    {
                        Vector3 point = new Vector3(pos.x + x * MIN_DISTANCE, pos.y + y * MIN_DISTANCE, 0);
                        if (canSpawnAt(point))
                        {
                            found = point;
                            free = true;
                        }
                    }
                }
                if (free)
                {
                    break;
                }
            }
            transform.localPosition = found;
            Vector2 latLon = Singleton<GameManager>.instance.VectToLatLon(transform.position.x, transform.position.y);
            reportInstance.lon = latLon.x;
            reportInstance.lat = latLon.y;
            if (isActiveAndEnabled)
            {
                onMap.Add(this);
            }
        }

        /// <summary>
        /// A unit arrived: it is listed among those resolving the incident.
        /// </summary>
        public void addResolvingPatrolUI(Cyvilin.Police.PoliceBase pb)
        {
            if (!resolvingTeams.Contains(pb))
            {
                resolvingTeams.Add(pb);
            }
            // The window's on-site panel shows from the first arrival (with this unit's badge).
            ReportWindow window = reportInstance.reportWindow;
            if (window && !window.onSiteDetailsPanel)
            {
                ReportWindow.makeOnSiteDetailsPanel(window);
            }
            else if (window)
            {
                window.onSiteDetailsPanel.addVehicle(pb.squad);
            }
        }

        public void removeResolvingPatrolUI(Cyvilin.Police.PoliceBase pb)
        {
            resolvingTeams.Remove(pb);
        }

        /// <summary>
        /// The marker starts moving along the roads (a march, a suspect on the run): from one road
        /// node to another at random, at its follower's speed.
        /// </summary>
        public void startMove()
        {
            Cyvilin.Follower.GroundFollower follower = Follower;
            follower.goTo(follower.getRandomRoadPoint(), startMove);
        }

        /// <summary>
        /// The world point of the road node nearest to a world point.
        /// </summary>
        public static Vector3 getNearestPath(Vector2 point)
        {
            GameManager gm = Singleton<GameManager>.instance;
            WayNode node = Cyvilin.Follower.GroundFollower.getRoadGraph().getNearest(gm.cityData.transform.InverseTransformPoint(point));
            return gm.cityData.transform.position + gm.latLonToVect(node.lat, node.lon);
        }
    }
}
