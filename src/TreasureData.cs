/// <summary>
/// Holds one row of the treasure table. TreasureRare picks the rarity-tiered cost columns in
/// StrengthenData. SkillInfo01 through SkillInfo30 are the skill ids for levels 1 to 30, which
/// Treasure copies into its level-indexed list after a leading 0 for level 0.
/// </summary>
public class TreasureData
{
	public ushort ID;

	public ushort TreasureNAME;

	public ushort TreasureInfo;

	public string Icon;

	public byte TreasureRare;

	public ushort Treasuresend;

	public ushort SkillInfo01;

	public ushort SkillInfo02;

	public ushort SkillInfo03;

	public ushort SkillInfo04;

	public ushort SkillInfo05;

	public ushort SkillInfo06;

	public ushort SkillInfo07;

	public ushort SkillInfo08;

	public ushort SkillInfo09;

	public ushort SkillInfo10;

	public ushort SkillInfo11;

	public ushort SkillInfo12;

	public ushort SkillInfo13;

	public ushort SkillInfo14;

	public ushort SkillInfo15;

	public ushort SkillInfo16;

	public ushort SkillInfo17;

	public ushort SkillInfo18;

	public ushort SkillInfo19;

	public ushort SkillInfo20;

	public ushort SkillInfo21;

	public ushort SkillInfo22;

	public ushort SkillInfo23;

	public ushort SkillInfo24;

	public ushort SkillInfo25;

	public ushort SkillInfo26;

	public ushort SkillInfo27;

	public ushort SkillInfo28;

	public ushort SkillInfo29;

	public ushort SkillInfo30;
}
