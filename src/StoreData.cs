/// <summary>
/// Plain row for one store entry: name key, type, goods and gift values, diamond prices and
/// per-currency prices, with USD as a float and the others as whole numbers.
/// </summary>
public class StoreData
{
	public ushort ID;
	public ushort StoreNAME;
	public byte StoreType;
	public uint Goods;
	public uint GoodsSlogan;
	public uint GiftPoints;
	public ushort GiftitemID;
	public ushort GiftitemNumber;
	public uint DiamondPrice;
	public float USDPrice;
	public uint TWDPrice;
	public uint HKDPrice;
	public uint CNYPrice;
	public uint JPYPrice;
	public uint KRWPrice;
	public uint THBPrice;
	public ushort StoreEggs;
	public ushort GiftPoints01;
	public byte moneyType;
	public uint DiamondPrice01;
	public ushort Unlockitem;
	public ushort Unlockitemvalue;
}
