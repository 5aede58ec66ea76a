/*
 * Detail panel for an owned skateboard, showing its current stats, its next-level stats and a
 * level-up button. While enabled, it watches "SkateBoards" and redraws the same skateboard, looked
 * up again by ID in GameManager. Level 30 counts as maximum: the level-up button is disabled, the
 * next-level section is hidden, the cost is blanked, and the button's purpose becomes closing the
 * panel.
 */
using UnityEngine;

public class PetInfoUI : MonoBehaviour
{
    public Skateboard Skateboard { private set; get; }

    private const ushort AbilityTitleStringId = 5058;
    private const ushort LevelUpStringId = 5252;
    private const ushort MaxLevelStringId = 5065;

    public UISprite RareSprite;
    public UI2DSprite Pet2DSprite;
    public UI2DSprite Skateboard2DSprite;

    public UISprite FullTreasureSprite;
    public UILabel FullTreasureInfoLabel;
    public UISprite FullCheckSprite;
    public UILabel InfoLabel;

    public UILabel NameLabel;
    public UILabel LevelLabel;

    public UILabel SkillNameLabel;
    public UILabel SkillInfoLabel;
    public UILabel AtkLabel;

    public UIButton LevelUpButton;
    public UILabel LevelUpLabel;
    public UILabel CostLabel;
    public UILabel NextSkillNameLabel;
    public UILabel NextSkillInfoLabel;
    public UILabel NextAtkLabel;

    public GameObject NextStateGameObject;

    public MultiStateSprite ToggleIcon;

    public UILabel GiftTipLabel;

    private void UpdateSkateboard(object skateboardObject)
    {
        // Needs SetSkateboard to have stored a skateboard first, because its ID is used to find
        // the updated copy.
        Skateboard skb = UnitySingleton<GameManager>.Instance.GetSkateboard(Skateboard.ID);
        if (skb != null)
        {
            // If the lookup finds nothing, the panel keeps showing its previous data.
            SetSkateboard(skb);
        }
    }

    // Use this for initialization
    private void Start()
    {

    }
    // Update is called once per frame
    private void Update()
    {

    }

    private void OnEnable()
    {
        // Paired with the unsubscribe in OnDisable, so updates reach this panel only while it is
        // visible.
        UnitySingleton<GameManager>.Instance.WatchingValue("SkateBoards", UpdateSkateboard);
    }

    private void OnDisable()
    {
        UnitySingleton<GameManager>.Instance.StopWatchingValue("SkateBoards", UpdateSkateboard);
    }

    public void SetSkateboard(Skateboard skateboard)
    {
        // Unlike the wiki panel, a null skateboard leaves this panel unchanged instead of hiding
        // it.
        if (skateboard == null)
            return;

        Skateboard = skateboard;
        // Only a level of exactly 30 counts as maximum.
        bool maxLevel = skateboard.Level == 30;

        RareSprite.spriteName = skateboard.RareSprite;
        Pet2DSprite.sprite2D = SpriteResourceLoader.GetPetIcon2DSprite(skateboard);
        Skateboard2DSprite.sprite2D = SpriteResourceLoader.GetSkateboardIcon2DSprite(skateboard);

        // The gift tip, attack and next-attack labels are optional, and Unity's bool check skips
        // them when they are unassigned.
        if (GiftTipLabel)
        {
            GiftTipLabel.text = string.Format(DataTableManager.GetString(5241), skateboard.NextRewardLevel);
        }
        TreasureData rewardTreasureData = skateboard.NextLevelReward;
        if (rewardTreasureData != null)
        {
            FullTreasureSprite.spriteName = rewardTreasureData.Icon;
            FullTreasureInfoLabel.text = DataTableManager.GetString(rewardTreasureData.TreasureNAME);
            ToggleIcon.SetState(rewardTreasureData.TreasureRare);
        }
        else
        {
            FullTreasureSprite.spriteName = string.Empty;
            FullTreasureInfoLabel.text = string.Empty;
            ToggleIcon.SetState(0);
        }
        // The reward check turns green once the maximum level is reached.
        FullCheckSprite.color = maxLevel ? Color.green : Color.white;

        // Uses NGUI color markup: the ability title in one color, then the skill text, a blank
        // line, and the description in a second color.
        InfoLabel.text = string.Format("[fff799]{0}[-]{1}\n\n[b4ffef]{2}",
            DataTableManager.GetString(AbilityTitleStringId),
            DataTableManager.GetString(skateboard.Skill.SkillInfo),
            skateboard.SkateboardInfo);

        NameLabel.text = skateboard.SkateboardNAME;
        LevelLabel.text = skateboard.Level.ToString();

        if (AtkLabel)
        {
            AtkLabel.text = skateboard.Atk.ToString();
        }

        SkillNameLabel.text = DataTableManager.GetString(skateboard.Skill.SkillName);
        SkillInfoLabel.text = DataTableManager.GetString(skateboard.Skill.SkillInfo);

        LevelUpButton.isEnabled = !maxLevel;
        LevelUpLabel.text = DataTableManager.GetString(maxLevel ? MaxLevelStringId : LevelUpStringId);

        if (NextAtkLabel)
        {
            NextAtkLabel.text = skateboard.NextAtk.ToString();
        }
        NextStateGameObject.SetActive(!maxLevel);
        // The next-skill labels are filled even at maximum level, where their container is hidden.
        NextSkillNameLabel.text = DataTableManager.GetString(skateboard.NextSkill.SkillName);
        NextSkillInfoLabel.text = DataTableManager.GetString(skateboard.NextSkill.SkillInfo);

        CostLabel.text = maxLevel ? string.Empty : skateboard.NextCost.ToString();

        // The holder on the button decides what a click does: level up normally, or close the
        // panel at maximum level.
        BtnPurposeDataHolder holder = LevelUpButton.GetComponent<BtnPurposeDataHolder>();
        if (holder != null)
        {
            holder.Purpose = maxLevel ? BtnPurposeType.ClosePetInfoUI : BtnPurposeType.LevelUpPet;
        }
    }
}
