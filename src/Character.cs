/*
 * Wraps one character's table row and exposes it as read-only properties, turning text ids into
 * strings through DataTableManager. The constructor loads the row, then copies the per-level Cost,
 * Energy, EXP, Atk, Def and Skill columns into lists indexed by level. Each list puts a zero
 * placeholder at index 0, so index n holds level n. Each level getter clamps Level, or Level+1 for
 * the Next variants, into the list's range, so a level outside the range reads the nearest end
 * instead of throwing. Reward lookups pair the three reward columns with
 * GameConfig.CharacterRewardLevels by position.
 */
using UnityEngine;
using System.Collections.Generic;
using SpeedRunning.Config;

public class Character
{
	/// <summary>
	/// Per-level lists, built once from data; each holds 31 entries, a leading 0 and then the
	/// HumanLevel01 to HumanLevel30 columns, so a level is its own index.
	/// </summary>
	List<ushort> _skillIdList;
	List<uint> _costList;
	List<int> _energyList;
	List<float> _expList;
	List<int> _atkList;
	List<int> _defList;
	/// <summary>
	/// Holds only the three reward columns, with no placeholder, so index i lines up with
	/// GameConfig.CharacterRewardLevels[i] rather than with a level.
	/// </summary>
	List<ushort> _rewardIDList;
	
	/// <summary>
	/// Source row; the plain properties read it on every access, while the level lists copy its
	/// values once, at construction.
	/// </summary>
	CharacterData data;
	
	/// <summary>
	/// Set only by the constructor that takes a level; the parameterless constructor leaves it at
	/// 0, where every level list yields its 0 placeholder.
	/// </summary>
	public int Level{get;private set;}
	
	/// <summary>
	/// Builds a character over a blank row: every numeric value is 0, every string is null and
	/// Level is 0.
	/// </summary>
	public Character()
	{
		data = new CharacterData();
		InitLevelReletiveLists();
	}
	
	public Character(ushort id,int level)
	{
		// The row must be non-null here, because InitLevelReletiveLists reads its fields right
		// after.
		data = DataTableManager.GetCharacterData(id);
		Level = level;
		InitLevelReletiveLists();
	}
	
	/// <summary>
	/// Index 0 is 0 so that _skillIdList[Level] is the skill for that level; the cost, energy, EXP,
	/// Atk and Def lists use the same layout.
	/// </summary>
	void InitSkillIdList()
	{
        _skillIdList = new List<ushort>()
		{
            0,
            data.HumanLevel01Skill,
            data.HumanLevel02Skill,
            data.HumanLevel03Skill,
            data.HumanLevel04Skill,
            data.HumanLevel05Skill,
            data.HumanLevel06Skill,
            data.HumanLevel07Skill,
            data.HumanLevel08Skill,
            data.HumanLevel09Skill,
            data.HumanLevel10Skill,
            data.HumanLevel11Skill,
            data.HumanLevel12Skill,
            data.HumanLevel13Skill,
            data.HumanLevel14Skill,
            data.HumanLevel15Skill,
            data.HumanLevel16Skill,
            data.HumanLevel17Skill,
            data.HumanLevel18Skill,
            data.HumanLevel19Skill,
            data.HumanLevel20Skill,
            data.HumanLevel21Skill,
            data.HumanLevel22Skill,
            data.HumanLevel23Skill,
            data.HumanLevel24Skill,
            data.HumanLevel25Skill,
            data.HumanLevel26Skill,
            data.HumanLevel27Skill,
            data.HumanLevel28Skill,
            data.HumanLevel29Skill,
            data.HumanLevel30Skill
		};
	}
	
	void InitCostList()
	{
        _costList = new List<uint>()
		{
            0,
            data.HumanLevel01Cost,
            data.HumanLevel02Cost,
            data.HumanLevel03Cost,
            data.HumanLevel04Cost,
            data.HumanLevel05Cost,
            data.HumanLevel06Cost,
            data.HumanLevel07Cost,
            data.HumanLevel08Cost,
            data.HumanLevel09Cost,
            data.HumanLevel10Cost,
            data.HumanLevel11Cost,
            data.HumanLevel12Cost,
            data.HumanLevel13Cost,
            data.HumanLevel14Cost,
            data.HumanLevel15Cost,
            data.HumanLevel16Cost,
            data.HumanLevel17Cost,
            data.HumanLevel18Cost,
            data.HumanLevel19Cost,
            data.HumanLevel20Cost,
            data.HumanLevel21Cost,
            data.HumanLevel22Cost,
            data.HumanLevel23Cost,
            data.HumanLevel24Cost,
            data.HumanLevel25Cost,
            data.HumanLevel26Cost,
            data.HumanLevel27Cost,
            data.HumanLevel28Cost,
            data.HumanLevel29Cost,
            data.HumanLevel30Cost
		};	
	}
	
