using System;
using UnityEngine;

public static class HelpTools
{
    /// <summary>
    /// Plays a tween again from its start.
    /// </summary>
    public static void ReplayTween(UITweener tween)
    {
        tween.ResetToBeginning();
        tween.PlayForward();
    }

    public static T GetComponentInChildren<T>(Component root, bool includeInactive)
    {
        return GetComponentInChildren<T>(root.gameObject, includeInactive);
    }

    /// <summary>
    /// The first T on the object or below it, inactive children included when asked.
    /// </summary>
    public static T GetComponentInChildren<T>(GameObject root, bool includeInactive)
    {
        T[] found = root.GetComponentsInChildren<T>(includeInactive);
        return found.Length > 0 ? found[0] : default(T);
    }

    /// <summary>
    /// The listeners whose target object has not been destroyed.
    /// </summary>
    public static Action<T> RemoveNullAction<T>(Action<T> action)
    {
        if (action == null)
        {
            return null;
        }
        foreach (Delegate listener in action.GetInvocationList())
        {
            UnityEngine.Object target = listener.Target as UnityEngine.Object;
            if (listener.Target is UnityEngine.Object && target == null)
            {
                action -= (Action<T>)listener;
            }
        }
        return action;
    }

    public static bool ArrayBoundCheck(Array array, int index)
    {
        return array != null && index >= 0 && index < array.Length;
    }
}
