using UnityEngine;

/// <summary>
/// Counts the NumberUI_UInt on the same object from one number to another.
/// </summary>
[RequireComponent(typeof(NumberUI_UInt))]
public class TweenNumberUI_UInt : UITweener
{
    public uint from;
    public uint to;

    public uint value
    {
        get { return GetComponent<NumberUI_UInt>().Value; }
        set { GetComponent<NumberUI_UInt>().Value = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = (uint)Mathf.RoundToInt(from + ((float)to - from) * factor);
    }
}
