using UnityEngine;

/// <summary>
/// A sprite that shows one of several sprite names by state.
/// </summary>
public class MultiStateSprite : MonoBehaviour
{
    [SerializeField]
    private UISprite sprite;
    [SerializeField]
    private string[] stateSpriteNames = new string[0];

    public int State { get; private set; }

    /// <summary>
    /// A state without a sprite name keeps the sprite's current one.
    /// </summary>
    public void SetState(int state)
    {
        State = state;
        if (state >= 0 && state < stateSpriteNames.Length)
        {
            sprite.spriteName = stateSpriteNames[state];
        }
    }

    public bool Visible
    {
        get { return sprite.enabled; }
        set { sprite.enabled = value; }
    }
}
