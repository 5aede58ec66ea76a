/*
 * Fills one shop entry's labels from a StoreData row and keeps that row in StoreData. A null row
 * is ignored and leaves every label as it was.
 */
using UnityEngine;
using Cynelor.Store;

public class ShopItemModel : MonoBehaviour {

    private const ushort GiftPointFeedbackStringId = 5302;

    public GameObject SaleOffHintGameObject;
    public UILabel SaleOffLabel;
    public UILabel SloganLabel;
    public UILabel GoodsLabel;
    public UILabel GiftPointLabel;
    public UILabel PriceLabel;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public StoreData StoreData
    {
        get;
        private set;
    }

    public void SetStoreData(StoreData data)
    {
        if (data == null)
            return;

        StoreData = data;

        // The sale hint shows only when StoreNAME is nonzero.
        SaleOffHintGameObject.SetActive(data.StoreNAME != 0);
        SaleOffLabel.text = DataTableManager.GetString(data.StoreNAME);
        // A zero slogan gives an empty label; any other number is wrapped in [s] tags, so 12
        // becomes [s]12[/s].
        SloganLabel.text = data.GoodsSlogan == 0 ? string.Empty : string.Format("[s]{0}[/s]", data.GoodsSlogan);
        GoodsLabel.text = data.Goods.ToString();

        // Gift points are inserted into format string 5302; zero shows nothing.
        GiftPointLabel.text = data.GiftPoints == 0 ? string.Empty : string.Format(DataTableManager.GetString(GiftPointFeedbackStringId), data.GiftPoints);

		// IDs below 6 take their price text from StoreInfo.MarketItemsDict and keep the old label
		// if no entry exists; other IDs show DiamondPrice.
		if (data.ID < 6) {
			if (StoreInfo.MarketItemsDict.ContainsKey(data.ID))
				PriceLabel.text = StoreInfo.MarketItemsDict [data.ID].MarketPriceAndCurrency;
		} else {
			PriceLabel.text = data.DiamondPrice.ToString();						
		}

    }
}
