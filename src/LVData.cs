/// <summary>
/// Plain record of values for one player level, keyed by lv.
/// </summary>
public class LVData
{
	public ushort lv;
	public uint PlayerExp;
	public float PlayerLvHp;
	public uint PlayerLvMoney;
	public uint PlayerLvPerformance;
	public uint PlayerLvValue;
	public string Playericon;
	public uint DiamondBonus;
	public uint GoldBonus;
}
