/// <summary>
/// Plain record pairing a formula id with four float coefficients.
/// </summary>
public class FormulaData
{
	public ushort ID;
	public ushort Formula;
	public float A;
	public float B;
	public float C;
	public float D;
}
