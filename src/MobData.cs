/*
 * Serializable record for one mob row: name id, level, model, combat stats, an effect name and
 * four AI slots.
 */
using System;

[Serializable]
public class MobData
{
	public ushort MobID;
	public ushort MobName; 
	public byte MobProperty; 
	public ushort MobLV; 
	public string MobModel;
	public ushort MobAtk; 
	public uint MobDef; 
	public uint MobHp; 
	public string Mobeffect;	
	/// <summary>
	/// Four AI slots, each a group of AI, type, trigger and action fields sharing one numeric
	/// suffix.
	/// </summary>
	public byte MobAI_1;
	public byte MobAItype_1;
	public float MobAITrigger_1;
	public byte MobAction_1;
	public byte MobAI_2;
	public byte MobAItype_2;
	public float MobAITrigger_2;
	public byte MobAction_2;
	public byte MobAI_3;
	public byte MobAItype_3;
	public float MobAITrigger_3;
	public byte MobAction_3;
	public byte MobAI_4;
	public byte MobAItype_4;
	public float MobAITrigger_4;
	public byte MobAction_4;
}
