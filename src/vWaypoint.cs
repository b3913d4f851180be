/*
 * A patrol waypoint with optional sub-points. Callers get a sub-point position by index or at
 * random, with the waypoint's own position as fallback.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class vWaypoint : vPoint
{
    public List<vPoint> subPoints;
    public bool randomPatrolPoint;
    public SphereCollider sphereCollider;

    public Vector3 GetRandomSubPoint()
    {
        // The integer Random.Range excludes its upper bound, so with three sub-points rInt is 0, 1
        // or 2.
        int rInt = Random.Range(0, subPoints.Count);
        return GetSubPoint(rInt);
    }

    public Vector3 GetSubPoint(int index)
    {
        // An empty or null list, or an index past the end, returns the waypoint's own position.
        if (subPoints != null && subPoints.Count > 0 && index < subPoints.Count)
        {
            return subPoints[index].position;
        }
        else
        {
            return this.transform.position;
        }
    }
}
