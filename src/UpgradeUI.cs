/*
 * Shows an upgrade popup for either a character or a skateboard. Each ShowData overload activates
 * the object, sets topic string 5245 or 5246, fills its own icons and sets the others to null, so
 * no sprite from an earlier call stays visible. OnUIClick hides the popup again. Unassigned label
 * or icon fields are skipped.
 */
using UnityEngine;

public class UpgradeUI : MonoBehaviour {

    private const ushort CharacterTopic = 5245;
    private const ushort SkateBoardTopic = 5246;

    [SerializeField]
    private UILabel TopicLabel;
    [SerializeField]
    private UI2DSprite CharacterIcon;
    [SerializeField]
    private UI2DSprite PetIcon;
    [SerializeField]
    private UI2DSprite SkateBoardIcon;


    public void ShowData(Character chara)
    {
        gameObject.SetActive(true);

        if (TopicLabel)
            TopicLabel.text = DataTableManager.GetString(CharacterTopic);

        if (CharacterIcon)
            CharacterIcon.sprite2D = SpriteResourceLoader.CreateCharacter2DSprite(chara);

        if (PetIcon)
            PetIcon.sprite2D = null;

        if (SkateBoardIcon)
            SkateBoardIcon.sprite2D = null;
    }

    public void ShowData(Skateboard skateboard)
    {
        gameObject.SetActive(true);

        if (TopicLabel)
            TopicLabel.text = DataTableManager.GetString(SkateBoardTopic);

        if (CharacterIcon)
            CharacterIcon.sprite2D = null;

        if (PetIcon)
            PetIcon.sprite2D = SpriteResourceLoader.GetPetIcon2DSprite(skateboard);

        if (SkateBoardIcon)
            SkateBoardIcon.sprite2D = SpriteResourceLoader.GetSkateboardIcon2DSprite(skateboard);
    }

    public void OnUIClick()
    {
        gameObject.SetActive(false);
    }
}
