using UnityEngine;

/// <summary>
/// The display of a running skill (a shield, a magnet field): shown while the skill plays.
/// </summary>
public class SkillObject : MonoBehaviour
{
    public bool IsPlaying { get; private set; }

    public virtual void StartPlay()
    {
        IsPlaying = true;
        gameObject.SetActive(true);
    }

    public virtual void StopPlay()
    {
        IsPlaying = false;
        gameObject.SetActive(false);
    }
}
