/// <summary>
/// Carries one skateboard row as loaded from the data table. It holds an id, a name key, a texture
/// name, a rarity, and nine effect asset names in wind, water and fire groups of base, fly and hit.
/// Then come a cost, an attack and a skill id for each of levels 1 to 30, three reward ids, an info
/// key and an event type. Skateboard copies the per-level triplets and reward ids into lists and
/// reads the other fields directly.
/// </summary>
public class SkateboardData
{
	public ushort ID;
	/// <summary>
	/// Numeric text key; Skateboard turns it into display text with DataTableManager.GetString, as
	/// it does SkateboardInfo.
	/// </summary>
	public ushort SkateboardNAME;
	public string SkateboardTextureName;
	/// <summary>
	/// Read as 1 to 4 for ranks c to s, with any other value shown as c.
	/// </summary>
	public byte SkateboardRare;
	public string SkateboardWindeffects;
	public string SkateboardWindFlyeffects;
	public string SkateboardWindHiteffects;
	public string SkateboardWatereffects;
	public string SkateboardWaterFlyeffects;
	public string SkateboardWaterHiteffects;
	public string Skateboardfireeffects;
	public string SkateboardfireFlyeffects;
	public string SkateboardfireHiteffects;
	/// <summary>
	/// The level 1 cost is a ushort while the other level costs are uint; all are widened into one
	/// uint list, so the level 1 cost is limited to 65535.
	/// </summary>
	public ushort SkateboardLevel01Cost;
	public ushort SkateboardLevel01Atk;
	public ushort SkateboardLevel01Skill;
	public uint SkateboardLevel02Cost;
	public ushort SkateboardLevel02Atk;
	public ushort SkateboardLevel02Skill;
	public uint SkateboardLevel03Cost;
	public ushort SkateboardLevel03Atk;
	public ushort SkateboardLevel03Skill;
	public uint SkateboardLevel04Cost;
	public ushort SkateboardLevel04Atk;
	public ushort SkateboardLevel04Skill;
	public uint SkateboardLevel05Cost;
	public ushort SkateboardLevel05Atk;
	public ushort SkateboardLevel05Skill;
	public uint SkateboardLevel06Cost;
	public ushort SkateboardLevel06Atk;
	public ushort SkateboardLevel06Skill;
	public uint SkateboardLevel07Cost;
	public ushort SkateboardLevel07Atk;
	public ushort SkateboardLevel07Skill;
	public uint SkateboardLevel08Cost;
	public ushort SkateboardLevel08Atk;
	public ushort SkateboardLevel08Skill;
	public uint SkateboardLevel09Cost;
	public ushort SkateboardLevel09Atk;
	public ushort SkateboardLevel09Skill;
	public uint SkateboardLevel10Cost;
	public ushort SkateboardLevel10Atk;
	public ushort SkateboardLevel10Skill;
	public uint SkateboardLevel11Cost;
	public ushort SkateboardLevel11Atk;
	public ushort SkateboardLevel11Skill;
	public uint SkateboardLevel12Cost;
	public ushort SkateboardLevel12Atk;
	public ushort SkateboardLevel12Skill;
	public uint SkateboardLevel13Cost;
	public ushort SkateboardLevel13Atk;
	public ushort SkateboardLevel13Skill;
	public uint SkateboardLevel14Cost;
	public ushort SkateboardLevel14Atk;
	public ushort SkateboardLevel14Skill;
	public uint SkateboardLevel15Cost;
	public ushort SkateboardLevel15Atk;
	public ushort SkateboardLevel15Skill;
	public uint SkateboardLevel16Cost;
	public ushort SkateboardLevel16Atk;
	public ushort SkateboardLevel16Skill;
	public uint SkateboardLevel17Cost;
	public ushort SkateboardLevel17Atk;
	public ushort SkateboardLevel17Skill;
	public uint SkateboardLevel18Cost;
	public ushort SkateboardLevel18Atk;
	public ushort SkateboardLevel18Skill;
	public uint SkateboardLevel19Cost;
	public ushort SkateboardLevel19Atk;
	public ushort SkateboardLevel19Skill;
	public uint SkateboardLevel20Cost;
	public ushort SkateboardLevel20Atk;
	public ushort SkateboardLevel20Skill;
	public uint SkateboardLevel21Cost;
	public ushort SkateboardLevel21Atk;
	public ushort SkateboardLevel21Skill;
	public uint SkateboardLevel22Cost;
	public ushort SkateboardLevel22Atk;
	public ushort SkateboardLevel22Skill;
	public uint SkateboardLevel23Cost;
	public ushort SkateboardLevel23Atk;
	public ushort SkateboardLevel23Skill;
	public uint SkateboardLevel24Cost;
	public ushort SkateboardLevel24Atk;
	public ushort SkateboardLevel24Skill;
	public uint SkateboardLevel25Cost;
	public ushort SkateboardLevel25Atk;
	public ushort SkateboardLevel25Skill;
	public uint SkateboardLevel26Cost;
	public ushort SkateboardLevel26Atk;
	public ushort SkateboardLevel26Skill;
	public uint SkateboardLevel27Cost;
	public ushort SkateboardLevel27Atk;
	public ushort SkateboardLevel27Skill;
	public uint SkateboardLevel28Cost;
	public ushort SkateboardLevel28Atk;
	public ushort SkateboardLevel28Skill;
	public uint SkateboardLevel29Cost;
	public ushort SkateboardLevel29Atk;
	public ushort SkateboardLevel29Skill;
	public uint SkateboardLevel30Cost;
	public ushort SkateboardLevel30Atk;
	public ushort SkateboardLevel30Skill;
	/// <summary>
	/// Used in order as slots 0 to 2, matched to GameConfig.CharacterRewardLevels; an id of 0 makes
	/// that slot be skipped when searching for the next reward.
	/// </summary>
	public ushort SkateboardSkill010Reward;
	public ushort SkateboardSkill020Reward;
	public ushort SkateboardSkill030Reward;
	public ushort SkateboardInfo;
	public ushort EventType;
}
