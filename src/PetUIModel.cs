using UnityEngine;

/// <summary>
/// One row of the owned pets list: the pet, its level, and its buttons (select, info).
/// </summary>
public class PetUIModel : MonoBehaviour
{
    public UISprite RareSprite;
    public UI2DSprite PetSprite;
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UISprite SelectedSprite;

    public Skateboard Skateboard { get; private set; }

    public void SetSkateboardData(Skateboard skateboard)
    {
        Skateboard = skateboard;
        RareSprite.spriteName = skateboard.RareSprite;
        PetSprite.sprite2D = SpriteResourceLoader.GetPetIcon2DSprite(skateboard);
        NameLabel.text = skateboard.SkateboardNAME;
        LevelLabel.text = string.Format("Lv.{0}", skateboard.Level);
        SelectedSprite.enabled = UnitySingleton<GameManager>.Instance.CurrentSkateboard == skateboard;
    }
}