	void InitEnergyList()
	{
        _energyList = new List<int>()
		{
            0,
            data.HumanLevel01Energy,
            data.HumanLevel02Energy,
            data.HumanLevel03Energy,
            data.HumanLevel04Energy,
            data.HumanLevel05Energy,
            data.HumanLevel06Energy,
            data.HumanLevel07Energy,
            data.HumanLevel08Energy,
            data.HumanLevel09Energy,
            data.HumanLevel10Energy,
            data.HumanLevel11Energy,
            data.HumanLevel12Energy,
            data.HumanLevel13Energy,
            data.HumanLevel14Energy,
            data.HumanLevel15Energy,
            data.HumanLevel16Energy,
            data.HumanLevel17Energy,
            data.HumanLevel18Energy,
            data.HumanLevel19Energy,
            data.HumanLevel20Energy,
            data.HumanLevel21Energy,
            data.HumanLevel22Energy,
            data.HumanLevel23Energy,
            data.HumanLevel24Energy,
            data.HumanLevel25Energy,
            data.HumanLevel26Energy,
            data.HumanLevel27Energy,
            data.HumanLevel28Energy,
            data.HumanLevel29Energy,
            data.HumanLevel30Energy
		};	
	}	
			
	void InitExpList()
	{	
        _expList = new List<float>()		
		{
            0,
            data.HumanLevel01EXP,
            data.HumanLevel02EXP,
            data.HumanLevel03EXP,
            data.HumanLevel04EXP,
            data.HumanLevel05EXP,
            data.HumanLevel06EXP,
            data.HumanLevel07EXP,
            data.HumanLevel08EXP,
            data.HumanLevel09EXP,
            data.HumanLevel10EXP,
            data.HumanLevel11EXP,
            data.HumanLevel12EXP,
            data.HumanLevel13EXP,
            data.HumanLevel14EXP,
            data.HumanLevel15EXP,
            data.HumanLevel16EXP,
            data.HumanLevel17EXP,
            data.HumanLevel18EXP,
            data.HumanLevel19EXP,
            data.HumanLevel20EXP,
            data.HumanLevel21EXP,
            data.HumanLevel22EXP,
            data.HumanLevel23EXP,
            data.HumanLevel24EXP,
            data.HumanLevel25EXP,
            data.HumanLevel26EXP,
            data.HumanLevel27EXP,
            data.HumanLevel28EXP,
            data.HumanLevel29EXP,
            data.HumanLevel30EXP
		};
	}		
	/// <summary>
	/// Each Init method reads only data and writes only its own list, so their order among
	/// themselves is free, but all must run before any level getter is read.
	/// </summary>
	void InitLevelReletiveLists()
	{
		InitCostList();
		InitSkillIdList();
		InitEnergyList();
		InitExpList();
		InitAtkList();
		InitDefList();
		InitRewardIdList();
	}
	
	void InitAtkList()
	{
        _atkList = new List<int>()		
		{
            0,
            data.HumanLevel01Atk,
            data.HumanLevel02Atk,
            data.HumanLevel03Atk,
            data.HumanLevel04Atk,
            data.HumanLevel05Atk,
            data.HumanLevel06Atk,
            data.HumanLevel07Atk,
            data.HumanLevel08Atk,
            data.HumanLevel09Atk,
            data.HumanLevel10Atk,
            data.HumanLevel11Atk,
            data.HumanLevel12Atk,
            data.HumanLevel13Atk,
            data.HumanLevel14Atk,
            data.HumanLevel15Atk,
            data.HumanLevel16Atk,
            data.HumanLevel17Atk,
            data.HumanLevel18Atk,
            data.HumanLevel19Atk,
            data.HumanLevel20Atk,
            data.HumanLevel21Atk,
            data.HumanLevel22Atk,
            data.HumanLevel23Atk,
            data.HumanLevel24Atk,
            data.HumanLevel25Atk,
            data.HumanLevel26Atk,
            data.HumanLevel27Atk,
            data.HumanLevel28Atk,
            data.HumanLevel29Atk,
            data.HumanLevel30Atk
		};
	}
	
