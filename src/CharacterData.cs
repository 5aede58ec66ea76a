/// <summary>
/// Holds one character row as public fields: fixed attributes, six per-level columns repeated in
/// groups from HumanLevel01 through HumanLevel30, three reward columns, and text ids. Character
/// copies the per-level columns into level-indexed lists once, at construction, and reads the other
/// fields directly whenever a property is accessed.
/// </summary>
public class CharacterData
{
	/// <summary>
	/// Returned unchanged by Character.ID.
	/// </summary>
	public ushort ID;
	/// <summary>
	/// A string id, not text; Character resolves it through DataTableManager.GetString.
	/// </summary>
	public ushort HumanNAME;
	public string HumanTextureName;
	/// <summary>
	/// Character maps 1 to 4 to rank sprites and treats any other value, including 0, like 1.
	/// </summary>
	public byte HumanRare;
	public string HumanSkillSound;
	public string HumanBigmove;
	/// <summary>
	/// Effect names, passed through unchanged by Character's properties of the same names.
	/// </summary>
	public string HumanWindeffects;
	public string HumanWindFlyeffects;
    public string HumanWindHiteffects;
	public string HumanWatereffects;
	public string HumanWaterFlyeffects;
	public string HumanWaterHiteffects;
	public string Humanfireeffects;
	public string HumanfireFlyeffects;
	public string HumanfireHiteffects;
	/// <summary>
	/// Raw condition value; Character.HumanCondition replaces any value outside HumanConditionType
	/// with 1.
	/// </summary>
	public ushort HumanConditions;
	/// <summary>
	/// String id whose text becomes a format string, filled with HumanConditionsValue, whenever the
	/// condition type is not None.
	/// </summary>
	public ushort HumanConditionsWord;
	/// <summary>
	/// Only shown to the player through the format of HumanConditionsWord.
	/// </summary>
	public uint HumanConditionsValue;
	public uint HumanDiamond;
	public uint HumanGold;
	public float RunSpeed;
	public byte JumpHeight;
	/// <summary>
	/// Exposed by Character under the name Two_Step_JumpHeight.
	/// </summary>
	public byte step_umpHeight;
	/// <summary>
	/// Skateboard table id; Character looks up SkateboardData with it on each read.
	/// </summary>
	public ushort HumanSkateboard;
	/// <summary>
	/// Skill id; Character builds a Skill from it to get that skill's info text.
	/// </summary>
	public ushort HumanSkateboardSkillInfo;
	
	/// <summary>
	/// First per-level group; Character places each group's values at the list index matching its
	/// level number, after a 0 at index 0, so this group lands at index 1.
	/// </summary>
	public uint HumanLevel01Cost;
	public int HumanLevel01Energy;
	public int HumanLevel01Atk;
	public int HumanLevel01Def;
	public float HumanLevel01EXP;
	public ushort HumanLevel01Skill;
	
	public uint HumanLevel02Cost;
	public int HumanLevel02Energy;
	public int HumanLevel02Atk;
	public int HumanLevel02Def;
	public float HumanLevel02EXP;
	public ushort HumanLevel02Skill;
	
	public uint HumanLevel03Cost;
	public int HumanLevel03Energy;
	public int HumanLevel03Atk;
	public int HumanLevel03Def;
	public float HumanLevel03EXP;
	public ushort HumanLevel03Skill;
	
	public uint HumanLevel04Cost;
	public int HumanLevel04Energy;
	public int HumanLevel04Atk;
	public int HumanLevel04Def;
	public float HumanLevel04EXP;
	public ushort HumanLevel04Skill;
	
	public uint HumanLevel05Cost;
	public int HumanLevel05Energy;
	public int HumanLevel05Atk;
	public int HumanLevel05Def;
	public float HumanLevel05EXP;
	public ushort HumanLevel05Skill;
	
	public uint HumanLevel06Cost;
	public int HumanLevel06Energy;
	public int HumanLevel06Atk;
	public int HumanLevel06Def;
	public float HumanLevel06EXP;
	public ushort HumanLevel06Skill;
	
	public uint HumanLevel07Cost;
	public int HumanLevel07Energy;
	public int HumanLevel07Atk;
	public int HumanLevel07Def;
	public float HumanLevel07EXP;
	public ushort HumanLevel07Skill;
	
	public uint HumanLevel08Cost;
	public int HumanLevel08Energy;
	public int HumanLevel08Atk;
	public int HumanLevel08Def;
	public float HumanLevel08EXP;
	public ushort HumanLevel08Skill;
	
	public uint HumanLevel09Cost;
	public int HumanLevel09Energy;
	public int HumanLevel09Atk;
	public int HumanLevel09Def;
	public float HumanLevel09EXP;
	public ushort HumanLevel09Skill;
	
	public uint HumanLevel10Cost;
	public int HumanLevel10Energy;
	public int HumanLevel10Atk;
	public int HumanLevel10Def;
	public float HumanLevel10EXP;
	public ushort HumanLevel10Skill;
	
	public uint HumanLevel11Cost;
	public int HumanLevel11Energy;
	public int HumanLevel11Atk;
	public int HumanLevel11Def;
	public float HumanLevel11EXP;
	public ushort HumanLevel11Skill;
	
