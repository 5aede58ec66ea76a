using UnityEngine;

/// <summary>
/// The full-screen black sprite that covers scene changes.
/// </summary>
public class BlackFader : MonoBehaviour
{
    [SerializeField]
    private UISprite fader;

    /// <summary>
    /// 0 is clear and hidden, 1 is fully black.
    /// </summary>
    public void SetAlpha(float alpha)
    {
        fader.alpha = Mathf.Clamp01(alpha);
        fader.gameObject.SetActive(fader.alpha > 0f);
    }
}
