/*
 * Constants for string table ids used by UI messages, plus the tutorial id sequence, the yes/no id
 * list and built-in messages per language.
 */
using System.Collections.Generic;

public static class StringIdConst
{
	/// <summary>
	/// Confirm and NO are literal text, not string table ids.
	/// </summary>
	public const string Confirm = "OK";
	public const string NO = "NO";
	public const ushort LevelUpSuccess = 5064;
	/// <summary>
	/// NotEnoughGoldCoinAskToBuy and YesStringId share 5068, so they resolve to the same text;
	/// ExpandTreasureBoxSuccess and SellItemSuccess likewise share 5388.
	/// </summary>
	public const ushort NotEnoughGoldCoinAskToBuy = 5068;
	public const ushort NoStringId = 5067;
	public const ushort YesStringId = 5068;
	public const ushort NotEnoughJewelStringId = 5215;
	public const ushort UseMoneyToBuyStringId = 5216;
	public const ushort BuySuccessStringId = 5309;
	public const ushort NotEnoughGoldCoinStringId = 5218;
	public const ushort NotEnoughGiftPointStringId = 5290;
	public const ushort GoldCoinStringId = 5158;
	public const ushort JewelStringId = 5159;
	public const ushort GiftPointStringId = 5196;
	public const ushort ApStringId = 5311;
	public const ushort PleaseWaitStringId = 5308;
	public const ushort CheckSendMailMessage = 5233;
	public const ushort AllMailReceivedMessage = 5228;
	public const ushort TreasureUpgradeSuccess = 5391;
	public const ushort TreasureUpgradeFailed = 5392;
	public const ushort TreasureSlotUnlockDiamond = 5386;
	public const ushort TreasureSlotUnlockCoin = 5394;
	public const ushort TreasureSlotUnlockSuccess = 5385;
	public const ushort ExpandTreasureBoxDiamond = 5389;
	public const ushort ExpandTreasureBoxSuccess = 5388;
	public const ushort TreasureBoxMaxCapacityReached = 5395;
	public const ushort SelectItem = 5375;
	public const ushort SellItem = 5387;
	public const ushort SellItemSuccess = 5388;
	public const ushort GiftStringId = 5156;
	public const ushort CongradulationStringId = 5085;
	public const ushort OperationTimeOutStringId = 5220;
	public const ushort NoGiftMail = 5232;
	public const ushort NotEnoughAP = 5219;

	/// <summary>
	/// Seventeen consecutive ids, 4724 to 4740. The array is static and not readonly, so its
	/// contents can be changed at runtime.
	/// </summary>
	public static ushort[] TutorialStringIds = new ushort[]
	{
		4724, 4725, 4726, 4727, 4728, 4729, 4730, 4731, 4732,
		4733, 4734, 4735, 4736, 4737, 4738, 4739, 4740
	};

	/// <summary>
	/// Order matters: GetString(YesNoOption) indexes this list, so Yes must stay at position 0 and
	/// No at position 1.
	/// </summary>
	public static readonly List<ushort> YesNoStringIdList = new List<ushort>()
	{
		YesStringId,
		NoStringId,
	};

	/// <summary>
	/// The outer index picks the language, English first and then Chinese; the inner index picks
	/// the message, with the same ten positions in each list. Positions 4 and 5, 6 and 7, and 8 and
	/// 9 repeat the same text.
	/// </summary>
	public static readonly List<List<string>> PreDefinedMsgs = new List<List<string>>()
	{
		new List<string>()
		{
			string.Empty,
			"There is a new version of app.\nPlease update new version app.",
			"Files need update.\nPlease update new files.",
			"AccessToken has been expired，please re-login again",
			"Connection has error.\nPlease try later.",
			"Connection has error.\nPlease try later.",
			"Account has been outdated.\nWill create a new account.",
			"Account has been outdated.\nWill create a new account.",
			"Facebook linking fail.\nPlease login again.",
			"Facebook linking fail.\nPlease login again.",
		},
		new List<string>()
		{
			string.Empty,
			"目前已有更新版本，請安裝更新版本",
			"檔案需要更新，即將更新檔案",
			"連線已過期，請重新登入",
			"連線發生問題，請稍候再試",
			"連線發生問題，請稍候再試",
			"帳號過期，即將建立新帳號",
			"帳號過期，即將建立新帳號",
			"FB連動失敗，請重新登入",
			"FB連動失敗，請重新登入",
		},
	};
}
