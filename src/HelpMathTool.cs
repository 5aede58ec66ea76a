using UnityEngine;

public static class HelpMathTool
{
    /// <summary>
    /// The world bounds of every renderer on the object and its children; an object without
    /// renderers gives a point at its position.
    /// </summary>
    public static Bounds GetWorldRenderBound(GameObject go)
    {
        Renderer[] renderers = go.GetComponentsInChildren<Renderer>(true);
        if (renderers.Length == 0)
        {
            return new Bounds(go.transform.position, Vector3.zero);
        }
        Bounds bounds = renderers[0].bounds;
        for (int i = 1; i < renderers.Length; i++)
        {
            bounds.Encapsulate(renderers[i].bounds);
        }
        return bounds;
    }
}
