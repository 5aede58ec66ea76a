/*
 * Turns clicks on character buttons into actions: each command captures, when it is built, the
 * Character of the nearest CharacterBorder at or above the button, and acts on it later in Do.
 * Selecting goes straight to GameManager; buying and levelling go through Purchase, which checks
 * the price and asks before the server request runs; the info command fills the CharacterInfo
 * screen with the player's owned copy when there is one, else the clicked character. A null
 * button, or one with no border, gives a null character, and each Do then does nothing.
 */
namespace Assets.Scripts.Button_Commands
{
    /// <summary>
    /// The character a button stands for: the CharacterBorder on it or on a parent.
    /// </summary>
    internal static class ClickedCharacter
    {
        public static Character Of(UIButton button)
        {
            // GetComponentInParent searches the button's own object first, then its parents.
            CharacterBorder border = button != null ? button.GetComponentInParent<CharacterBorder>() : null;
            return border != null ? border.Character : null;
        }
    }

    public class SelectCharacterCmd : ICommand
    {
        private readonly Character character;

        public SelectCharacterCmd(UIButton button)
        {
            character = ClickedCharacter.Of(button);
        }

        public void Do()
        {
            if (character != null)
            {
                UnitySingleton<GameManager>.Instance.SelectCharacter(character.ID);
            }
        }
    }

    /// <summary>
    /// Buys a character the player does not have, once its unlock condition is met and its price
    /// (coins, or jewels) can be paid.
    /// </summary>
    public class CheckBuyCharacterCmd : ICommand
    {
        private readonly Character character;

        public CheckBuyCharacterCmd(UIButton button)
        {
            character = ClickedCharacter.Of(button);
        }

        public void Do()
        {
            GameManager gameManager = UnitySingleton<GameManager>.Instance;
            // A character the player already owns, so that GetCharacter returns it, cannot be
            // bought again.
            if (character == null || gameManager.GetCharacter(character.ID) != null)
            {
                return;
            }
            if (!gameManager.MeetsCondition(character.HumanCondition, character.HumanConditionsValue))
            {
                SharedMsgUI.Instance.ShowMsg(character.HumanConditionsWord, DataTableManager.GetString(YesNoOption.Yes), null);
                return;
            }
            // A nonzero jewel price wins: HumanDiamond 50 with HumanGold 1000 asks for 50 jewels,
            // while HumanDiamond 0 asks for the HumanGold coins.
            bool withJewels = character.HumanDiamond > 0;
            ushort id = character.ID;
            Purchase.Ask(withJewels ? character.HumanDiamond : character.HumanGold, withJewels, () => UnitySingleton<ServerRequest>.Instance.BuyCharacter(id));
        }
    }

    public class ShowCharacterInfoUICmd : ICommand
    {
        private readonly Character character;

        public ShowCharacterInfoUICmd(UIButton button)
        {
            character = ClickedCharacter.Of(button);
        }

        public void Do()
        {
            if (character == null)
            {
                return;
            }
            UIManager uiManager = UnitySingleton<UIManager>.Instance;
            uiManager.ShowUI(UIType.CharacterInfo);
            uiManager.CharacterInfoUI.GetComponent<CharacterBorder>().SetCharacterData(UnitySingleton<GameManager>.Instance.GetCharacter(character.ID) ?? character);
        }
    }

    /// <summary>
    /// Levels an owned character up for its next level's coins, up to level 30.
    /// </summary>
    public class CheckLevelUpCharacterCmd : ICommand
    {
        private readonly Character character;

        public CheckLevelUpCharacterCmd(UIButton button)
        {
            character = ClickedCharacter.Of(button);
        }

        public void Do()
        {
            // Level and NextCost come from GetCharacter's owned copy, not the clicked one, so a
            // character the player does not own cannot be levelled.
            Character owned = character != null ? UnitySingleton<GameManager>.Instance.GetCharacter(character.ID) : null;
            if (owned == null)
            {
                return;
            }
            ushort id = owned.ID;
            Purchase.AskLevelUp(owned.Level, owned.NextCost, () => UnitySingleton<ServerRequest>.Instance.LevelUpCharacter(id));
        }
    }
}
