using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the enemies' path: the turns numbered from 1, then the end as the last point.
/// </summary>
public class PathFinder : MonoBehaviour, IMovePointsKeeper
{
    private Dictionary<int, Vector3> _movePoints = new Dictionary<int, Vector3>();

    public void AddMovePoint(Vector3 position, int number)
    {
        _movePoints[number] = position;
    }

    public Vector3 GetMovePoint(int number)
    {
        return _movePoints[number];
    }

    public int GetMovePointsCount()
    {
        return _movePoints.Count;
    }
}
