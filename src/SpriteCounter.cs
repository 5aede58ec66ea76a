using UnityEngine;

/// <summary>
/// A row of sprites of which the first Value are lit, such as the AP hearts.
/// </summary>
public class SpriteCounter : MonoBehaviour
{
    [SerializeField]
    private UISprite[] sprites = new UISprite[0];

    private int value;

    public int Value
    {
        get { return value; }
        set
        {
            this.value = Mathf.Clamp(value, 0, sprites.Length);
            for (int i = 0; i < sprites.Length; i++)
            {
                sprites[i].enabled = i < this.value;
            }
        }
    }

    /// <summary>
    /// The sprite at the index, or null out of range.
    /// </summary>
    public UISprite GetSprite(int index)
    {
        return index >= 0 && index < sprites.Length ? sprites[index] : null;
    }
}
