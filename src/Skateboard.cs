/*
 * Wraps one skateboard's table row together with its level and answers level-dependent queries.
 * The constructor loads the row by id, falls back to an empty row, then copies per-level cost,
 * attack and skill ids into lists indexed by level, with entry 0 as a zero placeholder, plus three
 * reward ids. Getters clamp the level to the last list entry, so beyond level 30 they repeat the
 * top values. Skill and reward getters resolve the stored ids through DataTableManager.
 */
using System.Collections.Generic;
using SpeedRunning;
using UnityEngine;
using SpeedRunning.Config;

public class Skateboard
{
	SkateboardData data;
	public Skateboard()
	{
		data = new SkateboardData();
		// An empty row at level 1 gives zero for every cost, attack and skill id.
		Level = 1;
		InitLevelBasedLists();
	}
	
	public Skateboard( ushort id, int lv )
	{
		Level = lv;
		data = DataTableManager.GetData(EnumDataTables.Skateboard, id) as SkateboardData;
		
		//如果null，則給個空值，就不要報錯了...
		if ( data == null ) data = new SkateboardData();
		
		// Must run after data is assigned, because the lists copy the row's values once, here.
		InitLevelBasedLists();
	}
	
	string GetRareIconSprite()
	{
		// Rarity 1 to 4 maps to c, b, a and s; any other value, including 0 from an empty row,
		// falls back to c.
		switch ( data.SkateboardRare )
		{
		case 1: return "rank_c";
		case 2: return "rank_b";
		case 3: return "rank_a";
		case 4: return "rank_s";
		default: return "rank_c";
		}
	}
	
	List<uint>_costList = null;
	private void InitCostLists()
	{
		// Index equals level: entry 0 stands for level 0 and entries 1 to 30 hold each level's
		// value, 31 entries in all.
		_costList = new List<uint>()
		{
			0,
			data.SkateboardLevel01Cost,
			data.SkateboardLevel02Cost,
			data.SkateboardLevel03Cost,
			data.SkateboardLevel04Cost,
			data.SkateboardLevel05Cost,
			data.SkateboardLevel06Cost,
			data.SkateboardLevel07Cost,
			data.SkateboardLevel08Cost,
			data.SkateboardLevel09Cost,
			data.SkateboardLevel10Cost,
			data.SkateboardLevel11Cost,
			data.SkateboardLevel12Cost,
			data.SkateboardLevel13Cost,
			data.SkateboardLevel14Cost,
			data.SkateboardLevel15Cost,
			data.SkateboardLevel16Cost,
			data.SkateboardLevel17Cost,
			data.SkateboardLevel18Cost,
			data.SkateboardLevel19Cost,
			data.SkateboardLevel20Cost,
			data.SkateboardLevel21Cost,
			data.SkateboardLevel22Cost,
			data.SkateboardLevel23Cost,
			data.SkateboardLevel24Cost,
			data.SkateboardLevel25Cost,
			data.SkateboardLevel26Cost,
			data.SkateboardLevel27Cost,
			data.SkateboardLevel28Cost,
			data.SkateboardLevel29Cost,
			data.SkateboardLevel30Cost,
		};
	}
	
	
	List<ushort>_skillIdList = null;
	private void InitSkillIdList()
	{
		_skillIdList = new List<ushort>()
		{
			0,
			data.SkateboardLevel01Skill,
			data.SkateboardLevel02Skill,
			data.SkateboardLevel03Skill,
			data.SkateboardLevel04Skill,
			data.SkateboardLevel05Skill,
			data.SkateboardLevel06Skill,
			data.SkateboardLevel07Skill,
			data.SkateboardLevel08Skill,
			data.SkateboardLevel09Skill,
			data.SkateboardLevel10Skill,
			data.SkateboardLevel11Skill,
			data.SkateboardLevel12Skill,
			data.SkateboardLevel13Skill,
			data.SkateboardLevel14Skill,
			data.SkateboardLevel15Skill,
			data.SkateboardLevel16Skill,
			data.SkateboardLevel17Skill,
			data.SkateboardLevel18Skill,
			data.SkateboardLevel19Skill,
			data.SkateboardLevel20Skill,
			data.SkateboardLevel21Skill,
			data.SkateboardLevel22Skill,
			data.SkateboardLevel23Skill,
			data.SkateboardLevel24Skill,
			data.SkateboardLevel25Skill,
			data.SkateboardLevel26Skill,
			data.SkateboardLevel27Skill,
			data.SkateboardLevel28Skill,
			data.SkateboardLevel29Skill,
			data.SkateboardLevel30Skill,
		};
	}
	
