using UnityEngine;

/// <summary>
/// Byte-backed; None is 0.
/// </summary>
public enum SkillChargeTypes : byte
{
    None,
    Time,
}
