/// <summary>
/// Plain row for one skill as read from the skill table. Skill exposes these fields and applies its
/// bonuses to Skillcasting and Skillcontinuetime. It maps the three numbered Function,
/// Functionvalue, Type and Value groups to trigger and effect slots.
/// </summary>
public class SkillData
{
	public ushort ID;
	public ushort SkillName;
	public ushort SkillInfo;
	public byte SkillMoveType1;
	public byte SkillMoveType2;
	/// <summary>
	/// Skill treats 1 as following and any other value as not; Destroy is read the same way.
	/// </summary>
	public byte skillFollow;
	public ushort Destroy;
	public float SkillMoveTypevalue01;
	public float SkillMoveTypevalue02;
	public string SkillGameObject;
	public ushort SkillRange;
	public ushort Skillcasting;
	public float Skillcontinuetime;
	public byte SkillContinueType;
	public byte SkillOverrideType;
	public ushort SkillAction;
	public string SkillMoveEffect;
	public string SkillFlyEffect;
	public string SkillHitEffect;
	public string SkillLoopEffect;
	public byte SkillFunction01;
	public short SkillFunctionvalue01;
	public byte SkillType01;
	public float SkillValue01_1;
	public float SkillValue01_2;
	public byte SkillFunction02;
	public short SkillFunctionvalue02;
	public byte SkillType02;
	public float SkillValue02_1;
	public float SkillValue02_2;
	public byte SkillFunction03;
	public short SkillFunctionvalue03;
	public byte SkillType03;
	public float SkillValue03_1;
	public float SkillValue03_2;
}
