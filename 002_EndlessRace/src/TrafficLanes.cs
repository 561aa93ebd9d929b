/*
 * Stores one direction's lanes on a track segment, each a sequence of point transforms read as
 * [lane, point], plus a list of excluded lane and point pairs.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Handler for track lanes info.
/// </summary>
public class TrafficLanes : MonoBehaviour
{
    public bool reverse;
    public RoadLane[] roadLanes;

    [System.Serializable]
    public class RoadLane
    {
        public Transform[] points;
    }

    /// <summary>
    /// Each entry holds a lane in x and a point in y, compared after truncation to int.
    /// </summary>
    public List<Vector2> excluded = new List<Vector2>();

    public Transform this[int lane, int point]
    {
		get {
			return roadLanes[lane].points[point];
		}
    }

    public int LanesCount {
        get { return roadLanes == null ? 0 : roadLanes.Length; }
    }

    public int PointsCount {
        get { 
			// Reports the first lane's count, so all lanes are taken to have the same number of
			// points.
			return roadLanes == null ? 0 : roadLanes[0].points.Length; 
		}
    }
    
    public bool IsValidPoint(int l, int p)
    {
        return roadLanes != null && l < roadLanes.Length && p < roadLanes[l].points.Length;
    }

    public bool IsExcludedPoint(int l, int p)
    {
		for (int i = 0; i < excluded.Count; i++) {
			if ((int)excluded[i].x == l && (int)excluded[i].y == p) {
				return true;
			}
		}
        return false;
    }
}
