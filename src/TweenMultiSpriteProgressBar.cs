using UnityEngine;

/// <summary>
/// Moves the MultiSpriteProgressBar on the same object from one value to another.
/// </summary>
[RequireComponent(typeof(MultiSpriteProgressBar))]
public class TweenMultiSpriteProgressBar : UITweener
{
    public float from;
    public float to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        GetComponent<MultiSpriteProgressBar>().Value = from + (to - from) * factor;
    }
}
