/*
 * Fills a wiki detail panel from one Skateboard. It sets the name, rarity and icons, then the
 * reward for the next level with an owned mark, then the ability text, and adds a best-partner
 * line when a character lists this skateboard.
 */
using System.Linq;
using UnityEngine;

public class PetInfoFromWikiUI : MonoBehaviour
{
    public Skateboard Skateboard { private set; get; }

    private const ushort MaxLvInfoStringId = 5241;
    private const ushort AbilityTitleStringId = 5058;
    private const ushort BestPartnerStringId = 5059;

    public UILabel PetNameLabel;
    public UISprite RareSprite;
    public UI2DSprite Pet2DSprite;
    public UI2DSprite Skateboard2DSprite;

    public UILabel MaxLvItemInfoLabel;
    public UILabel MaxLvItemNameLabel;
    public UISprite MaxLvItemSprite;
    public GameObject GotMaxLvItemGameObject;

    public UILabel InfoLabel;
    public MultiStateSprite ToggleIcon;
    // Use this for initialization
    private void Start()
    {

    }
    // Update is called once per frame
    private void Update()
    {

    }

    public void SetSkateBoardData(Skateboard skateboard)
    {
        // A null skateboard hides the whole panel and returns before any label is touched.
        gameObject.SetActive(skateboard != null);
        if (skateboard == null)
        {
            return;
        }

        PetNameLabel.text = skateboard.SkateboardNAME;
        RareSprite.spriteName = skateboard.RareSprite;
        Pet2DSprite.sprite2D = SpriteResourceLoader.GetPetIcon2DSprite(skateboard);
        Skateboard2DSprite.sprite2D = SpriteResourceLoader.GetSkateboardIcon2DSprite(skateboard);

        // The next reward level is put into the placeholder of localized string 5241.
        MaxLvItemInfoLabel.text = string.Format(DataTableManager.GetString(MaxLvInfoStringId),
            skateboard.NextRewardLevel);

        var treasureData = skateboard.NextLevelReward;
        if (treasureData != null)
        {
            MaxLvItemNameLabel.text = DataTableManager.GetString(treasureData.TreasureNAME);
            MaxLvItemSprite.spriteName = treasureData.Icon;
            // Turning the object off and on again makes Unity run its disable and enable handlers
            // with the new sprite already set.
            MaxLvItemSprite.gameObject.SetActive(false);
            MaxLvItemSprite.gameObject.SetActive(true);
            ToggleIcon.SetState(treasureData.TreasureRare);
            ToggleIcon.gameObject.SetActive(false);
            ToggleIcon.gameObject.SetActive(true);

            // The owned mark shows only when the player already holds a treasure with this
            // reward's ID.
            GotMaxLvItemGameObject.SetActive(UnitySingleton<GameManager>.Instance.
                HasTreasure(treasureData.ID));
        }
        else
        {
            // With no next reward, the reward fields are blanked so values from the previously
            // shown skateboard do not remain.
            MaxLvItemNameLabel.text = string.Empty;
            MaxLvItemSprite.spriteName = string.Empty;
            ToggleIcon.SetState(0);
            GotMaxLvItemGameObject.SetActive(false);
        }

        // Ends with a newline so that the best-partner text added below starts on its own line.
        InfoLabel.text = string.Format("{0}{1}\n",
            DataTableManager.GetString(AbilityTitleStringId),
            DataTableManager.GetString(skateboard.Skill.SkillInfo));

        var characters = DataTableManager.GetAllDataOfOneType(EnumDataTables.Character);
        if (characters.Count > 0)
        {
            // Takes the first character row whose HumanSkateboard equals this skateboard's ID. If
            // none matches, the label keeps only the ability line.
            var bestCharacter = characters.Cast<CharacterData>().FirstOrDefault(
                data => data.HumanSkateboard == skateboard.ID);

            if (bestCharacter != null)
            {
                InfoLabel.text +=
                    string.Format("{0}{1}",
                        DataTableManager.GetString(BestPartnerStringId),
                        DataTableManager.GetString(bestCharacter.HumanNAME));
            }
        }
    }
}
