/*
 * Maps each button purpose value to a newly built command object, so a button only stores its
 * purpose and this switch decides what a click runs. Most panels come in open/close pairs that
 * share one OpenCloseUICmd, built with a show flag and a UIType. Purchase, selection, level-up and
 * info commands instead receive UIButton.current at creation. The factory should therefore be
 * called while that button's click is being handled, or the command gets whichever button is
 * current at that moment. Any purpose without a case falls through to EmptyClickCmd.
 */
using UnityEngine;

using Assets.Scripts.Button_Commands;

public class ButtonCmdFactory
{
	public ButtonCmdFactory()
	{
	}

	/// <summary>
	/// Builds a new command on every call, so nothing is shared between clicks. Each branch returns
	/// a constructed object, so callers always get a non-null ICommand.
	/// </summary>
	public static ICommand CreateBtnCmd(BtnPurposeType btnPurposeType)
	{
		switch (btnPurposeType)
		{
			case BtnPurposeType.StartRun:
				return new StartRun();
			case BtnPurposeType.OpenCharacterUI:
				return new OpenCloseUICmd(true, UIType.Character);
			case BtnPurposeType.CloseCharacterUI:
				return new OpenCloseUICmd(false, UIType.Character);
			case BtnPurposeType.BuyCharacter:
				// The button is read when the command is built, not later, so it is the button
				// current at this call.
				return new CheckBuyCharacterCmd(UIButton.current);
			case BtnPurposeType.SelectCharacter:
				return new SelectCharacterCmd(UIButton.current);
			case BtnPurposeType.OpenInviteFriendsUI:
				return new OpenCloseUICmd(true, UIType.InviteFriend);
			case BtnPurposeType.CloseInviteFriendsUI:
				return new OpenCloseUICmd(false, UIType.InviteFriend);
			case BtnPurposeType.OpenCharacterInfoUI:
				return new ShowCharacterInfoUICmd(UIButton.current);
			// Info panels open through dedicated commands that take the clicked button, but close
			// through the generic OpenCloseUICmd for their UIType, which takes no button.
			case BtnPurposeType.CloseCharacterInfoUI:
				return new OpenCloseUICmd(false, UIType.CharacterInfo);
			case BtnPurposeType.LevelUpCharacter:
				return new CheckLevelUpCharacterCmd(UIButton.current);
			// Pet-named purposes are routed to the Skateboard UI types and to the skateboard
			// select, buy, info and level-up commands.
			case BtnPurposeType.OpenPetUI:
				return new OpenCloseUICmd(true, UIType.Skateboard);
			case BtnPurposeType.ClosePetUI:
				return new OpenCloseUICmd(false, UIType.Skateboard);
			case BtnPurposeType.SelectPet:
				return new SelectSkateboardCmd(UIButton.current);
			case BtnPurposeType.BuyPet:
				return new CheckBuySkateboardCmd(UIButton.current);
			case BtnPurposeType.OpenPetShopUI:
				return new OpenCloseUICmd(true, UIType.SkateboardShop);
			case BtnPurposeType.ClosePetShopUI:
				return new OpenCloseUICmd(false, UIType.SkateboardShop);
			case BtnPurposeType.OpenPetInfoUI:
				return new ShowSkateboardInfoUICmd(UIButton.current);
			case BtnPurposeType.ClosePetInfoUI:
				return new OpenCloseUICmd(false, UIType.SkateboardInfo);
			case BtnPurposeType.LevelUpPet:
				return new CheckLevelUpSkateboardCmd(UIButton.current);
			// The new-pet and upgrade-pet result panels only have close purposes in this switch;
			// no case here opens them.
			case BtnPurposeType.CloseGetNewPetUI:
				return new OpenCloseUICmd(false, UIType.GetNewPetUI);
			case BtnPurposeType.CloseGetUpgradePetUI:
				return new OpenCloseUICmd(false, UIType.GetUpgradePetUI);
			// The jewel shop opens through its own command, unlike the coin and heart shops below,
			// but it closes through the generic command.
			case BtnPurposeType.OpenJewelShopUI:
				return new ShowJewelShopUICmd();
			case BtnPurposeType.CloseJewelShopUI:
				return new OpenCloseUICmd(false, UIType.JewelShop);
			case BtnPurposeType.OpenCoinShopUI:
				return new OpenCloseUICmd(true, UIType.CoinShop);
			case BtnPurposeType.CloseCoinShopUI:
				return new OpenCloseUICmd(false, UIType.CoinShop);
			case BtnPurposeType.OpenHeartShopUI:
				return new OpenCloseUICmd(true, UIType.HeartShop);
			case BtnPurposeType.CloseHeartShopUI:
				return new OpenCloseUICmd(false, UIType.HeartShop);
			// BuyAP builds the heart purchase check, which pairs with the HeartShop panel opened
			// above.
			case BtnPurposeType.BuyAP:
				return new CheckBuyHeartCmd(UIButton.current);
			case BtnPurposeType.BuyCoin:
				return new CheckBuyCoinCmd(UIButton.current);
			case BtnPurposeType.BuyJewel:
				return new CheckBuyJewelCmd(UIButton.current);
			// Equipment purposes open and close the Treasure UI type.
			case BtnPurposeType.OpenEquipmentUI:
				return new OpenCloseUICmd(true, UIType.Treasure);
			case BtnPurposeType.CloseEquipmentUI:
				return new OpenCloseUICmd(false, UIType.Treasure);
			case BtnPurposeType.OpenRelaySettingUI:
				return new OpenCloseUICmd(true, UIType.RelaySelectUI);
			case BtnPurposeType.CloseRelaySettingUI:
				return new OpenCloseUICmd(false, UIType.RelaySelectUI);
			case BtnPurposeType.Constucting:
				return new Constructing();
			// The rank purpose builds OpenDefaultMainUI, not a rank-specific command.
			case BtnPurposeType.OpenRankUI:
				return new OpenDefaultMainUI();
			case BtnPurposeType.OpenGameSettingUI:
				return new OpenGameSettingsUI();
			case BtnPurposeType.OpenMailBox:
				return new OpenMailBoxUI();
			case BtnPurposeType.OpenTreasureShopUI:
				return new OpenCloseUICmd(true, UIType.TreasureShop);
			case BtnPurposeType.CloseTreasureShopUI:
				return new OpenCloseUICmd(false, UIType.TreasureShop);
			case BtnPurposeType.OpenTreasureBoxUI:
				return new OpenCloseUICmd(true, UIType.TreasureBox);
			case BtnPurposeType.CloseTreasureBoxUI:
				return new OpenCloseUICmd(false, UIType.TreasureBox);
			case BtnPurposeType.OpenTreasureUpgradeUI:
				return new OpenCloseUICmd(true, UIType.TreasureUpgrade);
			case BtnPurposeType.CloseTreasureUpgradeUI:
				return new OpenCloseUICmd(false, UIType.TreasureUpgrade);
			case BtnPurposeType.BuyTreasure:
				return new CheckBuyTreasureCmd(UIButton.current);
			case BtnPurposeType.ReceiverAllMail:
				return new ReceiverAllMail();
			case BtnPurposeType.UseCharacterSkill:
				return new UseCharacterSkill();
			case BtnPurposeType.OpenTreasureWikiUI:
				return new OpenCloseUICmd(true, UIType.TreasureWiki);
			case BtnPurposeType.CloseTreasureWikiUI:
				return new OpenCloseUICmd(false, UIType.TreasureWiki);
			case BtnPurposeType.OpenGiftPointsUI:
				return new OpenCloseUICmd(true, UIType.GiftPoint);
			case BtnPurposeType.CloseGiftPointsUI:
				return new OpenCloseUICmd(false, UIType.GiftPoint);
			case BtnPurposeType.OpenGiftLotteryUI:
				return new OpenCloseUICmd(true, UIType.GiftLottery);
			case BtnPurposeType.CloseGiftLotteryUI:
				return new OpenCloseUICmd(false, UIType.GiftLottery);
			case BtnPurposeType.OpenPetWikiUI:
				return new OpenCloseUICmd(true, UIType.PetWiki);
			case BtnPurposeType.ClosePetWikiUI:
				return new OpenCloseUICmd(false, UIType.PetWiki);
			case BtnPurposeType.OpenPetInfoFromWikiUI:
				return new ShowPetInfoFromWikiUICmd(UIButton.current);
			case BtnPurposeType.ClosePetInfoFromWikiUI:
				return new OpenCloseUICmd(false, UIType.PetInfoFromWiki);
			case BtnPurposeType.BuyGift:
				return new CheckBuyGiftCmd(UIButton.current);
			case BtnPurposeType.OpenLanguageSettingUI:
				return new OpenCloseUICmd(true, UIType.LanguageSetting);
			case BtnPurposeType.CloseLanguageSettingUI:
				return new OpenCloseUICmd(false, UIType.LanguageSetting);
			case BtnPurposeType.StartTutorial:
				return new StartTutorial();
			case BtnPurposeType.OpenGameNoticeWebView:
				return new OpenGameNoticeWebView();
			case BtnPurposeType.OpenGameFAQWebView:
				return new OpenGameFAQWebView();
			case BtnPurposeType.HideWebView:
				return new HideWebView();
			// Purposes with no case, including enum values added without a branch here, get an
			// EmptyClickCmd rather than null.
			default:
				return new EmptyClickCmd();
		}
	}
}
