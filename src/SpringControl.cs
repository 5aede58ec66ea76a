using UnityEngine;

/// <summary>
/// A spring on the track; it plays its bounce when the runner lands on it.
/// </summary>
public class SpringControl : MonoBehaviour
{
    public void TriggerAnim()
    {
        Animator animator = GetComponentInChildren<Animator>();
        if (animator)
        {
            animator.SetTrigger("Spring");
        }
    }
}
