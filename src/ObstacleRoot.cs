using UnityEngine;

/// <summary>
/// Put on an obstacle's collider: Root is the whole obstacle it belongs to.
/// </summary>
public class ObstacleRoot : MonoBehaviour
{
    public GameObject Root;
}
