// Stand-in for the NGUI widget kit: widgets that hold their state, buttons, listeners, layouts and tweens in real time.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback m_callback;

    public EventDelegate(Callback call) { m_callback = call; }

    public void Execute() { if (m_callback != null) m_callback(); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var d = new EventDelegate(callback);
        list.Add(d);
        return d;
    }

    // A callback may clear or change the list while it runs.
    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }
}

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public int height = 100;

    public float alpha { get { return color.a; } set { color.a = value; } }

    /// <summary>Sizes the widget to its art; blank art has no size of its own.</summary>
    public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UIAtlas : MonoBehaviour { }

public class UISprite : UIWidget
{
    public string spriteName = "";
    public UIAtlas atlas;
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIProgressBar : UIWidget
{
    float m_value = 1f;

    public float value
    {
        get { return m_value; }
        set { m_value = Mathf.Clamp01(value); }
    }
}

public class UIButton : MonoBehaviour
{
    /// <summary>The button whose click is being handled.</summary>
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public bool isEnabled = true;

    /// <summary>A click, as NGUI delivers it: the handlers run with current set to this button.</summary>
    public void OnClick()
    {
        if (!isEnabled || !isActiveAndEnabled) return;
        UIButton previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = previous;
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }

    void OnClick() { if (onClick != null) onClick(gameObject); }

    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
}

public class UICamera : MonoBehaviour
{
    /// <summary>Receives every press, beside the pressed object.</summary>
    public static GameObject genericEventHandler;

    public static Camera mainCamera { get { return Camera.main; } }

    /// <summary>Delivers a touch on an object, as NGUI does: OnPress to it and to the generic handler.</summary>
    public static void Press(GameObject target, bool isPressed)
    {
        if (genericEventHandler) genericEventHandler.SendMessage("OnPress", isPressed, SendMessageOptions.DontRequireReceiver);
        if (target) target.SendMessage("OnPress", isPressed, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIGrid : UIWidget
{
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public Sorting sorting = Sorting.None;
    public float cellHeight = 200f;

    /// <summary>Set to lay the children out again on the next frame.</summary>
    public bool repositionNow;

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    public void AddChild(Transform t)
    {
        t.SetParent(transform, false);
        Reposition();
    }

    public bool RemoveChild(Transform t)
    {
        if (t.parent != transform) return false;
        t.SetParent(null, true);
        Reposition();
        return true;
    }

    /// <summary>Lays the active children out in a column, in name order when sorted.</summary>
    public void Reposition()
    {
        var children = new List<Transform>();
        foreach (Transform t in transform) if (t.gameObject.activeSelf) children.Add(t);
        if (sorting == Sorting.Alphabetic) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        for (int i = 0; i < children.Count; i++) children[i].localPosition = new Vector3(0f, -cellHeight * i, 0f);
    }
}

/// <summary>The scroll position is kept as drag amounts from 0 to 1.</summary>
public class UIScrollView : MonoBehaviour
{
    public Vector2 dragAmount;

    public void ResetPosition() { dragAmount = Vector2.zero; }

    public void InvalidateBounds() { }

    public void SetDragAmount(float x, float y, bool updateScrollbars) { dragAmount = new Vector2(Mathf.Clamp01(x), Mathf.Clamp01(y)); }
}

public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public OnInitializeItem onInitializeItem;
    public int minIndex;
    public int maxIndex;

    /// <summary>Sorts the children by name and calls onInitializeItem for each.</summary>
    public void SortAlphabetically()
    {
        var children = new List<Transform>();
        foreach (Transform t in transform) children.Add(t);
        children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        for (int i = 0; i < children.Count; i++)
        {
            if (onInitializeItem != null) onInitializeItem(children[i].gameObject, i, i);
        }
    }
}

/// <summary>A tween waits until it is played (Play, PlayForward, UIPlayTween).</summary>
public abstract class UITweener : MonoBehaviour
{
    protected UITweener() { enabled = false; }

    public float duration = 1f;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float m_factor;
    float m_started = -1f;
    int m_direction = 1;

    void OnEnable() { m_started = -1f; }

    // Tweens advance in real time.
    void Update()
    {
        if (m_started < 0f) m_started = Time.realtimeSinceStartup;
        float elapsed = Time.realtimeSinceStartup - m_started - delay;
        if (elapsed < 0f) return;
        float step = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
        m_factor = Mathf.Clamp01(m_factor + step * m_direction);
        bool finished = m_direction > 0 ? m_factor >= 1f : m_factor <= 0f;
        Sample(m_factor, finished);
        if (finished)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    public void Play(bool forward)
    {
        m_direction = forward ? 1 : -1;
        m_started = -1f;
        enabled = true;
    }

    public void PlayForward() { Play(true); }

    public void ResetToBeginning()
    {
        m_factor = m_direction > 0 ? 0f : 1f;
        m_started = -1f;
        Sample(m_factor, false);
    }

    public void Sample(float factor, bool isFinished) { OnUpdate(factor, isFinished); }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { value = from + (to - from) * factor; }
}

public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public AnimationOrTween.DisableCondition disableWhenFinished = AnimationOrTween.DisableCondition.DoNotDisable;

    /// <summary>Plays every tween on the target (or this object) from its start.</summary>
    public void Play(bool forward)
    {
        GameObject target = tweenTarget ? tweenTarget : gameObject;
        target.SetActive(true);
        UITweener[] tweens = target.GetComponents<UITweener>();
        foreach (UITweener tw in tweens)
        {
            tw.Play(forward);
            tw.ResetToBeginning();
        }
        m_playing = tweens;
        m_forward = forward;
    }

    UITweener[] m_playing;
    bool m_forward;

    // Once every tween played has finished, the target is disabled if disableWhenFinished says so.
    void Update()
    {
        if (m_playing == null) return;
        foreach (UITweener tw in m_playing) if (tw && tw.enabled) return;
        m_playing = null;
        if ((int)disableWhenFinished == (m_forward ? 1 : -1)) (tweenTarget ? tweenTarget : gameObject).SetActive(false);
    }
}

public static class NGUITools
{
    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform) SetLayer(child.gameObject, layer);
    }
}
