/*
 * Fills three pet-shop slots each time the shop is enabled. Slot i uses entry i of the store IDs,
 * the name and description string IDs, and every label and sprite array, so each array needs at
 * least three elements.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetShopUI : MonoBehaviour
{
    private const ushort GetGiftPointStringId = 5079;

    public UILabel[] NameLabels;
    public UILabel[] DescLabels;
    public UILabel[] CostLabels;
    public UILabel[] GiftPointLabels;
    public UISprite[] CostSprites;

    // Use this for initialization
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {

    }

    /// <summary>
    /// Parallel to NameStringIds and DescStringIds. Index i in all three lists describes the same
    /// slot.
    /// </summary>
    private static readonly List<ushort> SkateboardStoreDataId = new List<ushort>
    {
        17, 18, 19,
    };

    private static readonly List<ushort> NameStringIds = new List<ushort> 
    {
        5082, 5083, 5084,
    };

    private static readonly List<ushort> DescStringIds = new List<ushort> 
    {
        5076, 5077, 5078,
    };

    private void OnEnable()
    {
        for (int i = 0; i < SkateboardStoreDataId.Count; i++)
        {
            StoreData storeData = DataTableManager.GetData(EnumDataTables.Store, 
                SkateboardStoreDataId[i]) as StoreData;

            // A missing store row blanks the slot and hides its cost icon.
            if (storeData == null)
            {
                NameLabels[i].text = string.Empty;
                DescLabels[i].text = string.Empty;
                CostLabels[i].text = string.Empty;
                GiftPointLabels[i].text = string.Empty;
                CostSprites[i].enabled = false;
                continue;
            }

            NameLabels[i].text = DataTableManager.GetString(NameStringIds[i]);
            DescLabels[i].text = DataTableManager.GetString(DescStringIds[i]);
            CostLabels[i].text = storeData.DiamondPrice01.ToString();
            // The gift point count goes into the placeholder of localized string 5079.
            GiftPointLabels[i].text = string.Format(DataTableManager.GetString(GetGiftPointStringId),
                storeData.GiftPoints01);

            // Money type 1 shows the jewel icon; any other value shows the coin icon.
            CostSprites[i].spriteName = storeData.moneyType == 1 ? "icon_jewel" : "icon_coin";
        }
    }
}
