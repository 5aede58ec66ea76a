/*
 * Applies the outcome of a purchase or gashapon draw to player data. The response's "type" chooses
 * which fields to copy, and for "skateboard" draws the "egg" value chooses them. Most draw
 * branches then hand the drawn value to SummonAniPlayer together with one of the private After...
 * methods, which show a reward popup or pet screen when called back. Any response with a non-empty
 * type also refreshes GiftPoint when present and hides the gift lottery UI.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using Cynelor;
using UnityEngine;

public class BuyResult : Http.IProcessJsonResult
{
    /// <summary>
    /// String table ids: CongratulationStringId is the popup title, and GetInfoStringId is a format
    /// string filled with an item label and an amount.
    /// </summary>
    private const ushort CongratulationStringId = 5085;
    private const ushort GetInfoStringId = 5279;
    private const string REWARD_SOUND_EFFECT = "Sound/sr_Gashapon_2";

    public BuyResult()
    {
    }

    /// <summary>
    /// Returns early on an error, a missing type or an empty type. An unknown type or egg value
    /// only skips the switch, so the GiftPoint update and the lottery hide at the end still run.
    /// </summary>
    public void ProcessResult(JsonHelper jsonData)
    {
        object error = jsonData["error"];
        if (error != null)
        {
            if (!string.IsNullOrEmpty(error as string))
            {
                Debug.LogError(error as string);
            }

            return;
        }

        object typeValue = jsonData["type"];

        if (typeValue != null)
        {
            // This is a direct cast, so a non-string type value throws instead of being ignored.
            string type = (string) typeValue;

            if (string.IsNullOrEmpty(type))
                return;

            switch (type)
            {
                // Characters arrives as a JSON string and is deserialized before being merged;
                // Jewel and GoldCoin are passed through as received.
                case "character": UnitySingleton<GameManager>.Instance.UpdatePlayerData(new Dictionary<string, object>
                    {
                        {"Characters", Json.Deserialize(jsonData["Characters"] as string)},
                        {"Jewel", jsonData["Jewel"]},
                        {"GoldCoin", jsonData["GoldCoin"]},
                    });
                    break;
                // In every draw branch below, the actual prize kind is in "egg", and "new" holds
                // the drawn id or quantity.
                case "skateboard":
                    string eggType = jsonData["egg"] as string;
                    switch (eggType)
                    {
                       case "skateboard":
                            // Treasures is refreshed alongside SkateBoards. AfterGetPetAnimation
                            // later looks the board up by id, so the list must be merged before
                            // that callback runs.
                            UnitySingleton<GameManager>.Instance.UpdatePlayerData(new Dictionary<string, object>
                            {
                                {"SkateBoards", Json.Deserialize(jsonData["SkateBoards"] as string)},
                                {"Jewel", jsonData["Jewel"]},
                                {"GoldCoin", jsonData["GoldCoin"]},
                                {"Treasures", Json.Deserialize(jsonData["Treasures"] as string)},
                            });
                            SummonAniPlayer.Instance.SetSummonResult(eggType, jsonData["new"], AfterGetPetAnimation);
                            break;
                        case "treasure":
                            UnitySingleton<GameManager>.Instance.UpdatePlayerData(new Dictionary<string, object>
                            {
                                {"Treasures", Json.Deserialize(jsonData["Treasures"] as string)},
                                {"Jewel", jsonData["Jewel"]},
                                {"GoldCoin", jsonData["GoldCoin"]},
                            });
                            // The id is converted through UInt32 and narrowed to ushort to match
                            // GetTreasure. The popup is queued only if the treasure exists in the
                            // freshly merged list.
                            var treasureId = (ushort)Convert.ToUInt32(jsonData["new"]);
                            var treasure = UnitySingleton<GameManager>.Instance.GetTreasure(treasureId);
                            if (treasure != null)
                            {
                                SummonAniPlayer.Instance.SetSummonResult(eggType, treasure.ID, AfterGetTreasureAnimation);
                            }
                            break;
                        case "char":
                            UnitySingleton<GameManager>.Instance.UpdatePlayerData(new Dictionary<string, object>
                            {
                                {"Characters", Json.Deserialize(jsonData["Characters"] as string)},
                                {"Jewel", jsonData["Jewel"]},
                                {"GoldCoin", jsonData["GoldCoin"]},
                                {"Treasures", Json.Deserialize(jsonData["Treasures"] as string)},
                            });
                            ushort characterId;
                            // Character draws skip the summon animation: the upgrade screen is
                            // shown at once, and only when "new" parses as a ushort.
                            if(ushort.TryParse(jsonData["new"].ToString(), out characterId))
                                UnitySingleton<UIManager>.Instance.CharacterUpgradeUI.ShowData(UnitySingleton<GameManager>.Instance.GetCharacter(characterId));
                            break;
                        case "jewel":
                            UnitySingleton<GameManager>.Instance.UpdatePlayerData(new Dictionary<string, object>
                            {
		                        {"Jewel", jsonData["Jewel"]},
		                        {"GoldCoin", jsonData["GoldCoin"]},
                            });
                            // For jewel, gold coin and AP draws, "new" is the amount, which the
                            // matching callback parses later. For example, "50" shows the
                            // GetInfoStringId text with the jewel label and 50.
                            SummonAniPlayer.Instance.SetSummonResult(eggType, jsonData["new"], AfterGetJewelAnimation);
                            break;
                        case "goldcoin":
                            UnitySingleton<GameManager>.Instance.UpdatePlayerData(new Dictionary<string, object>
                            {
		                        {"Jewel", jsonData["Jewel"]},
		                        {"GoldCoin", jsonData["GoldCoin"]},
                            });
                            SummonAniPlayer.Instance.SetSummonResult(eggType, jsonData["new"], AfterGetGoldCoinAnimation);
                            break;
                        case "ap":
                            UnitySingleton<GameManager>.Instance.UpdatePlayerData(new Dictionary<string, object>
                            {
                                {"Ap", jsonData["Ap"]},
                                {"ApFullTime", jsonData["ApFullTime"]},
		                        {"Jewel", jsonData["Jewel"]},
		                        {"GoldCoin", jsonData["GoldCoin"]},
                            });
                            SummonAniPlayer.Instance.SetSummonResult(eggType, jsonData["new"], AfterGetApAnimation);
                            break;
                    }
                    break;
                // A direct coin or AP purchase closes the current shared message and then calls
                // ShowMsg with the purchase-success text and 2.0f.
                case "coin":
                    UnitySingleton<GameManager>.Instance.UpdatePlayerData(new Dictionary<string, object>
                    {
		                {"Jewel", jsonData["Jewel"]},
		                {"GoldCoin", jsonData["GoldCoin"]},
						{"GiftPoint", jsonData["GiftPoint"]},
                    });
                    SharedMsgUI.Instance.Closed();
                    SharedMsgUI.Instance.ShowMsg(DataTableManager.GetString(StringIdConst.BuySuccessStringId), 2.0f);
                    break;
                // This outer "ap" case is a purchase, not the inner draw "ap". It updates
                // GiftPoint and leaves GoldCoin untouched.
                case "ap":
                    UnitySingleton<GameManager>.Instance.UpdatePlayerData(new Dictionary<string, object>
                    {
		                {"Jewel", jsonData["Jewel"]},
		                {"Ap", jsonData["Ap"]},
		                {"ApFullTime", jsonData["ApFullTime"]},
		                {"GiftPoint", jsonData["GiftPoint"]},
                    });
                    SharedMsgUI.Instance.Closed();
                    SharedMsgUI.Instance.ShowMsg(DataTableManager.GetString(StringIdConst.BuySuccessStringId), 2.0f);
                    break;
            }

            // This runs for every non-empty type, so GiftPoint is merged again here even when a
            // case above already set it. A missing GiftPoint leaves the stored value alone.
            object giftPoint = jsonData["GiftPoint"];
            if (giftPoint != null)
            {
                UnitySingleton<GameManager>.Instance.UpdatePlayerData(new Dictionary<string, object>
                    {
                        {"GiftPoint", giftPoint},
                    });
            }

			UnitySingleton<UIManager>.Instance.HideUI(UIType.GiftLottery);
        }
    }

    /// <summary>
    /// Summon callback for treasures: it looks the id up again and shows a "Treasure" popup named
    /// "&lt;name&gt; X 1" with the treasure's rarity and icon. An unknown id shows nothing.
    /// </summary>
    private void AfterGetTreasureAnimation(object args)
    {
        var treasure = UnitySingleton<GameManager>.Instance.GetTreasure((ushort) Convert.ToUInt32(args));
        if (treasure != null)
        {
            string name = DataTableManager.GetString(treasure.TreasureNAME) + " X 1";
            RewardNotifyManager.Instance.Show("Treasure", RewardNotifyUI.IconType.Treasure,
                treasure.Rare, treasure.Icon, name, null);
        }
    }

    /// <summary>
    /// Summon callback for skateboards. args must be a numeric string, because a non-string becomes
    /// null and ushort.Parse throws.
    /// </summary>
    private void AfterGetPetAnimation(object args)
    {
        var skateboard = UnitySingleton<GameManager>.Instance.GetSkateboard(ushort.Parse(args as string));
        if (skateboard != null)
        {
            // A level-1 board opens the new-pet screen, and any other level opens the upgrade
            // screen; both play the same reward sound.
            if (skateboard.Level == 1)
            {
                var uiPet = UnitySingleton<UIManager>.Instance.GetNewPetUI.GetComponent<GetNetPetUI>();
                if (uiPet != null)
                {
                    uiPet.SetSkateboard(skateboard);
					AudioController.PlaySE(ResourceCenter.Load(REWARD_SOUND_EFFECT) as AudioClip);
                    UnitySingleton<UIManager>.Instance.ShowUI(UIType.GetNewPetUI);
                }
            }
            else
            {
                var uiPet = UnitySingleton<UIManager>.Instance.GetUpgradePetUI.GetComponent<GetUpgradePetUI>();
                if (uiPet != null)
                {
                    uiPet.SetSkateboard(skateboard);
					AudioController.PlaySE(ResourceCenter.Load(REWARD_SOUND_EFFECT) as AudioClip);
                    UnitySingleton<UIManager>.Instance.ShowUI(UIType.GetUpgradePetUI);
                }
            }
        }
    }

    /// <summary>
    /// The gold coin, jewel and AP callbacks share one pattern: the item label and the parsed
    /// amount fill the GetInfoStringId format, and the popup uses a fixed icon name.
    /// </summary>
    private void AfterGetGoldCoinAnimation(object args)
    {
        string coinText = DataTableManager.GetString(StringIdConst.GoldCoinStringId);
        string msg = string.Format(DataTableManager.GetString(GetInfoStringId), coinText, uint.Parse(args as string));
        RewardNotifyManager.Instance.Show(DataTableManager.GetString(CongratulationStringId), RewardNotifyUI.IconType.Gift,
                0, "store_coin_05", msg, null);
    }

    private void AfterGetJewelAnimation(object args)
    {
        string jewelText = DataTableManager.GetString(StringIdConst.JewelStringId);
        string msg = string.Format(DataTableManager.GetString(GetInfoStringId), jewelText, uint.Parse(args as string));
        RewardNotifyManager.Instance.Show(DataTableManager.GetString(CongratulationStringId), RewardNotifyUI.IconType.Gift,
                0, "store_jewel_07", msg, null);
    }

    private void AfterGetApAnimation(object args)
    {
        string apText = DataTableManager.GetString(StringIdConst.ApStringId);
        // AP amounts are parsed as ushort, unlike the uint used for coins and jewels, so a value
        // above 65535 makes Parse throw.
        string msg = string.Format(DataTableManager.GetString(GetInfoStringId), apText, ushort.Parse(args as string));
        RewardNotifyManager.Instance.Show(DataTableManager.GetString(CongratulationStringId), RewardNotifyUI.IconType.Gift,
                0, "store_hp_01-19", msg, null);
    }
}
