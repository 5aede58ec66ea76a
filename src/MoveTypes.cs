using UnityEngine;

/// <summary>
/// Linear is 0 and is the default.
/// </summary>
public enum MoveTypes : int
{
    /// <summary>
    /// 直線移動
    /// </summary>
    Linear = 0,

    /// <summary>
    /// 貝茲曲線移動
    /// </summary>
    Bezier,
}
