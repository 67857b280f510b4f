using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The RoadSystem class contains the crossroads and roads, and provides operations and calculations on them.
/// </summary>
[System.Serializable]
public class RoadSystem
{
    [SerializeField]
    public List<Crossroad> crossroadList = new List<Crossroad>();
    [SerializeField]
    public List<Road> roadList = new List<Road>();
    public float offset;
    /// <summary>
    /// Calculates the crossroads reachable from the current crossroad by one road.
    /// </summary>
    /// <param name="crossroad">Current crossroad.</param>
    /// <param name="previous">Previously visited crossroad, skipped when there is another choice.</param>
    /// <returns>The possible next crossroads.</returns>

    public List<RoadSystem.Crossroad> PossibleNextCrossroads(RoadSystem.Crossroad crossroad, RoadSystem.Crossroad previous)
    {
        // Roads are undirected, so neighbours are gathered from both ends of every road touching
        // the crossroad.
        List<int> ids = roadList.Where(r => r.cross1_id == crossroad.cross_id).Select(s => s.cross2_id).ToList();
        ids.AddRange(roadList.Where(r =>  r.cross2_id == crossroad.cross_id).Select(s => s.cross1_id).ToList());
        ids.Distinct();
        var result = crossroadList.Where(cr => ids.Contains(cr.cross_id)).ToList();
        // The previous crossroad is dropped only if another choice remains, so a dead end leads
        // back. Example: neighbours {2,5}, previous 2 gives {5}; neighbours {2} stay {2}.
        if (result.Count > 1)
        {
            result.RemoveAll(cr => cr.cross_id == previous.cross_id);
        }
        return result;

    }

    /// <summary>
    /// Both ids must exist, or CrossroadByID throws.
    /// </summary>
    public List<RoadSystem.Crossroad> PossibleNextCrossroads(int crossroad_id,int previous_id)
    {
        return PossibleNextCrossroads(CrossroadByID(crossroad_id), CrossroadByID(previous_id));
    }

    /// <summary>
    /// Calculates the offset of the road.
    /// </summary>
    /// <param name="start">Start point of the road.</param>
    /// <param name="end">End point of the road.</param>
    /// <returns>The horizontal offset vector of the road.</returns>
    public Vector3 Offset(RoadSystem.Crossroad start, RoadSystem.Crossroad end)
    {
        // Crossing with up gives a horizontal perpendicular. Example: start (0,0,0), end (1,0,0),
        // offset 2 gives (0,0,-2); swapping the ends flips the side. Coinciding points give a zero
        // offset.
        Vector3 dir = start.position - end.position;
        Vector3 perpVec = Vector3.Cross(dir, Vector3.up);
        perpVec.Normalize();
        return offset * perpVec;
    }

    public Crossroad CrossroadByID(int crossroad_id)
    {
        // First throws when no crossroad has this id.
        return crossroadList.Where(cr => cr.cross_id == crossroad_id).First();
    }

    /// <summary>
    /// Creates the first crossroad.
    /// </summary>
    public void FirstCrossroad()
    {
        crossroadList.Add(new Crossroad(Vector3.zero, 0));
    }
    /// <summary>
    /// Adds a new crossroad and connects them by new road.
    /// </summary>
    /// <param name="currentCrossroad">The parent crossroad of the new road.</param>
    public void AddCrossroad(RoadSystem.Crossroad currentCrossroad)
    {
        // The new crossroad sits one unit right of its parent and is linked to it by a new road.
        Crossroad newCrossroad = new Crossroad(currentCrossroad.position + Vector3.right, NextCrossID());
        crossroadList.Add(newCrossroad);
        roadList.Add(new Road(currentCrossroad, newCrossroad, NextRoadID()));
    }

    /// <summary>
    /// Connect the crossroads by new road.
    /// </summary>
    /// <param name="cross1">First crossroad.</param>
    /// <param name="cross2">Second crossroad.</param>
    public void ConnectCrossroads(RoadSystem.Crossroad cross1, RoadSystem.Crossroad cross2)
    {
        roadList.Add(new Road(cross1, cross2, NextRoadID()));
    }

    public void DeleteRoad(RoadSystem.Road road)
    {
        roadList.Remove(road);
    }

    public void DeleteCrossroad(RoadSystem.Crossroad crossroad)
    {
        // Roads touching the crossroad go first, so no remaining road points at a removed id.
        roadList.RemoveAll(r => r.cross1_id == crossroad.cross_id);
        roadList.RemoveAll(r => r.cross2_id == crossroad.cross_id);
        crossroadList.Remove(crossroad);
    }

    public List<Crossroad> CrossroadsByRoad(Road road)
    {
        return crossroadList
            .Where(cr => cr.cross_id == road.cross1_id
            || cr.cross_id == road.cross2_id).ToList();
    }

    /// <summary>
    /// Ids are max plus one, so deleted ids are reused only when the highest one was removed. An
    /// empty list gives 0.
    /// </summary>
    public int NextCrossID()
    {
        var lastcross = crossroadList.OrderByDescending(cr => cr.cross_id).FirstOrDefault();

        if (lastcross == null) return 0; else return lastcross.cross_id + 1;
    }
    public int NextRoadID()
    {
        var lastroad = roadList.OrderByDescending(r => r.road_id).FirstOrDefault();

        if (lastroad == null) return 0; else return lastroad.road_id + 1;
    }

    [System.Serializable]
    public class Crossroad
    {
        public int cross_id;//crossroad_id
        public Vector3 position;

        public Crossroad(Vector3 position, int id)
        {
            this.position = position;
            cross_id = id;
        }
    }

    [System.Serializable]
    public class Road
    {
        public int road_id;
        public int cross1_id;
        public int cross2_id;

        public Road(Crossroad start, Crossroad end, int id)
        {
            cross1_id = start.cross_id;
            cross2_id = end.cross_id;
            road_id = id;
        }
    }

}
