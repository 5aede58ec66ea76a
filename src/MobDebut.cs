/*
 * Serializable record holding only a mob id.
 */
using System;

[Serializable]
public class MobDebut
{
	public ushort MobID;
}
