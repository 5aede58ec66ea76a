using UnityEngine;

/// <summary>
/// The order fixes the stored values; Instance is 0.
/// </summary>
public enum LastingTypes : int
{
    /// <summary>
    /// 能力只有一吃或一踢，馬上發動。
    /// </summary>
    Instance,

    /// <summary>
    /// 隨時間經過而效果逐漸下降。
    /// </summary>
    Time,

    /// <summary>
    /// 隨移動距離長短而效果逐漸下降。
    /// </summary>
    Distance,

    /// <summary>
    /// 下一隻狗另外定義，有的不死鳥連吃兩次道具的能力是隨下一隻狗發動，就定義在這裡。
    /// </summary>
    CharacterLife,

    /// <summary>
    /// 隨著撞到障礙的次數變化，一直撞就一直減少，一直沒撞那它隨時會歸零。
    /// </summary>
    Damaged,

    /// <summary>
    /// 隨著世界的轉換而變化，像洪水來時的狀態。
    /// </summary>
    Stage,

    /// <summary>
    /// 永久的能力。
    /// </summary>
    Forever,
}
