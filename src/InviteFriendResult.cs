/*
 * Processes a friend-invite reply in independent steps, each run only when its field is present.
 * The invited-friends list is stored and the clicked button disabled, and each reward-list entry
 * is merged under its mapped key. A reward id triggers a popup built from the FriendGift table,
 * and rewardgot is stored as InviteReward. An error ends processing, and so does an explicit false
 * result.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class InviteFriendResult : Http.IProcessJsonResult
{
    public InviteFriendResult()
    {
    }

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

        object result = jsonData["result"];
        // A missing result lets processing continue, but a present result that is not a bool
        // throws at the cast.
        if (result != null && !((bool)result))
        {
            return;
        }

        object invitedFriendsList = jsonData["invitedfriendslist"];
        if (invitedFriendsList != null)
        {
            List<object> lstFriend = Json.Deserialize(invitedFriendsList as string) as List<object>;
            UnitySingleton<GameManager>.Instance.UpdatePlayerData(new Dictionary<string, object>
            {
                {"InvitedFriends", lstFriend},
            });
			// The static CurrentClickedButton is null-checked, so replies with no recorded button
			// still update the list.
			if(FriendInviteDisplayer.CurrentClickedButton != null)
				FriendInviteDisplayer.CurrentClickedButton.isEnabled = false;
            Debug.Log(@"invited firends: " + lstFriend.Count);
        }

        object rewardList = jsonData["rewardlist"];
        if (rewardList != null)
        {
            Dictionary<string, object> dictRewardList = Json.Deserialize(rewardList as string) as Dictionary<string, object>;
            // Each entry goes through UpdatePlayerData below as its own update; for example,
            // {"key_jewel": 10} becomes Jewel = 10.
            foreach (KeyValuePair<string, object> kvItem in dictRewardList)
            {
                UpdatePlayerData(kvItem.Key, kvItem.Value);
            }
            Debug.Log(@"reward items : " + dictRewardList.Count);
        }

		object rewardId = jsonData["rewardid"];
		if(rewardId != null)
		{
			int rewardDataId = System.Convert.ToInt32(rewardId);
			// Ids below 0 show no popup. Otherwise the id selects a FriendGift row, and its
			// FriendGifttype decides where the reward name comes from.
			if(rewardDataId > -1)
			{
				var data = DataTableManager.GetData(EnumDataTables.FriendGift, rewardDataId) as FriendGiftData;
				string rewardName = string.Empty;
				// Types 1 to 3 read the name from the skateboard, treasure or character table
				// using FriendGiftID, and types 4 to 6 use fixed currency and AP labels.
				switch(data.FriendGifttype)
				{
					//無獎勵
					case 0:
						// Type 0 and any unlisted type leave rewardName empty, yet the popup below
						// is still shown.
						break;
					//寵物
					case 1:
						{
							var skateData = DataTableManager.GetData(EnumDataTables.Skateboard, data.FriendGiftID) as SkateboardData;
							rewardName = DataTableManager.GetString(skateData.SkateboardNAME);
						}
						break;
					//寶物
					case 2:
						{
							var treasureData = DataTableManager.GetData(EnumDataTables.Treasure, data.FriendGiftID)  as TreasureData;
							rewardName = DataTableManager.GetString(treasureData.TreasureNAME);
						}
						break;
					//角色
					case 3:
						{
							var characterData = DataTableManager.GetData(EnumDataTables.Character, data.FriendGiftID) as CharacterData;
							rewardName = DataTableManager.GetString(characterData.HumanNAME);
						}
						break;
					//金幣
					case 4:
						rewardName = DataTableManager.GetString(StringIdConst.GoldCoinStringId);
						break;
					//鑽石
					case 5:
						rewardName = DataTableManager.GetString(StringIdConst.JewelStringId);
						break;
					//體力
					case 6:
						rewardName = DataTableManager.GetString(StringIdConst.ApStringId);
						break;
				}

				// For example, a gold coin gift with FriendGiftNumber 500 reads "<gold coin label>
				// X 500", and the icon comes from the row's IconID.
				string name = rewardName + " X " + data.FriendGiftNumber;
				RewardNotifyManager.Instance.Show(DataTableManager.GetString(StringIdConst.CongradulationStringId), RewardNotifyUI.IconType.Gift,
					0, data.IconID, name, null);
			}
		}

		object rewardGot = jsonData["rewardgot"];
		if(rewardGot != null)
		{
			int value = System.Convert.ToInt32(rewardGot);
			UnitySingleton<GameManager>.Instance.UpdatePlayerData(new Dictionary<string, object>
				{
					{"InviteReward", value}
				});
		}
    }

    /// <summary>
    /// Translates a reward-list key such as "key_treasure" to its player-data key "Treasures" and
    /// merges that single value.
    /// </summary>
    private void UpdatePlayerData(string key, object value)
    {
        string dictKey = string.Empty;
        switch (key)
        {
            case "key_skateboard":
                dictKey = "SkateBoards";
                break;
            case "key_treasure":
                dictKey = "Treasures";
                break;
            case "key_character":
                dictKey = "Characters";
                break;
            case "key_goldcoin":
                dictKey = "GoldCoin";
                break;
            case "key_jewel":
                dictKey = "Jewel";
                break;
            case "key_ap":
                dictKey = "Ap";
                break;
            case "key_giftpoint":
                dictKey = "GiftPoint";
                break;
        }
        UnitySingleton<GameManager>.Instance.UpdatePlayerData(new Dictionary<string, object>
            {
                {dictKey, value},
            });
    }
}
