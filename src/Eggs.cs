/// <summary>
/// Plain record for one egg row: id, type, name id and probability.
/// </summary>
public class Eggs
{
	public ushort ID;
	public byte EggType;
	public ushort EggName;
	public float EggProbability;
}