	List<ushort>_atkList = null;
	private void InitAtkList()
	{
		_atkList = new List<ushort>()
		{
			0,
			data.SkateboardLevel01Atk,
			data.SkateboardLevel02Atk,
			data.SkateboardLevel03Atk,
			data.SkateboardLevel04Atk,
			data.SkateboardLevel05Atk,
			data.SkateboardLevel06Atk,
			data.SkateboardLevel07Atk,
			data.SkateboardLevel08Atk,
			data.SkateboardLevel09Atk,
			data.SkateboardLevel10Atk,
			data.SkateboardLevel11Atk,
			data.SkateboardLevel12Atk,
			data.SkateboardLevel13Atk,
			data.SkateboardLevel14Atk,
			data.SkateboardLevel15Atk,
			data.SkateboardLevel16Atk,
			data.SkateboardLevel17Atk,
			data.SkateboardLevel18Atk,
			data.SkateboardLevel19Atk,
			data.SkateboardLevel20Atk,
			data.SkateboardLevel21Atk,
			data.SkateboardLevel22Atk,
			data.SkateboardLevel23Atk,
			data.SkateboardLevel24Atk,
			data.SkateboardLevel25Atk,
			data.SkateboardLevel26Atk,
			data.SkateboardLevel27Atk,
			data.SkateboardLevel28Atk,
			data.SkateboardLevel29Atk,
			data.SkateboardLevel30Atk,
		};
	}
	
	List<ushort>_rewardIDList = null;
	private void InitRewardIdList()
	{
		// Slot i of this list pairs with GameConfig.CharacterRewardLevels[i] in the reward
		// getters.
		_rewardIDList = new List<ushort>()
		{
			data.SkateboardSkill010Reward,
			data.SkateboardSkill020Reward,
			data.SkateboardSkill030Reward,
		};
	}
	
	void InitLevelBasedLists()
	{
		InitCostLists();
		InitSkillIdList();
		InitAtkList();
		InitRewardIdList();
	}
	
	public ushort ID { get { return data.ID; } }
	public string SkateboardWindeffects { get { return data.SkateboardWindeffects; } }
	public string SkateboardWindFlyeffects { get { return data.SkateboardWindFlyeffects; } }
	public string SkateboardWindHiteffects { get { return data.SkateboardWindHiteffects; } }
	public string SkateboardWatereffects { get { return data.SkateboardWatereffects; } }
	public string SkateboardWaterFlyeffects { get { return data.SkateboardWaterFlyeffects; } }
	public string SkateboardWaterHiteffects { get { return data.SkateboardWaterHiteffects; } }
	public string Skateboardfireeffects { get { return data.Skateboardfireeffects; } }
	public string SkateboardfireFlyeffects { get { return data.SkateboardfireFlyeffects; } }
	public string SkateboardfireHiteffects { get { return data.SkateboardfireHiteffects; } }
	public ushort EventType { get { return data.EventType; } }
	public string SkateboardNAME { get { return DataTableManager.GetString(data.SkateboardNAME); } }
	public string SkateboardTextureName { get { return data.SkateboardTextureName; } }
	public byte SkateboardRare { get { return data.SkateboardRare; } }
	public string SkateboardRareSpriteName
	{
		get
		{
			switch ( data.SkateboardRare )
			{
				case 4: return "rank_s";
				case 3: return "rank_a";
				case 2: return "rank_b";
				default: return "rank_c";
			
			}
		}
	}
	
