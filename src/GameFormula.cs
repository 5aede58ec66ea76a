/*
 * Combat math: an element advantage lookup and a damage formula, both pure functions of their
 * inputs.
 */
using UnityEngine;

public static class GameFormula
{
	/// <summary>
	/// The row is the attacker's element and the column the defender's; indexes outside 0..2 make
	/// GetElementAttackBonus return 0.
	/// </summary>
	private static float[,] atkBonus = new float[,]
	{ 
		//    Fire  Water Ground
		/*Fire*/   {0.0f, 0.5f, -0.5f},
		/*Water*/  {-0.5f, 0.0f, 0.5f},
		/*Ground*/ {0.5f, -0.5f, 0.0f}
	};
	public static float GetElementAttackBonus(int atkEle, int defEle)
	{
		if (atkEle < 0 || atkEle >= 3 || defEle < 0 || defEle >= 3)
        {
	       	return 0.0f;
        }
        else
        {
	       	return atkBonus[atkEle, defEle];
        }
	}
	//傷害數值公式
	public static int DamagValue(int attackerLV, int Atk, int defenderLV, uint Def)
	{
		// Attack drops 1% per level once the attacker is three or more levels below the defender,
		// and defense drops 1% per level once the attacker is three or more above. Example: equal
		// levels, Atk 50, Def 80 gives 50 - 80 = -30, which the floor lifts to 1.
		return Mathf.Max(
			1,//每一次傷害都要>=1
			//傷害值=Player:(1+UnityEngine.Mathf.Min(角色lv-Enam.Lv+2,0)/100)*atk - (1-UnityEngine.Mathf.max(角色lv-Enam.Lv-2,0)/100)*def
			Mathf.CeilToInt(Atk * (1.0f + Mathf.Min(attackerLV - defenderLV + 2, 0) * 0.01f))
			- Mathf.CeilToInt(Def * (1.0f - Mathf.Max(attackerLV - defenderLV - 2, 0) * 0.01f))
		);
	}
}
