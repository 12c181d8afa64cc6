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
    }
}
