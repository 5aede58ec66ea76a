namespace Assets.Scripts.Button_Commands
{
    /// <summary>
    /// The pet a button of the pets list stands for: the PetUIModel on it or on a parent.
    /// </summary>
    internal static class ClickedPet
    {
        public static Skateboard Of(UIButton button)
        {
            PetUIModel row = button != null ? button.GetComponentInParent<PetUIModel>() : null;
            return row != null ? row.Skateboard : null;
        }
    }

    public class SelectSkateboardCmd : ICommand
    {
        private readonly Skateboard skateboard;

        public SelectSkateboardCmd(UIButton button)
        {
            skateboard = ClickedPet.Of(button);
        }

        public void Do()
        {
            if (skateboard != null)
            {
                UnitySingleton<GameManager>.Instance.SelectSkateboard(skateboard.ID);
            }
        }
    }

    /// <summary>
    /// Buys an egg of the pet shop: the button's tag (group1 to group3) picks the shop's slot, whose
    /// Store row gives the price, the currency and the egg's group.
    /// </summary>
    public class CheckBuySkateboardCmd : ICommand
    {
        private const ushort FirstEggStoreId = 17;

        private readonly int slot;

        public CheckBuySkateboardCmd(UIButton button)
        {
            slot = button != null ? TagConst.SkateboardShopGroups.IndexOf(button.tag) : -1;
        }

        public void Do()
        {
            if (slot < 0)
            {
                return;
            }
            StoreData egg = DataTableManager.GetData(EnumDataTables.Store, FirstEggStoreId + slot) as StoreData;
            ushort group = egg.StoreEggs;
            Purchase.Ask(egg.DiamondPrice01, egg.moneyType == 1, () => UnitySingleton<ServerRequest>.Instance.BuySkateboard(group));
        }
    }

    public class ShowSkateboardInfoUICmd : ICommand
    {
        private readonly Skateboard skateboard;

        public ShowSkateboardInfoUICmd(UIButton button)
        {
            skateboard = ClickedPet.Of(button);
        }

        public void Do()
        {
            if (skateboard == null)
            {
                return;
            }
            UIManager uiManager = UnitySingleton<UIManager>.Instance;
            uiManager.ShowUI(UIType.SkateboardInfo);
            uiManager.SkateboardInfoUI.GetComponent<PetInfoUI>().SetSkateboard(skateboard);
        }
    }

    /// <summary>
    /// The level-up button of the pet info screen: the shown pet goes up a level for its next
    /// level's coins, up to level 30.
    /// </summary>
    public class CheckLevelUpSkateboardCmd : ICommand
    {
        private readonly Skateboard skateboard;

        public CheckLevelUpSkateboardCmd(UIButton button)
        {
            PetInfoUI info = button != null ? button.GetComponentInParent<PetInfoUI>() : null;
            skateboard = info != null ? info.Skateboard : null;
        }

        public void Do()
        {
            if (skateboard == null)
            {
                return;
            }
            ushort id = skateboard.ID;
            Purchase.AskLevelUp(skateboard.Level, skateboard.NextCost, () => UnitySingleton<ServerRequest>.Instance.LevelUpSkateboard(id));
        }
    }

    public class ShowPetInfoFromWikiUICmd : ICommand
    {
        private readonly Skateboard skateboard;

        public ShowPetInfoFromWikiUICmd(UIButton button)
        {
            PetWikiModel entry = button != null ? button.GetComponentInParent<PetWikiModel>() : null;
            skateboard = entry != null ? entry.Skateboard : null;
        }

        public void Do()
        {
            if (skateboard == null)
            {
                return;
            }
            UIManager uiManager = UnitySingleton<UIManager>.Instance;
            uiManager.ShowUI(UIType.PetInfoFromWiki);
            uiManager.PetInfoFromWikiUI.GetComponent<PetInfoFromWikiUI>().SetSkateBoardData(skateboard);
        }
    }
}
