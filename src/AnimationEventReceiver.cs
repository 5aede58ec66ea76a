using System;
using UnityEngine;

/// <summary>
/// Receives the animation events of its object ("hit", "end") and hands their names on.
/// </summary>
public class AnimationEventReceiver : MonoBehaviour
{
    private Action<string> onEvent;

    public void RegisterEvent(Action<string> callback)
    {
        onEvent -= callback;
        onEvent += callback;
    }

    /// <summary>
    /// Called by the animation clips' events.
    /// </summary>
    public void AnimationEvent(string tag)
    {
        if (onEvent != null)
        {
            onEvent(tag);
        }
    }
}
