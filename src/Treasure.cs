/*
 * Wraps a treasure table row together with an upgrade level. It builds a 31-entry skill id list so
 * the level can index skills directly. It looks up the current skill, the next skill and the next
 * upgrade costs, where the cost columns are chosen by rarity.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Treasure
{
	/// <summary>
	/// Index 0 holds 0 and index n holds SkillInfo n, so index n is the skill at level n.
	/// </summary>
	private List<ushort> _skillIdList;

	private TreasureData data;

	public int Level;

	/// <summary>
	/// Uses an empty record, so every skill id is 0 and the level starts at 0.
	/// </summary>
	public Treasure()
	{
		data = new TreasureData();
		InitLevelBasedLists();
	}

	public Treasure(ushort id, int lv)
	{
		data = DataTableManager.GetData(EnumDataTables.Treasure, id) as TreasureData;
		Level = lv;
		InitLevelBasedLists();
	}

	private void InitSkillIdList()
	{
		_skillIdList = new List<ushort>
		{
			0,
			data.SkillInfo01,
			data.SkillInfo02,
			data.SkillInfo03,
			data.SkillInfo04,
			data.SkillInfo05,
			data.SkillInfo06,
			data.SkillInfo07,
			data.SkillInfo08,
			data.SkillInfo09,
			data.SkillInfo10,
			data.SkillInfo11,
			data.SkillInfo12,
			data.SkillInfo13,
			data.SkillInfo14,
			data.SkillInfo15,
			data.SkillInfo16,
			data.SkillInfo17,
			data.SkillInfo18,
			data.SkillInfo19,
			data.SkillInfo20,
			data.SkillInfo21,
			data.SkillInfo22,
			data.SkillInfo23,
			data.SkillInfo24,
			data.SkillInfo25,
			data.SkillInfo26,
			data.SkillInfo27,
			data.SkillInfo28,
			data.SkillInfo29,
			data.SkillInfo30
		};
	}

	private void InitLevelBasedLists()
	{
		InitSkillIdList();
	}

	public ushort ID
	{
		get { return data.ID; }
	}

	public ushort TreasureNAME
	{
		get { return data.TreasureNAME; }
	}

	public ushort TreasureInfo
	{
		get { return data.TreasureInfo; }
	}

	public string Icon
	{
		get { return data.Icon; }
	}

	public ushort SkillID
	{
		get
		{
			// Clamps the level to the last index. Level 40 reads index 30, and level 0 reads the 0
			// placeholder.
			int index = Mathf.Min(_skillIdList.Count - 1, Level);
			return _skillIdList[index];
		}
	}

	public SkillData Skill
	{
		get
		{
			int index = Mathf.Min(_skillIdList.Count - 1, Level);
			return DataTableManager.GetData(EnumDataTables.Skill, _skillIdList[index]) as SkillData;
		}
	}

	public SkillData NextSkill
	{
		get
		{
			// Once Level reaches 30 this clamps to the same index as Skill, so the next skill
			// equals the current one.
			int index = Mathf.Min(_skillIdList.Count - 1, Level + 1);
			return DataTableManager.GetData(EnumDataTables.Skill, _skillIdList[index]) as SkillData;
		}
	}

	public int Rare
	{
		get { return data.TreasureRare; }
	}

	public uint NextGoldCost
	{
		get
		{
			IList<object> allStrengthen = DataTableManager.GetAllDataOfOneType(EnumDataTables.Strengthen);
			// Clamps the level to the range from 0 to the row count and uses it as the strengthen
			// table key. For example, Level 7 with 5 rows looks up key 5.
			int strengthenLevel = Math.Max(0, Math.Min(Level, allStrengthen.Count));
			StrengthenData strengthen = DataTableManager.GetData(EnumDataTables.Strengthen, strengthenLevel) as StrengthenData;
			uint cost = 0u;
			// Rarity 1 to 4 maps to columns C, B, A and S. Any other rarity leaves the cost at 0.
			switch (data.TreasureRare)
			{
			case 1:
				cost = strengthen.CGoldCost;
				break;
			case 2:
				cost = strengthen.BGoldCost;
				break;
			case 3:
				cost = strengthen.AGoldCost;
				break;
			case 4:
				cost = strengthen.SGoldCost;
				break;
			}
			return cost;
		}
	}

	public uint NextDiamondCost
	{
		get
		{
			IList<object> allStrengthen = DataTableManager.GetAllDataOfOneType(EnumDataTables.Strengthen);
			int strengthenLevel = Math.Max(0, Math.Min(Level, allStrengthen.Count));
			StrengthenData strengthen = DataTableManager.GetData(EnumDataTables.Strengthen, strengthenLevel) as StrengthenData;
			// Diamond costs are stored as ushort and are widened to uint on return.
			ushort cost = 0;
			switch (data.TreasureRare)
			{
			case 1:
				cost = strengthen.CDiamondCost;
				break;
			case 2:
				cost = strengthen.BDiamondCost;
				break;
			case 3:
				cost = strengthen.ADiamondCost;
				break;
			case 4:
				cost = strengthen.SDiamondCost;
				break;
			}
			return cost;
		}
	}

	public enum UpgradeType
	{
		CoinUpgrade,
		DiamondUpgrade
	}
}
