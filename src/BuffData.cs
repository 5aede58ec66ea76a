/*
 * Models buff effects that last for a time, for the character's life or forever, plus
 * trigger-driven variants of them. A BuffEffect carries its source, effect type, two values, a
 * lasting type and a duration, and reports whether it is still available. TriggerBuff adds a
 * trigger condition that is fed through UpdateTrigger and announces firings to registered
 * callbacks. IsFunctional is the combined check: plain effects are functional while available,
 * while trigger buffs also depend on their trigger type and current triggered state.
 */
using System;
using UnityEngine;

public class BuffEffect
{
	public object Source;
	public string EffectGameObject;
	
	/// <summary>
	/// The default instance is a Time effect with zero duration, so IsAvailable is false until
	/// Duration is set above zero.
	/// </summary>
	public BuffEffect()
	{
		EffectType = BuffEffectTypes.None;
		LastType = LastingTypes.Time;
		Override = false;
		Duration = 0f;
	}
	
	public BuffEffect(object source, BuffEffectTypes type, bool isOverride, float value1, float value2, LastingTypes lType, float duration)
	{
		Source = source;
		EffectType = type;
		EffectValue1 = value1;
		EffectValue2 = value2;
		
		LastType = lType;
		Duration = duration;
		Override = isOverride;
	}
	
	public BuffEffect(object source, BuffEffectTypes type, string effectGO, bool isOverride, float value1, float value2, LastingTypes lType, float duration)
	{
		Source = source;
		EffectType = type;
		EffectValue1 = value1;
		EffectValue2 = value2;
		
		LastType = lType;
		Duration = duration;
		Override = isOverride;
		EffectGameObject = effectGO;
	}
	
	public LastingTypes LastType { get; protected set; }
	/// <summary>
	/// Has a public setter, so the remaining time can be changed after construction; IsAvailable
	/// reads it only for Time and any other lasting type it does not list.
	/// </summary>
	public float Duration { get; set; }
	
	public BuffEffectTypes EffectType { get; protected set; }
	public float EffectValue1 { get; protected set; }
	public float EffectValue2 { get; protected set; }
	
	public bool IsAvailable
	{
		get
		{
			switch ( LastType )
			{
				case LastingTypes.Instance:
				case LastingTypes.CharacterLife:
				case LastingTypes.Forever:
					return true;
				
				default:
					// Duration-based types expire on the value itself: 0.5 is available, while 0,
					// negatives and values approximately 0 are not.
					return Duration > 0f && !Mathf.Approximately( Duration, 0f );
			}
		}
	}
	
	public virtual bool IsFunctional { get { return IsAvailable; } }
	
	public bool Override { get; protected set; }
	
	public BuffEffect Clone()
	{
		// Shallow copy: the clone refers to the same Source object and EffectGameObject string,
		// but its Duration can then be set independently.
		return ( this.MemberwiseClone() as BuffEffect );
	}
}

public class TriggerBuff : BuffEffect
{
	public float baseDuration { get; protected set; }
	public LastingTypes TriggeredEffectLastingType { get; protected set; }
	
	public TriggerBuff() : base()
	{ TriggerType = BuffTriggerTypes.Instance; }
	
	public TriggerBuff(object source, BuffEffectTypes type, bool Override, BuffTriggerTypes tType, float triggerValue, float value1, float value2, LastingTypes lType, float duration)
	: base( source, type, Override, value1, value2, lType, duration )
	{
		TriggerType = tType;
		TriggerRequireValue = triggerValue;
		// Keeps the constructor duration apart from the settable Duration; a duration of about
		// zero marks the triggered effect as Instance, otherwise it is Time.
		baseDuration = duration;
		
		if ( Mathf.Approximately( baseDuration, 0f ) )
		{ TriggeredEffectLastingType = LastingTypes.Instance; }
		
		else
		{ TriggeredEffectLastingType = LastingTypes.Time; }
	}
	
	public BuffTriggerTypes TriggerType { get; protected set; }
	public bool IsTriggered { get; protected set; }
	public override bool IsFunctional
	{
		get
		{
			// Pure trigger and event types return false, so they act only through the callback;
			// state types count only while IsTriggered is set and the lasting type or duration
			// still allows it; Instance and unlisted types behave like a plain BuffEffect.
			switch ( TriggerType )
			{
				case BuffTriggerTypes.TriggerSprint:
				case BuffTriggerTypes.TriggerEnlarge:
				case BuffTriggerTypes.TriggerDoubleJump:
				case BuffTriggerTypes.TriggerTransform:
				case BuffTriggerTypes.TriggerMegnet:
				case BuffTriggerTypes.TriggerJump:
				case BuffTriggerTypes.TriggerSlide:
				case BuffTriggerTypes.TriggerRelay:
				case BuffTriggerTypes.TriggerAny:
				case BuffTriggerTypes.Relay:
				case BuffTriggerTypes.HitObstacle:
					return false;
				
				case BuffTriggerTypes.Sprint:
				case BuffTriggerTypes.Enlarge:
				case BuffTriggerTypes.DoubleJump:
				case BuffTriggerTypes.Transform:
				case BuffTriggerTypes.Megnet:
				case BuffTriggerTypes.Slide:
				case BuffTriggerTypes.UsingSkateBoard:
				case BuffTriggerTypes.UsingTreasure:
					if ( IsTriggered )
					{ return IsAvailable; }
					return false;
				
				case BuffTriggerTypes.Instance:
				default:
					return IsAvailable;
			}
		}
	}
	
