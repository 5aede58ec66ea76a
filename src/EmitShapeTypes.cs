/*
 * Enumerates emit shapes, with None explicitly 0 and the rest numbered 1 to 5.
 */
using UnityEngine;

public enum EmitShapeTypes : int
{
    None = 0,
    Cone,
    Circle,
    Sphere,
    SemiSphere,
    Box,
}
