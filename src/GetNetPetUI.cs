/*
 * SetSkateboard keeps the pet and fills the three widgets from it; GetUpgradePetUI overrides it,
 * calling this first, then adds the level label.
 */
using UnityEngine;

/// <summary>
/// Shows the pet just hatched from an egg.
/// </summary>
public class GetNetPetUI : MonoBehaviour
{
    public UILabel NameLabel;
    public UI2DSprite PetSprite;
    public UI2DSprite SkateboardSprite;

    public Skateboard Skateboard { get; private set; }

    public virtual void SetSkateboard(Skateboard skateboard)
    {
        Skateboard = skateboard;
        NameLabel.text = skateboard.SkateboardNAME;
        // Both icons use the same texture name, loaded from different sprite folders.
        PetSprite.sprite2D = SpriteResourceLoader.GetPetIcon2DSprite(skateboard);
        SkateboardSprite.sprite2D = SpriteResourceLoader.GetSkateboardIcon2DSprite(skateboard);
    }
}
