/*
 * On touching an object tagged Obstacle while IsPlaying and set to DestroyObstacle, it acts on the
 * whole obstacle (the ObstacleRoot's Root when one is set) and destroys it two seconds later.
 */
using UnityEngine;

/// <summary>
/// A skill display that also acts: DestroyObstacle knocks away the obstacles it touches.
/// </summary>
public class FunctionalSkillObject : SkillObject
{
    public enum FunctionTypes
    {
        None,
        DestroyObstacle,
    }

    public FunctionTypes FunctionType;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (FunctionType != FunctionTypes.DestroyObstacle || !IsPlaying || other.tag != "Obstacle")
        {
            return;
        }
        ObstacleRoot root = other.GetComponent<ObstacleRoot>();
        GameObject obstacle = root != null && root.Root != null ? root.Root : other.gameObject;
        // Inactive colliders are disabled too, so nothing of the obstacle collides during that
        // delay.
        foreach (Collider2D collider in obstacle.GetComponentsInChildren<Collider2D>(true))
        {
            collider.enabled = false;
        }
        Destroy(obstacle, 2f);
    }
}
