using UnityEngine;

/// <summary>
/// Marks an object that hits enemies without being a Projectile; Tag is its attack code (1-3
/// pet, 4-6 big character).
/// </summary>
public class TriggerEnter2DReceiver : MonoBehaviour
{
    public int Tag;
}