	void InitDefList()
	{
        _defList = new List<int>()		
		{
            0,
            data.HumanLevel01Def,
            data.HumanLevel02Def,
            data.HumanLevel03Def,
            data.HumanLevel04Def,
            data.HumanLevel05Def,
            data.HumanLevel06Def,
            data.HumanLevel07Def,
            data.HumanLevel08Def,
            data.HumanLevel09Def,
            data.HumanLevel10Def,
            data.HumanLevel11Def,
            data.HumanLevel12Def,
            data.HumanLevel13Def,
            data.HumanLevel14Def,
            data.HumanLevel15Def,
            data.HumanLevel16Def,
            data.HumanLevel17Def,
            data.HumanLevel18Def,
            data.HumanLevel19Def,
            data.HumanLevel20Def,
            data.HumanLevel21Def,
            data.HumanLevel22Def,
            data.HumanLevel23Def,
            data.HumanLevel24Def,
            data.HumanLevel25Def,
            data.HumanLevel26Def,
            data.HumanLevel27Def,
            data.HumanLevel28Def,
            data.HumanLevel29Def,
            data.HumanLevel30Def
		};
	}
	
	/// <summary>
	/// Three entries in column order; unlike the other lists there is no placeholder, so the first
	/// reward sits at index 0.
	/// </summary>
	void InitRewardIdList ()
	{
        _rewardIDList = new List<ushort>()		
        {
           data.HumanLevel010Reward,
           data.HumanLevel020Reward,
           data.HumanLevel030Reward
        };		
	}
	
	
	/// <summary>
	/// Maps HumanRare values 1 to 4 to a rank sprite name; 0 and any value above 4 fall back to
	/// rank_c, the same result as 1.
	/// </summary>
	string GetRareIconSprite()
	{
		switch (data.HumanRare)
		{
			case 1:
				// Rank C
				return "rank_c";

			case 2:
				//Rank B
				return "rank_b";

			case 3:
				//Rank A
				return "rank_a";
			case 4:
				//Rank S
				return "rank_s";
		}
		return "rank_c";
	}
		
	public ushort ID {
		get {
			return data.ID;
		}
	}
	
	/// <summary>
	/// data stores a string id, and this resolves it to text on every read.
	/// </summary>
	public string HumanNAME {
		get {
			return DataTableManager.GetString(data.HumanNAME);
		}
	}
	
	public string HumanTextureName {
		get {
			return data.HumanTextureName;
		}
	}
	
	/// <summary>
	/// Also a string id, resolved to text on every read.
	/// </summary>
	public string HumanInfo {
		get {
			return DataTableManager.GetString(data.HumanInfo);
		}
	}
	
	public byte HumanRare {
		get {
			return data.HumanRare;
		}
	}
	
	public string HumanSkillSound {
		get {
			return data.HumanSkillSound;
		}
	}
	
	public string HumanBigmove {
		get {
			return data.HumanBigmove;
		}
	}
	
	public string HumanWindeffects {
		get {
			return data.HumanWindeffects;
		}
	}
	
	public string HumanWindFlyeffects {
		get {
			return data.HumanWindFlyeffects;
		}
	}
	
	public string HumanWindHiteffects {
		get {
			return data.HumanWindHiteffects;
		}
	}
	
	public string HumanWatereffects {
		get {
			return data.HumanWatereffects;
		}
	}
	
	public string HumanWaterFlyeffects {
		get {
			return data.HumanWaterFlyeffects;
		}
	}
	
	public string HumanWaterHiteffects {
		get {
			return data.HumanWaterHiteffects;
		}
	}
	
	public string Humanfireeffects {
		get {
			return data.Humanfireeffects;
		}
	}
	
	public string HumanfireFlyeffects {
		get {
			return data.HumanfireFlyeffects;
		}
	}
	
	public string HumanfireHiteffects {
		get {
			return data.HumanfireHiteffects;
		}
	}
	
