/// <summary>
/// Holds one unlock entry: diamond and other costs, conditions, a type, a treasure id and box
/// counts.
/// </summary>
public class UnlockData
{
	public ushort ID;

	public ushort UnlockDiamond;

	public byte UnlockConditions;

	public string UnlockWord;

	public ushort Unlockvalue;

	public ushort Unlockcost;

	public byte Unlocktype;

	public ushort UnlockTreasureID;

	public ushort UnlockNumber;

	public ushort UnlockBoxs;

	public ushort UnlockTreasureBox;
}
