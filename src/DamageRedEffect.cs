using UnityEngine;

/// <summary>
/// Flashes the red screen border when the runner is hurt: it appears at full strength and fades
/// out over half a second.
/// </summary>
public class DamageRedEffect : MonoBehaviour
{
    private const float FadeTime = 0.5f;

    [SerializeField]
    private UISprite redSprite;

    public void TriggerEffect()
    {
        redSprite.alpha = 1f;
    }

    void Update()
    {
        if (redSprite.alpha > 0f)
        {
            redSprite.alpha = Mathf.Max(0f, redSprite.alpha - Time.unscaledDeltaTime / FadeTime);
        }
    }
}
