using UnityEngine;

/// <summary>
/// Flashes the red screen border when the runner is hurt.
/// </summary>
public class DamageRedEffect : MonoBehaviour
{
    [SerializeField]
    private UITweener flash;

    public void TriggerEffect()
    {
        HelpTools.ReplayTween(flash);
    }
}
