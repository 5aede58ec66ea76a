/*
 * Fills one pet wiki entry from a SkateboardData row: rarity sprite, pet and skateboard icons,
 * name, skill text and an optional info line. SetSkateBoardData builds a Skateboard from the row's
 * ID and the value 1 and stores it in the Skateboard property. InfoStringId reads that stored
 * Skateboard, so it gives a meaningful result only after a row has been set.
 */
using UnityEngine;

public class PetWikiModel : MonoBehaviour
{
    private const ushort InviteOnlyStringId = 5073;
    private const ushort CompensateOnlyStringId = 5074;

    public UISprite RareSprite;
    public UI2DSprite PetSprite;
    public UI2DSprite SkateboardSprite;

    public UILabel PetNameLabel;
    public UILabel PetSkillLabel;

    public GameObject InfoGameObject;
    public UILabel InfoLabel;

    /// <summary>
    /// Maps the Skateboard's EventType to a string ID: 1 gives 5073, 2 gives 5074, any other value
    /// gives 0.
    /// </summary>
    private ushort InfoStringId
    {
        get
        {
            switch (Skateboard.EventType)
            {
                case 1:
                    return InviteOnlyStringId;
                case 2:
                    return CompensateOnlyStringId;
            }

            return 0;
        }
    }

    // Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {	
	}

    public Skateboard Skateboard
    {
        get;
        private set;
    }

    public void SetSkateBoardData(SkateboardData data)
    {
        // Hides the whole entry for a null row and shows it otherwise, before the early return.
        gameObject.SetActive(data != null);

        if (data == null)
            return;

        // Every label and sprite below is read from this new Skateboard, not from the raw row.
        Skateboard = new Skateboard(data.ID, 1);
        RareSprite.spriteName = Skateboard.RareSprite;
        PetSprite.sprite2D = SpriteResourceLoader.GetPetIcon2DSprite(Skateboard);
        SkateboardSprite.sprite2D = SpriteResourceLoader.GetSkateboardIcon2DSprite(Skateboard);

        PetNameLabel.text = Skateboard.SkateboardNAME;
        PetSkillLabel.text = DataTableManager.GetString(Skateboard.Skill.SkillName);

        // The info line is visible for any nonzero EventType; its text comes from InfoStringId.
        InfoGameObject.SetActive(data.EventType != 0);
        InfoLabel.text = DataTableManager.GetString(InfoStringId);
    }
}