	public uint HumanLevel12Cost;
	public int HumanLevel12Energy;
	public int HumanLevel12Atk;
	public int HumanLevel12Def;
	public float HumanLevel12EXP;
	public ushort HumanLevel12Skill;
	
	public uint HumanLevel13Cost;
	public int HumanLevel13Energy;
	public int HumanLevel13Atk;
	public int HumanLevel13Def;
	public float HumanLevel13EXP;
	public ushort HumanLevel13Skill;
	
	public uint HumanLevel14Cost;
	public int HumanLevel14Energy;
	public int HumanLevel14Atk;
	public int HumanLevel14Def;
	public float HumanLevel14EXP;
	public ushort HumanLevel14Skill;
	
	public uint HumanLevel15Cost;
	public int HumanLevel15Energy;
	public int HumanLevel15Atk;
	public int HumanLevel15Def;
	public float HumanLevel15EXP;
	public ushort HumanLevel15Skill;
	
	public uint HumanLevel16Cost;
	public int HumanLevel16Energy;
	public int HumanLevel16Atk;
	public int HumanLevel16Def;
	public float HumanLevel16EXP;
	public ushort HumanLevel16Skill;
	
	public uint HumanLevel17Cost;
	public int HumanLevel17Energy;
	public int HumanLevel17Atk;
	public int HumanLevel17Def;
	public float HumanLevel17EXP;
	public ushort HumanLevel17Skill;
	
	public uint HumanLevel18Cost;
	public int HumanLevel18Energy;
	public int HumanLevel18Atk;
	public int HumanLevel18Def;
	public float HumanLevel18EXP;
	public ushort HumanLevel18Skill;
	
	public uint HumanLevel19Cost;
	public int HumanLevel19Energy;
	public int HumanLevel19Atk;
	public int HumanLevel19Def;
	public float HumanLevel19EXP;
	public ushort HumanLevel19Skill;
	
	public uint HumanLevel20Cost;
	public int HumanLevel20Energy;
	public int HumanLevel20Atk;
	public int HumanLevel20Def;
	public float HumanLevel20EXP;
	public ushort HumanLevel20Skill;

	public uint HumanLevel21Cost;
	public int HumanLevel21Energy;
	public int HumanLevel21Atk;
	public int HumanLevel21Def;
	public float HumanLevel21EXP;
	public ushort HumanLevel21Skill;

	public uint HumanLevel22Cost;
	public int HumanLevel22Energy;
	public int HumanLevel22Atk;
	public int HumanLevel22Def;
	public float HumanLevel22EXP;
	public ushort HumanLevel22Skill;

	public uint HumanLevel23Cost;
	public int HumanLevel23Energy;
	public int HumanLevel23Atk;
	public int HumanLevel23Def;
	public float HumanLevel23EXP;
	public ushort HumanLevel23Skill;

	public uint HumanLevel24Cost;
	public int HumanLevel24Energy;
	public int HumanLevel24Atk;
	public int HumanLevel24Def;
	public float HumanLevel24EXP;
	public ushort HumanLevel24Skill;

	public uint HumanLevel25Cost;
	public int HumanLevel25Energy;
	public int HumanLevel25Atk;
	public int HumanLevel25Def;
	public float HumanLevel25EXP;
	public ushort HumanLevel25Skill;

	public uint HumanLevel26Cost;
	public int HumanLevel26Energy;
	public int HumanLevel26Atk;
	public int HumanLevel26Def;
	public float HumanLevel26EXP;
	public ushort HumanLevel26Skill;

	public uint HumanLevel27Cost;
	public int HumanLevel27Energy;
	public int HumanLevel27Atk;
	public int HumanLevel27Def;
	public float HumanLevel27EXP;
	public ushort HumanLevel27Skill;

	public uint HumanLevel28Cost;
	public int HumanLevel28Energy;
	public int HumanLevel28Atk;
	public int HumanLevel28Def;
	public float HumanLevel28EXP;
	public ushort HumanLevel28Skill;

	public uint HumanLevel29Cost;
	public int HumanLevel29Energy;
	public int HumanLevel29Atk;
	public int HumanLevel29Def;
	public float HumanLevel29EXP;
	public ushort HumanLevel29Skill;

	/// <summary>
	/// Last group; level getters clamp to it whenever Level, or Level+1 for the Next getters,
	/// exceeds 30.
	/// </summary>
	public uint HumanLevel30Cost;
	public int HumanLevel30Energy;
	public int HumanLevel30Atk;
	public int HumanLevel30Def;
	public float HumanLevel30EXP;
	public ushort HumanLevel30Skill;
	
	
	
	
	/// <summary>
	/// These three ids become _rewardIDList indexes 0, 1 and 2 in this order; an id of 0 makes
	/// Character skip that reward when looking ahead.
	/// </summary>
	public ushort HumanLevel010Reward;
	public ushort HumanLevel020Reward;
	public ushort HumanLevel030Reward;
	/// <summary>
	/// String id resolved to text by Character.HumanInfo.
	/// </summary>
	public ushort HumanInfo;
	/// <summary>
	/// Passed through unchanged by Character's HumanLines properties.
	/// </summary>
	public ushort HumanLines01;
	public ushort HumanLines02;
	public ushort HumanLines03;
	public ushort HumanLines04;
	public ushort HumanLines05;
	
	
}
