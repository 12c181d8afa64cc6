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

        /// <summary>
        /// The incident was resolved on site: it counts as done and its marker, card and window go.
        /// </summary>
        public void resolvedBy(PoliceBase unit)
        {
            resolvedByUnit = unit;
            reportInstance.wayResolved = Cyvilin.GameLogic.ReportInstance.ResolveType.RESOLVED;
            Singleton<GameManager>.instance.levelData.statistics.reportsDoneTotal++;
            // The units leave while the marker is still there: going, it is taken off the scene.
            reportInstance.eventScene.removeAll();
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
    }
}