	protected float TriggerRequireValue;
	protected float TriggerCurrentValue;
	
	public void UpdateTrigger( BuffTriggerTypes type, float value )
	{
		// Events of another type are ignored unless this buff is TriggerAny.
		if ( type == TriggerType )
		{
			switch ( TriggerType )
			{
				case BuffTriggerTypes.TriggerSprint:
				case BuffTriggerTypes.TriggerEnlarge:
				case BuffTriggerTypes.TriggerDoubleJump:
				case BuffTriggerTypes.TriggerTransform:
				case BuffTriggerTypes.TriggerMegnet:
				case BuffTriggerTypes.TriggerJump:
				case BuffTriggerTypes.TriggerSlide:
				case BuffTriggerTypes.TriggerRelay:
					// Counter types add the event value, fire on reaching the requirement, then
					// restart from zero, so overshoot is dropped: with a requirement of 3, values
					// 2 then 2 reach 4, fire once, and leave 0 rather than 1.
					TriggerCurrentValue += value;
					if ( TriggerCurrentValue >= TriggerRequireValue )
					{
						SendTrigger();
						TriggerCurrentValue = 0f;
					}
					break;
				
				case BuffTriggerTypes.Sprint:
				case BuffTriggerTypes.Enlarge:
				case BuffTriggerTypes.DoubleJump:
				case BuffTriggerTypes.Transform:
				case BuffTriggerTypes.Megnet:
				case BuffTriggerTypes.Slide:
					// State types fire only when the on/off state flips: a value above zero turns
					// it on, zero or negative turns it off, and repeating the same state just
					// rewrites the flag.
					if ( IsTriggered != value > 0f )
					{
						IsTriggered = value > 0f;
						SendTrigger();
					}
					
					else
					{ IsTriggered = value > 0f; }
					break;
					
				case BuffTriggerTypes.Relay:
				case BuffTriggerTypes.HitObstacle:
					// Each Relay or HitObstacle event fires at once, with no counting.
					SendTrigger();
					break;
				
				// Matching uses exact float equality against the required ID; a match sets the
				// triggered state, any other ID clears it, and a callback fires only when that
				// state changes.
				case BuffTriggerTypes.UsingSkateBoard:
				case BuffTriggerTypes.UsingTreasure:
					//value 是技能，道具的或者是安裝圖品的 ID
					//TriggerRequireValue 等候，被要求的是技能，道具的或者是安裝圖品的 ID....
					//有一些以該類別來說到是都是同一組 ID 的 ID...
					if ( IsTriggered != ( TriggerRequireValue == value ) )
					{
						IsTriggered = TriggerRequireValue == value;
						SendTrigger();
					}
					
					else
					{ IsTriggered = TriggerRequireValue == value; }
					break;
			}
		}
		
		else
		if ( TriggerType == BuffTriggerTypes.TriggerAny )
		{
			switch ( type )
			{
				case BuffTriggerTypes.TriggerSprint:
				case BuffTriggerTypes.TriggerEnlarge:
				case BuffTriggerTypes.TriggerDoubleJump:
				case BuffTriggerTypes.TriggerTransform:
				case BuffTriggerTypes.TriggerMegnet:
				case BuffTriggerTypes.TriggerJump:
				case BuffTriggerTypes.TriggerRelay:
					// TriggerAny counts each listed event as one, whatever its value; TriggerSlide
					// is not in this list, so slide events do not advance it.
					TriggerCurrentValue ++;
					if ( TriggerCurrentValue >= TriggerRequireValue )
					{
						SendTrigger();
						TriggerCurrentValue = 0f;
					}
					break;
			}
		}
	}
	
	System.Action<TriggerBuff> triggerCallback;
	/// <summary>
	/// Passes this buff to every registered handler; with no handlers the trigger has no effect.
	/// </summary>
	void SendTrigger()
	{
		if ( triggerCallback != null )
		{ triggerCallback( this ); }
	}
	
	public void RegeisterEffectTriggeredCallBack( System.Action<TriggerBuff> callBack )
	{
		// Removing first keeps a handler from being registered twice, so repeated registration
		// still gives a single call per trigger.
		triggerCallback -= callBack;
		triggerCallback += callBack;
	}
	
	public void UnregeisterEffectTriggeredCallBack( System.Action<TriggerBuff> callBack )
	{
		triggerCallback -= callBack;
	}
}
