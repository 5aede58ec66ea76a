using UnityEngine;

/// <summary>
/// The spring of a dragged panel: when the drag is let go, onBegin hears where the panel stands,
/// relative to its rest position.
/// </summary>
public class SpringPanelExtend : MonoBehaviour
{
    public delegate void OnBegin(Vector3 position);

    public OnBegin onBegin;

    void OnPress(bool isPressed)
    {
        if (!isPressed && onBegin != null)
        {
            onBegin(transform.localPosition);
        }
    }
}
