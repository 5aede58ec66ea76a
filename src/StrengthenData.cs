/*
 * Holds one row of the strengthen table for a single level. For each rarity tier C, B, A and S it
 * gives a probability, a gold cost, a diamond cost and gift points.
 */
using UnityEngine;

public class StrengthenData
{
	public ushort StrongLv;

	public ushort CStrongProbability;

	public uint CGoldCost;

	public ushort CDiamondCost;

	public ushort CGiftPoints;

	public ushort BStrongProbability;

	public uint BGoldCost;

	public ushort BDiamondCost;

	public ushort BGiftPoints;

	public ushort AStrongProbability;

	public uint AGoldCost;

	public ushort ADiamondCost;

	public ushort AGiftPoints;

	public ushort SStrongProbability;

	public uint SGoldCost;

	public ushort SDiamondCost;

	public ushort SGiftPoints;
}
