using UnityEngine;

/// <summary>
/// Counts the NumberUI on the same object from one number to another.
/// </summary>
[RequireComponent(typeof(NumberUI))]
public class TweenNumberUI : UITweener
{
    public int from;
    public int to;

    public int value
    {
        get { return GetComponent<NumberUI>().Value; }
        set { GetComponent<NumberUI>().Value = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.RoundToInt(from + (to - from) * factor);
    }
}
