/// <summary>
/// Starts at 1, not 0. Members from Score to CoinLv are thresholds met at greater than or equal.
/// </summary>
public enum HumanConditionType : ushort
{
    None = 1,   // 未條件式
    Score,      // （大於或等於）分數
    FriendNum,  // （大於或等於）好友數
    Level,      // （大於或等於）等級
    HpLv,       // （大於或等於）生命強化等級
    BallonLv,   // （大於或等於）氣球數強化
    CoinLv,     // （大於或等於）取得金錢強化    
    CharacterNum,   // 持有角色數
    SkateboardNum,  // 持有衝浪板數量
    TreasureNum,    // 持有道具數量
    FullCharacterNum,   // 全滿的角色數
    FullSkateboardNum,  // 全滿的衝浪板數量
    FullTreasureNum,    // 全滿的道具數量
}
