/*
 * Finds the spawnable map point nearest a target among those listed under one POI key in the city
 * data. The search runs in the constructor and stores the winner's latitude, longitude and way. If
 * no point qualifies, lat and lon stay 0 and way stays null.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Cyvilin.Managers;

public class NearestPoint
{
    public double lat;
    public double lon;

    public Way way = null;

    public NearestPoint(Vector2 target, string assignedToPOI)
    {
        double dist = 0;
        bool found = false;

        List<MapPoint> mapPoints = GameManager.instance.cityData.POIs[assignedToPOI];
        for (int i = 0; i < mapPoints.Count; i++)
        {
            // Plain Euclidean distance in degrees, with target.y as latitude and target.x as
            // longitude; target (2,1) against lat 4, lon 6 gives sqrt(9+16)=5.
            double measureDist = Math.Sqrt(Math.Pow((target.y - mapPoints[i].lat),2) + Math.Pow((target.x - mapPoints[i].lon),2));

            // The first spawnable point is taken at any distance; later ones must be strictly
            // closer, so ties keep the earlier point.
            if ((!found || measureDist < dist) && Cyvilin.Report.ReportBase.canSpawnAt(GameManager.instance.latLonToVect(mapPoints[i].lat, mapPoints[i].lon)))
            {
                found = true;
                dist = measureDist;

                lon = mapPoints[i].lon;
                lat = mapPoints[i].lat;

                // A wayidx below 0 marks a point that belongs to no way.
                if (mapPoints[i].wayidx > -1)
                    way = GameManager.instance.cityData.ways[mapPoints[i].wayidx];
                else
                    way = null;
            }
        }
    }
}