	public uint HumanConditionsValue {
		get {
			return data.HumanConditionsValue;
		}
	}
	
	public uint HumanDiamond {
		get {
			return data.HumanDiamond;
		}
	}
	
	public uint HumanGold {
		get {
			return data.HumanGold;
		}
	}
	
	public float RunSpeed {
		get {
			return data.RunSpeed;
		}
	}
	
	public byte JumpHeight {
		get {
			return data.JumpHeight;
		}
	}
	
	public ushort HumanLines01 {
		get {
			return data.HumanLines01;
		}
	}

	public ushort HumanLines02 {
		get {
			return data.HumanLines02;
		}
	}	
	
	public ushort HumanLines03 {
		get {
			return data.HumanLines03;
		}
	}	

	public ushort HumanLines04 {
		get {
			return data.HumanLines04;
		}
	}	


	public ushort HumanLines05 {
		get {
			return data.HumanLines05;
		}
	}	
	
	/// <summary>
	/// Recomputed from HumanRare on every read.
	/// </summary>
	public string RareSpriteName {
		get {
			return GetRareIconSprite();
		}
	}
	
	public ushort HumanConditions {
		get {
			return data.HumanConditions;
		}
	}
	
	/// <summary>
	/// When the condition type is None, the localized text is returned as is; otherwise it is used
	/// as a format string with HumanConditionsValue as argument {0}, so text "Reach {0}" with value
	/// 5 becomes "Reach 5".
	/// </summary>
	public string HumanConditionsWord {
		get {
			if(HumanCondition == HumanConditionType.None)
				return DataTableManager.GetString(data.HumanConditionsWord);
			else
			return string.Format(DataTableManager.GetString(data.HumanConditionsWord),data.HumanConditionsValue);
		}
	}
	
	public HumanConditionType HumanCondition {
		get {
			int checkType;
			// A raw column value that HumanConditionType does not define becomes 1 instead of
			// being cast as is.
			if(System.Enum.IsDefined(typeof(HumanConditionType),HumanConditions))
			{
				checkType = HumanConditions;
			}
			else
			{
				checkType = 1;
			}
			return (HumanConditionType)checkType;
		}
	}
	
	public byte Two_Step_JumpHeight {
		get {
			return data.step_umpHeight;
		}
	}
	
	public ushort HumanSkateboardID {
		get {
			return data.HumanSkateboard;
		}
	}
	
	/// <summary>
	/// Looks the skateboard up by id on every read; the as cast gives null if the table returns
	/// anything other than SkateboardData.
	/// </summary>
	public SkateboardData HumanSkateboard {
		get {
			return DataTableManager.GetData(EnumDataTables.Skateboard,data.HumanSkateboard) as SkateboardData;
		}
	}
	
	public ushort HumanSkateboardSkillID {
		get {
			return data.HumanSkateboardSkillInfo;
		}
	}
	
	
	
	/// <summary>
	/// Builds a new Skill from the skateboard skill id and this character on every read, then
	/// resolves its SkillInfo id to text.
	/// </summary>
	public string HumanSkateboardSkillInfo {
		get {
			Skill skill = new Skill(data.HumanSkateboardSkillInfo, this);
			return DataTableManager.GetString(skill.SkillInfo);
		}
	}
	
	/// <summary>
	/// Clamps Level into 0..30: Level 35 gives min(35, 30) = 30, which is HumanLevel30Cost, and
	/// Level -1 gives max(0, -1) = 0, which is the placeholder 0.
	/// </summary>
	public uint Cost {
		get {
			int idx = Mathf.Max(0,Mathf.Min(Level,_costList.Count-1));
			return _costList[idx];
		}
	}
	
	/// <summary>
	/// Reads one level ahead with the same clamp, so at Level 30 it returns the same value as Cost,
	/// since min(31, 30) = 30; every Next getter below behaves the same way.
	/// </summary>
	public uint NextCost {
		get {
			int idx = Mathf.Max(0,Mathf.Min(Level+1,_costList.Count-1));
			return _costList[idx];
		}
	}
	
	
	/// <summary>
	/// Same clamp as Cost, applied to _energyList.
	/// </summary>
	public int Energy
	{
		get
		{
			int idx = Mathf.Max(0,Mathf.Min(Level,_energyList.Count-1));
			return _energyList[idx];
		}
	}
	
