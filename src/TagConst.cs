/*
 * Tag strings that identify shop groups and shop items, plus ordered lists of each set so that
 * callers can address them by position.
 */
using System.Collections.Generic;

public static class TagConst
{
	/// <summary>
	/// The skateboard and treasure shop groups use the same three strings, so a group tag alone
	/// does not show which shop it belongs to.
	/// </summary>
	public const string SkateboardShopGroup1 = "group1";
	public const string SkateboardShopGroup2 = "group2";
	public const string SkateboardShopGroup3 = "group3";
	public const string JewelShopItem1 = "jewelitem1";
	public const string JewelShopItem2 = "jewelitem2";
	public const string JewelShopItem3 = "jewelitem3";
	public const string JewelShopItem4 = "jewelitem4";
	public const string JewelShopItem5 = "jewelitem5";
	public const string CoinShopItem1 = "coinitem1";
	public const string CoinShopItem2 = "coinitem2";
	public const string CoinShopItem3 = "coinitem3";
	public const string CoinShopItem4 = "coinitem4";
	public const string CoinShopItem5 = "coinitem5";
	/// <summary>
	/// Heart shop items are tagged with an ap prefix, matching the BuyAP purpose that buys hearts.
	/// </summary>
	public const string HeartShopItem1 = "apitem1";
	public const string HeartShopItem2 = "apitem2";
	public const string HeartShopItem3 = "apitem3";
	public const string HeartShopItem4 = "apitem4";
	public const string HeartShopItem5 = "apitem5";
	public const string TreasureShopGroup1 = "group1";
	public const string TreasureShopGroup2 = "group2";
	public const string TreasureShopGroup3 = "group3";

	/// <summary>
	/// The readonly modifier fixes only the list reference, not its contents; position i holds the
	/// group numbered i + 1.
	/// </summary>
	public static readonly List<string> SkateboardShopGroups = new List<string>()
	{
		SkateboardShopGroup1,
		SkateboardShopGroup2,
		SkateboardShopGroup3,
	};

	/// <summary>
	/// Each item list holds five entries in numeric order, so index 0 is item 1 and index 4 is item
	/// 5.
	/// </summary>
	public static readonly List<string> JewelShopItems = new List<string>()
	{
		JewelShopItem1,
		JewelShopItem2,
		JewelShopItem3,
		JewelShopItem4,
		JewelShopItem5,
	};

	public static readonly List<string> CoinShopItems = new List<string>()
	{
		CoinShopItem1,
		CoinShopItem2,
		CoinShopItem3,
		CoinShopItem4,
		CoinShopItem5,
	};

	public static readonly List<string> HeartShopItems = new List<string>()
	{
		HeartShopItem1,
		HeartShopItem2,
		HeartShopItem3,
		HeartShopItem4,
		HeartShopItem5,
	};

	public static readonly List<string> TreasureShopGroups = new List<string>()
	{
		TreasureShopGroup1,
		TreasureShopGroup2,
		TreasureShopGroup3,
	};
}