	//如果等級已經超過最大等級則回最大等級建置的金錢
	public uint Cost
	{
		get
		{
			// Example: at level 30 or higher the index clamps to 30, the last entry; at level 0 it
			// reads the zero placeholder.
			int index = Mathf.Min(_costList.Count - 1,Level);
			return _costList[index];
		}
	}
	public uint NextCost
	{
		get
		{
			// At the top level this equals Cost, since Level + 1 clamps to the same last entry.
			int index = Mathf.Min(_costList.Count - 1,Level + 1);
			return _costList[index];
		}
	}
	
	//如果等級已經超過最大等級則回最大等級建置的技能ID
	public ushort SkillID
	{
		get
		{
			int index = Mathf.Min(_skillIdList.Count - 1,Level);
			return _skillIdList[index];
		}
	}
	
	public SkillData Skill
	{
		get
		{
			int index = Mathf.Min(_skillIdList.Count - 1,Level);
			// Looks the id up in the skill table; the result is null whenever the lookup yields
			// nothing of type SkillData.
			return DataTableManager.GetData(EnumDataTables.Skill, _skillIdList[index]) as SkillData;
		}
	}
	
	public SkillData NextSkill
	{
		get
		{
			int index = Mathf.Min(_skillIdList.Count - 1,Level + 1);
			return DataTableManager.GetData(EnumDataTables.Skill, _skillIdList[index]) as SkillData;
		}
	}
	
	public TreasureData NextLevelReward
	{
		get
		{
			for ( int i = 0; i < GameConfig.CharacterRewardLevels.Length; ++ i )
			{ 
				// Picks the first reward threshold above the current level whose slot has a
				// nonzero reward id; slots beyond the three stored ids, or with id 0, are skipped.
				if ( Level < GameConfig.CharacterRewardLevels[i] )
				{
					if ( i >= _rewardIDList.Count || _rewardIDList[i] == 0 )
					{ continue; }
					
					return DataTableManager.GetData(EnumDataTables.Treasure, _rewardIDList[i]) as TreasureData;
				}
			}
			// When no later threshold qualifies, the last stored reward is returned, so at or past
			// the final threshold this still names a reward.
			return DataTableManager.GetData(EnumDataTables.Treasure, _rewardIDList[_rewardIDList.Count -1]) as TreasureData;
		}
	}
	
	public int NextRewardLevel
	{
		get
		{
			for ( int i = 0; i < GameConfig.CharacterRewardLevels.Length; ++ i )
			{ 
				if ( Level < GameConfig.CharacterRewardLevels[i] )
				{
					if ( i >= _rewardIDList.Count || _rewardIDList[i] == 0 )
					{ continue; }
					
					return GameConfig.CharacterRewardLevels[i];
				}
			}
			// Fallback when no threshold above the current level has a reward; it equals the
			// lists' top level.
			return 30;
		}
	}
	
	public string SkateboardInfo { get { return DataTableManager.GetString(data.SkateboardInfo); } }
	
	#region 等級資訊
	/// <summary>
	/// Set only by the constructors, so a Skateboard keeps its level for its whole lifetime.
	/// </summary>
	public int Level
	{
		get;
		private set;
	}
	
	public string RareSprite { get { return GetRareIconSprite(); } }
	
	public int Atk
	{
		get
		{
			// Clamped on both sides, so a negative level reads entry 0 and a level above 30 reads
			// level 30's attack.
			int index = Mathf.Max(0, Mathf.Min(Level, _atkList.Count - 1));
			return _atkList[index];
		}
	}
	
	//下一等攻擊力, 如果是最大等級，則就先回傳目前等級的攻擊力
	public uint NextAtk
	{
		get
		{
			// Returns the ushort entry widened to uint; at the top level this is the current
			// attack.
			int index = Mathf.Min(_atkList.Count - 1, Level + 1);
			return _atkList[index];
		}
	}
	
	#endregion
}
