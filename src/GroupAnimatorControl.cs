using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives several animators as one: the runner's character, pet and board each have their own,
/// and every parameter goes to all of them.
/// </summary>
public class GroupAnimatorControl : MonoBehaviour
{
    private readonly List<Animator> animators = new List<Animator>();

    /// <summary>
    /// Gathers the animators on this object and below it, inactive ones included.
    /// </summary>
    public void IniAnimatorFromChild()
    {
        animators.Clear();
        animators.AddRange(GetComponentsInChildren<Animator>(true));
    }

    public void AddAnimator(GameObject go)
    {
        foreach (Animator animator in go.GetComponentsInChildren<Animator>(true))
        {
            if (!animators.Contains(animator))
            {
                animators.Add(animator);
            }
        }
    }

    public void RemoveAnimator(GameObject go)
    {
        foreach (Animator animator in go.GetComponentsInChildren<Animator>(true))
        {
            animators.Remove(animator);
        }
    }

    public void SetBool(string name, bool value)
    {
        animators.RemoveAll(animator => animator == null);
        foreach (Animator animator in animators)
        {
            animator.SetBool(name, value);
        }
    }

    public void SetFloat(string name, float value)
    {
        animators.RemoveAll(animator => animator == null);
        foreach (Animator animator in animators)
        {
            animator.SetFloat(name, value);
        }
    }

    public void SetTrigger(string name)
    {
        animators.RemoveAll(animator => animator == null);
        foreach (Animator animator in animators)
        {
            animator.SetTrigger(name);
        }
    }
}
