using System.Collections.Generic;
using UnityEngine;
using Cyvilin.Assets;
using Cyvilin.General;
using Cyvilin.Managers;
using Cyvilin.Police;

namespace Cyvilin.Report
{
    /// <summary>
    /// The units of an incident: those sent (assignedTeams) and those working on site
    /// (resolvingTeams, each with its badge on the window's on-site panel), the end of the
    /// incident, and a search target's area and reveal.
    /// </summary>
    public partial class ReportBase
    {
        /// <summary>
        /// Units on their way here.
        /// </summary>
        public List<PoliceBase> assignedTeams = new List<PoliceBase>();
        /// <summary>
        /// Units on site.
        /// </summary>
        public List<PoliceBase> resolvingTeams = new List<PoliceBase>();

        /// <summary>
        /// The unit credited with the resolution.
        /// </summary>
        public PoliceBase resolvedByUnit;

        void Update()
        {
            if (reportInstance != null && reportInstance.eventScene != null)
            {
                reportInstance.eventScene.iterate(Singleton<GameManager>.instance.getGameTimeDelta());
            }
        }

        public void addResolvingPatrolUI(PoliceBase unit)
        {
            resolvingTeams.Add(unit);
            if (reportInstance.reportWindow && reportInstance.reportWindow.onSiteDetailsPanel)
            {
                reportInstance.reportWindow.onSiteDetailsPanel.addVehicle(unit.squad);
            }
        }

        public void removeResolvingPatrolUI(PoliceBase unit)
        {
            resolvingTeams.Remove(unit);
        }

        /// <summary>
        /// The incident was resolved on site: it counts as done and its marker, card and window go.
        /// </summary>
        public void resolvedBy(PoliceBase unit)
        {
            resolvedByUnit = unit;
            reportInstance.wayResolved = Cyvilin.GameLogic.ReportInstance.ResolveType.RESOLVED;
            Singleton<GameManager>.instance.levelData.statistics.reportsDoneTotal++;
            Singleton<GameManager>.instance.DestroyReportBase(this);
        }

        /// <summary>
        /// A found search target: shown and followed by the camera.
        /// </summary>
        public void showAndFollow()
        {
            hided = false;
            Singleton<CameraWork>.instance.follow(transform);
        }

        /// <summary>
        /// The search area around this marker: a "SearchArea" prefab whose sectors the units sweep.
        /// </summary>
        public void spawnSearchArea()
        {
            searchAreaPanel = Singleton<PrefabsDatabase>.instance.Spawn("SearchArea");
            searchAreaPanel.transform.SetParent(transform, false);
            searchAreaPanel.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// The road junction nearest to a world point, as a world point; the point itself on a
        /// map without roads.
        /// </summary>
        public static Vector3 getNearestPath(Vector2 point)
        {
            GameManager gm = Singleton<GameManager>.instance;
            Vector3 nearest = point;
            float best = float.MaxValue;
            if (gm.cityData != null && gm.cityData.wayNodes != null)
            {
                foreach (WayNode node in gm.cityData.wayNodes)
                {
                    if (node == null)
                    {
                        continue;
                    }
                    Vector3 at = gm.cityData.transform.position + gm.latLonToVect(node.lat, node.lon);
                    float distance = Vector2.Distance(at, point);
                    if (distance < best)
                    {
                        best = distance;
                        nearest = at;
                    }
                }
            }
            return nearest;
        }
    }
}
