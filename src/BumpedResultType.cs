/*
 * Enumerates four result kinds, numbered 0 to 3 in declaration order.
 */
using UnityEngine;

public enum BumpedResultType
{
    Damage,
    Destroy,
    BumpAway,
    Ignore
}
