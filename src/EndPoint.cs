using UnityEngine;

/// <summary>
/// Marks the cell where the enemies' path ends.
/// </summary>
public class EndPoint : MonoBehaviour
{
}
