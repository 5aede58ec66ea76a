using UnityEngine;

/// <summary>
/// Values are positional. Login is 0 and the rest count up, so insert new screens only at the end.
/// </summary>
public enum UIType : int
{
    Login = 0, //登入(Main)
    Main, //Main
    Level,
    Character, //角色細部
    CharacterInfo, // 角色屬性
    InviteFriend, //邀請朋友
    LevelComplete,
    Skateboard, //隨那玩的狗細部資料
    SkateboardShop, // 狗舍
	SkateboardInfo, //里狗（狗舍）的狗細部資料
	RelaySelectUI, //里狗（主畫面玩－＞玩法）選狗UI(與上者之不同在於按下確認後，是帖到下者UI之按鈕上，而非真的使用了此狗)(置換)
	GetNewPetUI, //取得新狗/冒險覺醒UI(狗)
	GetUpgradePetUI, //取得成長獎勵UI(狗)
    JewelShop, //鑽石之店
    CoinShop, //金幣之店
    HeartShop, // 體力之店
    GameSettings, // 遊戲設定介面
    MailBox, // 共享郵箱(系統信團)
    Treasure,
    TreasureShop,
    TreasureBox,
    TreasureUpgrade,
    RankUI,
    TreasureWiki,
    GiftPoint,
    GiftLottery,
    PetWiki,
    PetInfoFromWiki,
    LanguageSetting,
    AccountLevelUp,
    WebView,
}
