/*
 * Plain data holder pairing a byte Id with a byte Level.
 */
using UnityEngine;

public class IdLevelData {
	public IdLevelData(){}

	public byte Id {
		get;
		set;
	}

	public byte Level {
		get;
		set;
	}
}
