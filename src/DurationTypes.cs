using UnityEngine;

/// <summary>
/// Decides whether a duration is measured by speed or by time.
/// </summary>
public enum DurationTypes : int
{
    Speed = 0,
    Time,
    /// <summary>
    /// Lasts until it reaches its one target.
    /// </summary>
    AlwaysOne,
}
