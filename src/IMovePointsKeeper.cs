/*
 * Supplies move point positions by index as Vector3 values.
 */
using UnityEngine;

public interface IMovePointsKeeper
{
    Vector3 GetMovePoint(int number);
}
