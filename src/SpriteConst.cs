using UnityEngine;

public static class SpriteConst
{
    //Define sprite name about Atlas.
    public const string RareSIconSprite = "rank_s";
    public const string RareAIconSprite = "rank_a";
    public const string RareBIconSprite = "rank_b";
    public const string RareCIconSprite = "rank_c";

    //for storeUI's icon
    public const string CoinIconSprite = "icon_coin";
    public const string JewelIconSprite = "icon_jewel";

    //for multistatesprite
    public const string CheckIconSprite = "icon_check";

    public const string GetGiftGoldCoinSprite = "store_coin_05";
    public const string GetGiftJewelSprite = "store_jewel_07";
    /// <summary>
    /// The name is used as is, including its suffix.
    /// </summary>
    public const string GetGiftApSprite = "store_hp_01-19";
}
