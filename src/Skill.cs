/*
 * Builds a runtime skill from a skill table row, adds charge state and bonuses, and turns the row
 * into buff effects. Charge is kept in the public CurrentChargeValue. IsReady compares it with the
 * casting value minus SkillChargeBonus, and ResetCharge restarts it, pushed below zero by the
 * duration when ChargeDelay is set. GetBuffEffect reads the follow object and up to three effect
 * slots, and returns BuffEffect or TriggerBuff instances whose Source is this skill.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SpeedRunning;

public class Skill
{
	SkillData data;
	public SkillChargeTypes ChargeType;
	public float CurrentChargeValue;
	public float SkillChargeBonus = 0f;
	public float SkillTimeBonus = 0f;
	/// <summary>
	/// When set, ResetCharge starts the charge below zero by the effect duration, so the charge
	/// needs that much extra before IsReady can hold again.
	/// </summary>
	public bool ChargeDelay = true;
	
	public Skill()
	{
		data = new SkillData();
	}
	
	public Skill( ushort id, object caster )
	{
		data = DataTableManager.GetData(EnumDataTables.Skill, id) as SkillData;
		// Skills built from an id charge by time; the default constructor leaves ChargeType at its
		// default value and Caster null.
		ChargeType = SkillChargeTypes.Time;
		Caster = caster;
	}
	
	public ushort ID { get { return data.ID; } }
	public ushort SkillName { get { return data.SkillName; } }
	public ushort SkillInfo { get { return data.SkillInfo; } }
	public byte SkillMoveType1 { get { return data.SkillMoveType1; } }
	public byte SkillMoveType2 { get { return data.SkillMoveType2; } }
	public bool EffectFollow { get {return data.skillFollow == 1; } }
	public bool DestroyObstacle { get {return data.Destroy == 1; } }
	public float SkillMoveTypevalue01 { get { return data.SkillMoveTypevalue01; } }
	public float SkillMoveTypevalue02 { get { return data.SkillMoveTypevalue02; } }
	public string SkillGameObject { get { return data.SkillGameObject; } }
	public ushort SkillRange { get { return data.SkillRange; } }
	/// <summary>
	/// Example: a casting value of 10 with a bonus of 2 gives 8; a bonus of 10 gives 0, which
	/// IsReady treats as never ready.
	/// </summary>
	public float SkillChargeValue { get { return data.Skillcasting-SkillChargeBonus; } }
	public float SkillDuration { get { return data.Skillcontinuetime+SkillTimeBonus; } }
	public byte SkillContinueType { get { return data.SkillContinueType; } }
	public byte SkillOverrideType { get { return data.SkillOverrideType; } }
	public ushort SkillAction { get { return data.SkillAction; } }
	public string SkillMoveEffect { get { return data.SkillMoveEffect; } }
	public string SkillFlyEffect { get { return data.SkillFlyEffect; } }
	public string SkillHitEffect { get { return data.SkillHitEffect; } }
	public string SkillLoopEffect { get { return data.SkillLoopEffect; } }
	
	public byte SkillTriggerType01 { get { return data.SkillFunction01; } }
	public short SkillTriggerValue01 { get { return data.SkillFunctionvalue01; } }
	public byte SkillEffectType01 { get { return data.SkillType01; } }
	public float SkillValue01_1 { get { return data.SkillValue01_1; } }
	public float SkillValue01_2 { get { return data.SkillValue01_2; } }
	
	public byte SkillTriggerType02 { get { return data.SkillFunction02; } }
	public short SkillTriggerValue02 { get { return data.SkillFunctionvalue02; } }
	public byte SkillEffectType02 { get { return data.SkillType02; } }
	public float SkillValue02_1 { get { return data.SkillValue02_1; } }
	public float SkillValue02_2 { get { return data.SkillValue02_2; } }
	
	public byte SkillTriggerType03 { get { return data.SkillFunction03; } }
	public short SkillTriggerValue03 { get { return data.SkillFunctionvalue03; } }
	public byte SkillEffectType03 { get { return data.SkillType03; } }
	public float SkillValue03_1 { get { return data.SkillValue03_1; } }
	public float SkillValue03_2 { get { return data.SkillValue03_2; } }
	
	public object Caster
	{ get; protected set; }
	
	/// <summary>
	/// A charge value of approximately zero means the skill is never ready, whatever the current
	/// charge.
	/// </summary>
	public bool IsReady { get { return !Mathf.Approximately( SkillChargeValue, 0f ) && CurrentChargeValue >= ( SkillChargeValue ); } }
	
	public BuffEffect[] GetBuffEffect()
	{
		List<BuffEffect> list = new List<BuffEffect>();
		bool isOverride = SkillOverrideType == 1;
		// Time when there is a duration; with zero duration, continue type 1 lasts for the
		// character's life and any other value lasts forever.
		LastingTypes lastingType = LastingTypes.Time;
		if ( Mathf.Approximately( SkillDuration, 0f ) )
		{
			if ( SkillContinueType == 1 )
			{ lastingType = LastingTypes.CharacterLife; }
			
			else
			{ lastingType = LastingTypes.Forever; }
		}
		
		// The follow object takes the move type values as its two effect values, and uses the
		// destroyer variant when the Destroy column is 1.
		if ( EffectFollow && !string.IsNullOrEmpty( SkillGameObject ) )
		{ list.Add( new BuffEffect( this, ( DestroyObstacle ? BuffEffectTypes.CreateDestroyerSkillObject : BuffEffectTypes.CreateSkillObject ), SkillGameObject, isOverride, SkillMoveTypevalue01, SkillMoveTypevalue02, lastingType, SkillDuration ) ); }
		
		// Only move triggerTypes 2 and 3 build the three effect slots. Other skills return just the
		// follow object, if there is one.
		if ( SkillMoveType2 != 2 && SkillMoveType2 != 3 )
		{ return list.ToArray(); }
		
		// Parallel arrays, so slot i takes its trigger, trigger value, effect type and both values
		// from the same numbered columns.
		byte[] triggerTypes = { SkillTriggerType01, SkillTriggerType02, SkillTriggerType03 };
		short[] triggerValues = { SkillTriggerValue01, SkillTriggerValue02, SkillTriggerValue03 };
		byte[] effectTypes = { SkillEffectType01, SkillEffectType02, SkillEffectType03 };
		float[] effectValues1 = { SkillValue01_1, SkillValue02_1, SkillValue03_1 };
		float[] effectValues2 = { SkillValue01_2, SkillValue02_2, SkillValue03_2 };
		BuffTriggerTypes triggerType;
		
		for ( int i = 0; i < effectTypes.Length; ++ i )
		{
			// Empty slots (effect 0) and effect ids outside BuffEffectTypes are skipped, while an
			// unknown trigger id falls back to Instance.
			if ( effectTypes[i] == 0 ) continue;
			if ( !Enum.IsDefined( typeof( BuffEffectTypes ), effectTypes[i] ) ) continue;
			
			triggerType = BuffTriggerTypes.Instance;
			
			if ( Enum.IsDefined( typeof( BuffTriggerTypes ), triggerTypes[i] ) )
			{ triggerType = (BuffTriggerTypes)(triggerTypes[i]); }
			
			// Triggered slots become a TriggerBuff with the trigger value as its requirement and
			// no effect object; Instance slots become plain effects carrying the loop effect name.
			if ( triggerType != BuffTriggerTypes.Instance )
			{ list.Add( new TriggerBuff( this, (BuffEffectTypes)effectTypes[i], isOverride, triggerType, triggerValues[i], effectValues1[i], effectValues2[i], lastingType, SkillDuration ) ); }
			
			else
			{ list.Add( new BuffEffect( this, (BuffEffectTypes)effectTypes[i], SkillLoopEffect, isOverride, effectValues1[i], effectValues2[i], lastingType, SkillDuration ) ); }
		}
		
		return list.ToArray();
	}
	
	public void ResetCharge()
	{
		// Example: a duration of 5 with ChargeDelay gives -5, so with a casting value of 8 the
		// charge must rise by 13 before IsReady holds.
		CurrentChargeValue = 0f;
		if ( ChargeDelay )
		{ CurrentChargeValue -= SkillDuration; }
	}
}
