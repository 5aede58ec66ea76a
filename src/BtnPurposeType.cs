using UnityEngine;

//we can get the parameter type that back from the sending message.
//and refresh the UI because of the parameter type.
public enum BtnPurposeType
{
    /// <summary>
    /// Values 0 to 49 are fixed by hand. OpenRankUI is 48 out of order and BuyTreasure is 47.
    /// </summary>
    Empty = 0,

    GamePause = 1,//HUD-->game paused.
    StartRun = 2,//Character"to run.
    BuyJewel = 3,//Shop->jewel
    BuyCoin = 4,//Shop->coin
    BuyAP = 5,//Shop->action point
    OpenCharacterUI = 6,//Main->character
    OpenPetUI = 7,//Main->pet
    OpenEquipmentUI = 8,//Main->equipment

    OpenGameSettingUI = 9,//Main->game settings
    OpenMailBox = 10,//Mail box button is pressed.
    OpenRankUI = 48, // Main -> set rank ui visible

    CloseCharacterUI = 11,//The Close button in character UI is pressed.
    BuyCharacter = 12,//The button in character border is pressed.
    SelectCharacter = 13,//Select a character in character border.
    OpenInviteFriendsUI = 14,//Opens the Invite Friends UI
    CloseInviteFriendsUI = 15,//Closes the Invite Friends UI
    OpenCharacterInfoUI = 16, //Open Character Info UI
    CloseCharacterInfoUI = 17, // Close Character Info UI
    LevelUpCharacter = 18, // Character Level Up
    Constucting = 19, // It's constructing

	ClosePetUI = 20,// Close the pet UI
	SelectPet = 21, // Select a pet
	BuyPet = 22, // Buy a pet
	LevelUpPet = 23, // Pet Level UP
	OpenPetShopUI = 24, // just for pet shop UI
	ClosePetShopUI = 25, // exit from Pet UI
	OpenPetInfoUI = 26, //Open Pet Info UI
    ClosePetInfoUI = 27, // Close Pet InfoUI

	OpenRelaySettingUI = 28,
	CloseRelaySettingUI = 29,

    OpenGetNewPetUI = 30,
    CloseGetNewPetUI = 31,
    OpenGetUpgradePetUI = 32,
    CloseGetUpgradePetUI = 33,

    OpenGetGiftUI = 34,
    CloseGetGiftUI = 35,
    OpenJewelShopUI = 36,
    CloseJewelShopUI = 37,
    OpenCoinShopUI = 38,
    CloseCoinShopUI = 39,
    OpenHeartShopUI = 40,
    CloseHeartShopUI = 41,
	CloseEquipmentUI = 42,

    OpenTreasureShopUI = 43,
    CloseTreasureShopUI = 44,
    OpenTreasureBoxUI = 45,
    CloseTreasureBoxUI = 46,
    BuyTreasure = 47,
    ReceiverAllMail = 49,
    /// <summary>
    /// From here values count up from ReceiverAllMail = 49. Inserting a member shifts every later
    /// value and NextValue.
    /// </summary>
    OpenTreasureUpgradeUI,
    CloseTreasureUpgradeUI,
    UseCharacterSkill,
    OpenTreasureWikiUI,
    CloseTreasureWikiUI,
	OpenGiftPointsUI,
	CloseGiftPointsUI,
	OpenGiftLotteryUI,
	CloseGiftLotteryUI,

    OpenPetWikiUI,
    ClosePetWikiUI,
    OpenPetInfoFromWikiUI,
    ClosePetInfoFromWikiUI,

    BuyGift,

    OpenLanguageSettingUI,
    CloseLanguageSettingUI,

    StartTutorial,

    OpenGameNoticeWebView,
    OpenGameFAQWebView,
    HideWebView,

    /// <summary>
    /// Must stay last; it equals one more than the highest member and sizes per-purpose tables.
    /// </summary>
    NextValue,//This keyword is for indexing the max values of the parameters that we need.
}