	public int NextEnergy
	{
		get
		{
			int idx = Mathf.Max(0,Mathf.Min(Level+1,_energyList.Count-1));
			return _energyList[idx];
		}
	}

	
	/// <summary>
	/// At Level 0 this looks up skill id 0, the placeholder; the as cast gives null whenever the
	/// table returns something that is not SkillData.
	/// </summary>
	public SkillData Skill {
		get {
			int idx = Mathf.Max(0,Mathf.Min(Level,_skillIdList.Count-1));
			return DataTableManager.GetData(EnumDataTables.Skill,_skillIdList[idx]) as SkillData;
		}
	}
	
	public ushort SkillID {
		get {
			int idx = Mathf.Max(0,Mathf.Min(Level,_skillIdList.Count-1));
			return _skillIdList[idx];
		}
	}
	
	public SkillData NextSkill {
		get {
			int idx = Mathf.Max(0,Mathf.Min(Level+1,_skillIdList.Count-1));
			return DataTableManager.GetData(EnumDataTables.Skill,_skillIdList[idx]) as SkillData;
		}
	}
		
	public ushort NextSkillID {
		get {
			int idx = Mathf.Max(0,Mathf.Min(Level+1,_skillIdList.Count-1));
			return _skillIdList[idx];
		}
	}
	
	public float Exp {
		get {
			int idx = Mathf.Max(0,Mathf.Min(Level,_expList.Count-1));
			return _expList[idx];
		}
	}
	
	public float NextExp {
		get {
			int idx = Mathf.Max(0,Mathf.Min(Level+1,_expList.Count-1));
			return _expList[idx];
		}
	}
	
	/// <summary>
	/// Walks the configured reward levels in order and returns the first reward whose threshold is
	/// still above Level and whose id is nonzero. With thresholds 10, 20 and 30 and Level 12, index
	/// 0 fails because 12 &lt; 10 is false, and index 1 gives HumanLevel020Reward. The i &lt;
	/// _rewardIDList.Count test stops a longer config array from indexing past the three rewards.
	/// </summary>
	public TreasureData NextLevelReward
	{
		get
		{
			for(int i=0; i < GameConfig.CharacterRewardLevels.Length; ++i)
			{
				if(Level < GameConfig.CharacterRewardLevels[i] && i < _rewardIDList.Count && _rewardIDList[i] != 0)
				{
					return DataTableManager.GetData(EnumDataTables.Treasure, _rewardIDList[i]) as TreasureData;
				}
			}
			// When no threshold qualifies, this falls back to the last reward column, even if
			// Level has passed it or its id is 0.
			return DataTableManager.GetData(EnumDataTables.Treasure, _rewardIDList[_rewardIDList.Count-1]) as TreasureData;
		}
	}
	
	/// <summary>
	/// Uses the same test as NextLevelReward, so both agree on which threshold comes next.
	/// </summary>
	public int NextRewardLevel
	{
		get
		{
			for(int i=0; i < GameConfig.CharacterRewardLevels.Length; ++i)
			{
				if(Level < GameConfig.CharacterRewardLevels[i] && i < _rewardIDList.Count && _rewardIDList[i] != 0)
				{
					return GameConfig.CharacterRewardLevels[i];
				}
			}
			// Fallback when no threshold qualifies; it is a fixed 30 and is not read from
			// GameConfig.
			return 30;
		}
	}
	
	/// <summary>
	/// Atk, Def and their Next forms clamp the same way as Cost.
	/// </summary>
	public int Atk
	{
		get
		{
			int idx = Mathf.Max(0,Mathf.Min(Level,_atkList.Count-1));
			return _atkList[idx];
		}
	}

	public int NextAtk
	{
		get
		{
			int idx = Mathf.Max(0,Mathf.Min(Level+1,_atkList.Count-1));
			return _atkList[idx];
		}
	}

	public int Def
	{
		get
		{
			int idx = Mathf.Max(0,Mathf.Min(Level,_defList.Count-1));
			return _defList[idx];
		}
	}
	
	public int NextDef
	{
		get
		{
			int idx = Mathf.Max(0,Mathf.Min(Level+1,_defList.Count-1));
			return _defList[idx];
		}
	}
}
