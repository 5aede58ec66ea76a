/*
 * Tracks one runner's stats during a level by combining a character, a skateboard and treasures
 * with a list of timed or conditional buffs. Skills from these sources produce buffs through
 * SkillTriggered and AddBuff. Every add or remove then calls ReflashValue, which rebuilds the
 * matching aggregate (speed, HP/atk/def, bonuses, magnet range and so on) from all functional
 * buffs of that type. Trigger buffs sit in a second list and are fed game events through
 * UpdateBuffTrigger; when one fires, BuffEffectTriggered turns it into a plain buff. The game loop
 * drives time through UpdateBuff and skill charge through UpdateSkillCharge.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerAttribute
{
	/// <summary>
	/// Empty profile with placeholder character and skateboard objects, no treasures, zero speed
	/// and empty pet effect slots.
	/// </summary>
	public PlayerAttribute()
	{
		buffs = new List<BuffEffect>();
		skills = new List<Skill>();
		triggerBuffs = new List<TriggerBuff>();
		currentCharacter = new Character();
		currentSkateboard = new Skateboard();
		currentTreasure = new Treasure[0];
		PetCastEffect = new string[3];
		PetAttackEffect = new string[3];
		PetHitEffect = new string[3];
		Speed = 0.0f;
	}

	/// <summary>
	/// Builds the skill list in this order: pet skill, then one skill per treasure, then a combo
	/// skill when the character's HumanSkateboardID equals this skateboard's ID. The character's
	/// own skill is kept apart in charaSkill and is never put in this list.
	/// </summary>
	public PlayerAttribute(Character character, Skateboard skateboard, Treasure[] treasures)
	{
		buffs = new List<BuffEffect>();
		skills = new List<Skill>();
		triggerBuffs = new List<TriggerBuff>();
		currentCharacter = character;
		currentSkateboard = skateboard;
		currentTreasure = treasures;
		Speed = currentCharacter.RunSpeed;
		// Each effect array is indexed wind, water, fire, in that order.
		PetCastEffect = new string[3] { skateboard.SkateboardWindeffects, skateboard.SkateboardWatereffects, skateboard.Skateboardfireeffects };
		PetAttackEffect = new string[3] { skateboard.SkateboardWindFlyeffects, skateboard.SkateboardWaterFlyeffects, skateboard.SkateboardfireFlyeffects };
		PetHitEffect = new string[3] { skateboard.SkateboardWindHiteffects, skateboard.SkateboardWaterHiteffects, skateboard.SkateboardfireHiteffects };
		CharaCastEffect = new string[3] { character.HumanWindeffects, character.HumanWatereffects, character.Humanfireeffects };
		CharaAttackEffect = new string[3] { character.HumanWindFlyeffects, character.HumanWaterFlyeffects, character.HumanfireFlyeffects };
		CharaHitEffect = new string[3] { character.HumanWindHiteffects, character.HumanWaterHiteffects, character.HumanfireHiteffects };
		charaSkill = new Skill(character.SkillID, character);
		petSkill = new Skill(skateboard.SkillID, skateboard);
		// An ID of 0 means the skateboard has no skill.
		if (petSkill.ID != 0)
		{
			skills.Add(petSkill);
		}
		foreach (Treasure treasure in treasures)
		{
			if (treasure != null && treasure.SkillID != 0)
			{
				Skill skill = new Skill(treasure.SkillID, treasure);
				// A skill is kept only when its ID comes back equal to the requested one.
				if (skill.ID == treasure.SkillID)
				{
					skills.Add(skill);
				}
			}
		}
		if (character.HumanSkateboardID == skateboard.ID)
		{
			comboSkill = new Skill(character.HumanSkateboardSkillID, character);
			if (comboSkill.ID != 0 && comboSkill.ID == character.HumanSkateboardSkillID)
			{
				skills.Add(comboSkill);
			}
		}
		// Non-Stack skills act as passives: they are triggered once here so their buffs are
		// applied, then dropped from the list. Only Stack skills stay and are charged in
		// UpdateSkillCharge.
		foreach (Skill skill in skills)
		{
			if (skill.SkillContinueType != SkillContinueTypes.Stack)
			{
				SkillTriggered(skill);
			}
		}
		skills.RemoveAll((Skill s) => s.SkillContinueType != SkillContinueTypes.Stack);
		// HP, Def and Speed are only derived inside ReflashValue, so they need these two refreshes
		// even when no buff of those types was added.
		ReflashValue(BuffEffectTypes.AttributeBonus);
		ReflashValue(BuffEffectTypes.SpeedBonus);
	}

	public Skill charaSkill { get; protected set; }

	public int CharaLV
	{
		get
		{
			if (currentCharacter != null)
			{
				return currentCharacter.Level;
			}
			return 0;
		}
	}

	public int PetLV
	{
		get
		{
			if (currentSkateboard != null)
			{
				return currentSkateboard.Level;
			}
			return 0;
		}
	}

	public float HP { get; protected set; }

	private int atkBonus;

	/// <summary>
	/// atkBonus from AttributeBonus buffs is added to both the character and the pet attack.
	/// </summary>
	public int CharaAtk
	{
		get
		{
			if (currentCharacter != null)
			{
				return currentCharacter.Atk + atkBonus;
			}
			return atkBonus;
		}
	}

	public int PetAtk
	{
		get
		{
			if (currentSkateboard != null)
			{
				return currentSkateboard.Atk + atkBonus;
			}
			return atkBonus;
		}
	}

	private float[] _charaEleBonus = new float[3];

	public float[] CharaEleBonus
	{
		get
		{
			return _charaEleBonus;
		}
	}

	private float[] _petEleBonus = new float[3];

	public float[] PetEleBonus
	{
		get
		{
			return _petEleBonus;
		}
	}

	public int Def { get; protected set; }

	public float Speed { get; protected set; }

	public float StrengthenItemTimeBonus { get; protected set; }

	public float StrengthenItemTimeRateBonus { get; protected set; }

	public float SizeChangeValue { get; protected set; }

	public float EnlargeItemTimeBonus { get; protected set; }

	public float EnlargeItemTimeRateBonus { get; protected set; }

	public float SprintItemTimeBonus { get; protected set; }

	public float SprintItemTimeRateBonus { get; protected set; }

	public float MagnetItemTimeBonus { get; protected set; }

	public float MagnetItemTimeRateBonus { get; protected set; }

	public float TransformTimeBonus { get; protected set; }

	public float TransformTimeRateBonus { get; protected set; }

	private float _currentMegnetRange;

	public float CurrentMegnetRange
	{
		get
		{
			return _currentMegnetRange;
		}
	}

	private int _reviveTimes;

	public int ReviveTimes
	{
		get
		{
			return _reviveTimes;
		}
	}

	private float _reviveHP;

	public float ReviveHP
	{
		get
		{
			return _reviveHP;
		}
	}

	/// <summary>
	/// Starts at 0.5, but the first ReviveHP refresh overwrites it with the summed buff rate, or
	/// with GameSetting.RelayEnergyRate when both sums are zero.
	/// </summary>
	private float _reviveHPRate = 0.5f;
	public float ReviveHPRate
	{
		get
		{
			return _reviveHPRate;
		}
	}

	private float _damageReduce;

	public float DamageReduce
	{
		get
		{
			return _damageReduce;
		}
	}

	private float _damageReduceRate;

	public float DamageReduceRate
	{
		get
		{
			return _damageReduceRate;
		}
	}

	private float _damageEvadeRate;

	public float DamageEvadeRate
	{
		get
		{
			return _damageEvadeRate;
		}
	}

	private float _destroyObstacle;

	public float DestroyObstacle
	{
		get
		{
			return _destroyObstacle;
		}
	}

	private float _hpCostReduce;

	public float HPCostReduce
	{
		get
		{
			return _hpCostReduce;
		}
	}

	private float _hpCostReduceRate;

	public float HPCostReduceRate
	{
		get
		{
			return _hpCostReduceRate;
		}
	}

	private int _scoreBonus;

	public int ScoreBonus
	{
		get
		{
			return _scoreBonus;
		}
	}

	private float _scoreBonusRate;

	public float ScoreBonusRate
	{
		get
		{
			return _scoreBonusRate;
		}
	}

	private float _coinBonus;

	public float CoinBonus
	{
		get
		{
			return _coinBonus;
		}
	}

	private float _coinBonusRate;

	public float CoinBonusRate
	{
		get
		{
			return _coinBonusRate;
		}
	}

	private float _expBonus;

	public float EXPBonus
	{
		get
		{
			return _expBonus;
		}
	}

	private float _expBonusRate;

	public float EXPBonusRate
	{
		get
		{
			return _expBonusRate;
		}
	}

	private float _hpRestoreBonus;

	public float HPRestoreBonus
	{
		get
		{
			return _hpRestoreBonus;
		}
	}

	private float _hpRestoreBonusRate;

	public float HPRestoreBonusRate
	{
		get
		{
			return _hpRestoreBonusRate;
		}
	}

	/// <summary>
	/// These four are rebuilt by the SpecificSkillChargeBonus and SpecificSkillEffctTimeBonus cases
	/// of ReflashValue; EffectValue1 1 targets the character, 2 the pet.
	/// </summary>
	private float CharaSkillChargeBonus;

	private float CharaSkillTimeBonus;

	private float PetSkillChargeBonus;

	private float PetSkillTimeBonus;

	public string BigCharaObject
	{
		get
		{
			if (currentCharacter != null)
			{
				return currentCharacter.HumanBigmove;
			}
			return string.Empty;
		}
	}

	public string SkillSoundEffectName
	{
		get
		{
			if (currentCharacter != null)
			{
				return "Sound/" + currentCharacter.HumanSkillSound;
			}
			return string.Empty;
		}
	}

	public string[] CharaCastEffect { get; protected set; }
	public string[] CharaAttackEffect { get; protected set; }
	public string[] CharaHitEffect { get; protected set; }

	public string[] PetCastEffect { get; protected set; }
	public string[] PetAttackEffect { get; protected set; }
	public string[] PetHitEffect { get; protected set; }

	public ushort EffectBackgroundID { get; protected set; }

	public System.Action<Skill> SkillTriggerCallback;

	/// <summary>
	/// Swaps the active character in the middle of a run. First it clears the outgoing character's
	/// buffs and fires the relay triggers. Then it rebuilds the character-dependent data and the
	/// combo skill against the current skateboard.
	/// </summary>
	public void ChangeCharacter(Character character)
	{
		List<BuffEffect> list = new List<BuffEffect>();
		// Only buffs from the outgoing character that are not Forever are dropped; RemoveBuff also
		// takes trigger buffs out of triggerBuffs, so they stop listening for triggers.
		foreach (BuffEffect buffEffect in buffs.FindAll((BuffEffect bf) => bf.Source == currentCharacter))
		{
			if (buffEffect.LastType != LastingTypes.Forever)
			{
				list.Add(buffEffect);
			}
		}
		RemoveBuff(list);
		// Every CharacterLife buff is removed here, whatever its source, because UpdateBuff drops
		// that type wholesale.
		UpdateBuff(LastingTypes.CharacterLife, 1f);
		UpdateBuffTrigger(BuffTriggerTypes.TriggerRelay, 1f);
		UpdateBuffTrigger(BuffTriggerTypes.Relay, 1f);
		currentCharacter = character;
		CharaCastEffect = new string[3] { character.HumanWindeffects, character.HumanWatereffects, character.Humanfireeffects };
		CharaAttackEffect = new string[3] { character.HumanWindFlyeffects, character.HumanWaterFlyeffects, character.HumanfireFlyeffects };
		CharaHitEffect = new string[3] { character.HumanWindHiteffects, character.HumanWaterHiteffects, character.HumanfireHiteffects };
		charaSkill = new Skill(character.SkillID, character);
		Speed = currentCharacter.RunSpeed;
		// The old combo skill belonged to the previous character's pairing, so its buffs and its
		// list entry go before a new one is considered.
		if (comboSkill != null)
		{
			RemoveBuffFromSource(comboSkill);
			skills.Remove(comboSkill);
			comboSkill = null;
		}
		if (character.HumanSkateboardID == currentSkateboard.ID)
		{
			comboSkill = new Skill(character.HumanSkateboardSkillID, character);
			if (comboSkill.ID == character.HumanSkateboardSkillID)
			{
				// Same rule as the constructor: a non-Stack combo is applied at once as a passive,
				// and a Stack combo joins the charged list.
				if (comboSkill.SkillContinueType != SkillContinueTypes.Stack)
				{
					SkillTriggered(comboSkill);
				}
				else
				{
					skills.Add(comboSkill);
				}
			}
		}
		ReflashValue(BuffEffectTypes.SpeedBonus);
		ReflashValue(BuffEffectTypes.AttributeBonus);
		ReflashValue(BuffEffectTypes.EXPBonus);
	}

	private Skill petSkill;

	private Skill comboSkill;

	private System.Action<BuffEffect, bool, bool> effectChangeCallBack;

	private Character currentCharacter;

	private Skateboard currentSkateboard;

	private Treasure[] currentTreasure;

	private List<BuffEffect> buffs;

	private List<TriggerBuff> triggerBuffs;

	private List<Skill> skills;

	/// <summary>
	/// Removing first makes registration idempotent, so registering the same delegate twice still
	/// invokes it once.
	/// </summary>
	public void RegeisterEffectChange(System.Action<BuffEffect, bool, bool> callBack)
	{
		effectChangeCallBack -= callBack;
		effectChangeCallBack += callBack;
	}

	public void UnregeisterEffectChange(System.Action<BuffEffect, bool, bool> callBack)
	{
		effectChangeCallBack -= callBack;
	}

	/// <summary>
	/// For Time, buffs first take effect for deltaValue seconds, then every Instance buff is
	/// removed. An Instance buff therefore acts exactly once, on the next Time tick. CharacterLife
	/// and Instance buffs are removed as a whole whenever their type is updated. Any other type is
	/// counted down by deltaValue and removed once IsAvailable turns false.
	/// </summary>
	public void UpdateBuff(LastingTypes type, float deltaValue)
	{
		if (type == LastingTypes.Time)
		{
			RunBuffEffect(deltaValue);
			UpdateBuff(LastingTypes.Instance, 1f);
		}
		// Removal is deferred to after the loop because RemoveBuff modifies the list being
		// enumerated.
		List<BuffEffect> list = null;
		foreach (BuffEffect buff in buffs)
		{
			if (buff.LastType == type)
			{
				if (buff.LastType == LastingTypes.CharacterLife || buff.LastType == LastingTypes.Instance)
				{
					if (list == null)
					{
						list = new List<BuffEffect>();
					}
					list.Add(buff);
				}
				else
				{
					buff.Duration -= deltaValue;
					if (!buff.IsAvailable)
					{
						if (list == null)
						{
							list = new List<BuffEffect>();
						}
						list.Add(buff);
					}
				}
			}
		}
		RemoveBuff(list);
	}

	/// <summary>
	/// The character skill only accumulates charge here and fires through TriggerCharaSkill. Skills
	/// in the list fire on their own as soon as IsReady.
	/// </summary>
	public void UpdateSkillCharge(SkillChargeTypes type, float deltaValue)
	{
		if (charaSkill.ChargeType == type)
		{
			charaSkill.CurrentChargeValue += deltaValue;
		}
		int i = 0;
		while (i < skills.Count)
		{
			if (skills[i].ChargeType == type)
			{
				skills[i].CurrentChargeValue += deltaValue;
				if (skills[i].IsReady)
				{
					SkillTriggered(skills[i]);
					skills[i].ResetCharge();
					// A skill whose SkillChargeValue is zero is treated as one-shot and removed.
					// Skipping i++ keeps the next skill, now shifted into slot i, from being
					// passed over.
					if (Mathf.Approximately(skills[i].SkillChargeValue, 0f))
					{
						skills.RemoveAt(i);
						continue;
					}
				}
			}
			i++;
		}
	}

	/// <summary>
	/// true counts as +1 and false as -1, so state triggers can be switched on and off.
	/// </summary>
	public void UpdateBuffTrigger(BuffTriggerTypes type, bool triggered)
	{
		UpdateBuffTrigger(type, triggered ? 1f : -1f);
	}

	public void UpdateBuffTrigger(BuffTriggerTypes type, float deltaValue)
	{
		foreach (TriggerBuff triggerBuff in triggerBuffs)
		{
			triggerBuff.UpdateTrigger(type, deltaValue);
		}
	}

	/// <summary>
	/// Only Time-lasting buffs whose Source is the same object reference are lengthened.
	/// </summary>
	public void ExtendBuffDuration(object bufferSource, float duration)
	{
		foreach (BuffEffect buffEffect in buffs.FindAll((BuffEffect b) => b.Source == bufferSource && b.LastType == LastingTypes.Time))
		{
			buffEffect.Duration += duration;
		}
	}

	/// <summary>
	/// Iterates a snapshot because the Trigger cases call Gain methods, which add buffs to the live
	/// list. Nothing happens while the game manager has no MainLevelControl.
	/// </summary>
	private void RunBuffEffect(float deltaTime)
	{
		foreach (BuffEffect buff in buffs.ToArray())
		{
			if (buff.IsFunctional && UnitySingleton<GameManager>.Instance.MainLevelControl)
			{
				float valueScale = deltaTime;
				// Instance buffs deliver their full value once, not a per-second share.
				if (buff.LastType == LastingTypes.Instance)
				{
					valueScale = 1f;
				}
				switch (buff.EffectType)
				{
					case BuffEffectTypes.ExtraExp:
						// The amount is rounded up each tick. For example, 2.5 per second at a 0.1
						// s tick gives ceil(0.25) = 1 every tick, not 0.25. A negative product
						// makes Convert.ToUInt32 throw OverflowException.
						UnitySingleton<GameManager>.Instance.MainLevelControl.GainedExp += System.Convert.ToUInt32(Mathf.Ceil(buff.EffectValue2 * valueScale));
						break;
					case BuffEffectTypes.RegenHP:
						// EffectValue1 of 1 means a flat energy gain per second; anything else
						// treats EffectValue2 as a fraction of MaxEnergy. For example, MaxEnergy
						// 100, EffectValue2 0.02 and a 0.5 s tick give +1 energy.
						if (Mathf.Approximately(buff.EffectValue1, 1f))
						{
							UnitySingleton<GameManager>.Instance.MainLevelControl.CurrentEnergy += buff.EffectValue2 * valueScale;
						}
						else
						{
							UnitySingleton<GameManager>.Instance.MainLevelControl.CurrentEnergy += UnitySingleton<GameManager>.Instance.MainLevelControl.MaxEnergy * (buff.EffectValue2 * valueScale);
						}
						break;
					case BuffEffectTypes.ExtraCoin:
						UnitySingleton<GameManager>.Instance.MainLevelControl.CollectedCoins += System.Convert.ToUInt32(Mathf.Ceil(buff.EffectValue2 * valueScale));
						break;
					case BuffEffectTypes.ExtraScore:
						UnitySingleton<GameManager>.Instance.MainLevelControl.CurrentScore += System.Convert.ToUInt32(Mathf.Ceil(buff.EffectValue2 * valueScale));
						break;
					case BuffEffectTypes.TriggerHighSprint:
						GainHighSprint();
						break;
					case BuffEffectTypes.TriggerEnlarge:
						GainEnlarge();
						break;
					case BuffEffectTypes.TriggerTransform:
						GainTrasform();
						break;
					case BuffEffectTypes.TriggerSprint:
						GainSprint();
						break;
					case BuffEffectTypes.TriggerMagnet:
						GainMagnet();
						break;
				}
			}
		}
	}

	/// <summary>
	/// Adds a buff and brings everything that depends on it up to date. A null argument is ignored.
	/// </summary>
	public void AddBuff(BuffEffect buff)
	{
		if (buff == null)
		{
			return;
		}
		// Gaining one of the four power-ups counts one occurrence on its Trigger* counter and
		// switches its state trigger on. Both happen before the new buff is stored, so trigger
		// buffs react to the pickup itself.
		if (!(buff is TriggerBuff))
		{
			switch (buff.EffectType)
			{
				case BuffEffectTypes.Sprint:
					UpdateBuffTrigger(BuffTriggerTypes.TriggerSprint, 1f);
					UpdateBuffTrigger(BuffTriggerTypes.Sprint, true);
					break;
				case BuffEffectTypes.Enlarge:
					UpdateBuffTrigger(BuffTriggerTypes.TriggerEnlarge, 1f);
					UpdateBuffTrigger(BuffTriggerTypes.Enlarge, true);
					break;
				case BuffEffectTypes.Magnet:
					UpdateBuffTrigger(BuffTriggerTypes.TriggerMegnet, 1f);
					UpdateBuffTrigger(BuffTriggerTypes.Megnet, true);
					break;
				case BuffEffectTypes.Transform:
					UpdateBuffTrigger(BuffTriggerTypes.TriggerTransform, 1f);
					UpdateBuffTrigger(BuffTriggerTypes.Transform, true);
					break;
			}
		}
		// An overriding buff replaces all existing non-trigger buffs of its effect type; trigger
		// buffs of that type survive.
		if (buff.Override)
		{
			RemoveBuff(buffs.FindAll((BuffEffect eff) => eff.EffectType == buff.EffectType && !(eff is TriggerBuff)));
		}
		// The list stores what Clone returns, not the argument, so the caller's instance can be
		// reused as a template, for example by skills.
		BuffEffect newBuff = buff.Clone();
		buffs.Add(newBuff);
		if (newBuff is TriggerBuff)
		{
			TriggerBuff triggerBuff = newBuff as TriggerBuff;
			triggerBuffs.Add(newBuff as TriggerBuff);
			triggerBuff.RegeisterEffectTriggeredCallBack(BuffEffectTriggered);
			// Condition triggers are seeded with the current equipment so they can fire at once if
			// they match the skateboard or any treasure.
			switch (triggerBuff.TriggerType)
			{
				case BuffTriggerTypes.UsingSkateBoard:
					triggerBuff.UpdateTrigger(BuffTriggerTypes.UsingSkateBoard, currentSkateboard.ID);
					break;
				case BuffTriggerTypes.UsingTreasure:
					{
						foreach (Treasure treasure in currentTreasure)
						{
							if (treasure != null)
							{
								triggerBuff.UpdateTrigger(BuffTriggerTypes.UsingTreasure, treasure.ID);
							}
						}
						break;
					}
			}
		}
		ReflashValue(newBuff.EffectType);
		// Listeners get (buff, added, still present) and are told nothing about trigger buffs
		// being added.
		if (effectChangeCallBack != null && !(newBuff is TriggerBuff))
		{
			effectChangeCallBack(newBuff, true, true);
		}
	}

	/// <summary>
	/// With removeAll every buff of the type goes, trigger buffs included. Otherwise only the first
	/// non-trigger buff, or the first functional trigger buff, of that type is removed.
	/// </summary>
	public void RemoveBuff(BuffEffectTypes buffType, bool removeAll)
	{
		List<BuffEffect> list;
		if (removeAll)
		{
			list = buffs.FindAll((BuffEffect eff) => eff.EffectType == buffType);
		}
		else
		{
			list = new List<BuffEffect>();
			BuffEffect buffEffect = buffs.Find((BuffEffect eff) => eff.EffectType == buffType && (!(eff is TriggerBuff) || (eff as TriggerBuff).IsFunctional));
			if (buffEffect != null)
			{
				list.Add(buffEffect);
			}
		}
		RemoveBuff(list);
	}

	public void RemoveBuffFromSource(object source)
	{
		List<BuffEffect> list = buffs.FindAll((BuffEffect eff) => eff.Source == source);
		RemoveBuff(list);
	}

	/// <summary>
	/// The order matters: first remove from both lists, then switch off the state triggers of types
	/// left with no functional buff, then refresh the aggregates, and only then notify listeners.
	/// That way listeners already see the recalculated values.
	/// </summary>
	private void RemoveBuff(List<BuffEffect> buffList)
	{
		if (buffList == null)
		{
			return;
		}
		List<BuffEffectTypes> list = new List<BuffEffectTypes>();
		foreach (BuffEffect buff in buffList)
		{
			buffs.Remove(buff);
			if (buff is TriggerBuff)
			{
				triggerBuffs.Remove(buff as TriggerBuff);
			}
			if (!list.Contains(buff.EffectType))
			{
				list.Add(buff.EffectType);
			}
		}
		foreach (BuffEffectTypes effectType in list)
		{
			if (!HasBuff(effectType))
			{
				switch (effectType)
				{
					case BuffEffectTypes.Sprint:
						UpdateBuffTrigger(BuffTriggerTypes.Sprint, false);
						break;
					case BuffEffectTypes.Enlarge:
						UpdateBuffTrigger(BuffTriggerTypes.Enlarge, false);
						break;
					case BuffEffectTypes.Magnet:
						UpdateBuffTrigger(BuffTriggerTypes.Megnet, false);
						break;
					case BuffEffectTypes.Transform:
						UpdateBuffTrigger(BuffTriggerTypes.Transform, false);
						break;
				}
			}
			ReflashValue(effectType);
		}
		foreach (BuffEffect item in buffList)
		{
			if (effectChangeCallBack != null)
			{
				effectChangeCallBack(item, false, HasBuff(item.EffectType));
			}
		}
	}

	/// <summary>
	/// Non-functional buffs, such as trigger buffs that have not fired, do not count.
	/// </summary>
	public bool HasBuff(BuffEffectTypes type)
	{
		return buffs.Find((BuffEffect eff) => eff.EffectType == type && eff.IsFunctional) != null;
	}

	/// <summary>
	/// Recomputes the derived values for one effect type from scratch out of all functional buffs
	/// of that type. It never adjusts them incrementally, so adding and removing a buff always
	/// gives a consistent result. Types with no case here are not aggregated.
	/// </summary>
	private void ReflashValue(BuffEffectTypes effectType)
	{
		switch (effectType)
		{
			case BuffEffectTypes.SpeedBonus:
			case BuffEffectTypes.Sprint:
			case BuffEffectTypes.HighSprint:
				{
					List<BuffEffect> list = buffs.FindAll(delegate(BuffEffect bf)
					{
						return (bf.EffectType == BuffEffectTypes.Sprint || bf.EffectType == BuffEffectTypes.HighSprint || bf.EffectType == BuffEffectTypes.SpeedBonus) && bf.IsFunctional;
					});
					// Sprint adds EffectValue1 flat. HighSprint and SpeedBonus add EffectValue2
					// flat when EffectValue1 is 1, and otherwise add it to a multiplier applied
					// after all flat terms. For example, RunSpeed 10 with a sprint of 2 and a rate
					// bonus of 0.1 gives (10 + 2) * 1.1 = 13.2.
					if (currentCharacter != null)
					{
						Speed = currentCharacter.RunSpeed;
					}
					else
					{
						Speed = 0f;
					}

					float speedRate = 1f;
					foreach (BuffEffect item in list)
					{
						switch (item.EffectType)
						{
							case BuffEffectTypes.Sprint:
								Speed += item.EffectValue1;
								continue;
						}
						if (Mathf.Approximately(item.EffectValue1, 1f))
						{
							Speed += item.EffectValue2;
						}
						else
						{
							speedRate += item.EffectValue2;
						}
					}
					Speed *= speedRate;
					break;
				}
			case BuffEffectTypes.ItemTimeBonus:
				{
					StrengthenItemTimeBonus = 0f;
					StrengthenItemTimeRateBonus = 0f;
					foreach (BuffEffect buff in buffs)
					{
						if (buff.EffectType != BuffEffectTypes.ItemTimeBonus || !buff.IsFunctional)
						{
							continue;
						}
						// Throughout ReflashValue, EffectValue1 selects the slot (1 flat, 2 rate)
						// and EffectValue2 carries the amount. Buffs with any other EffectValue1
						// are ignored.
						if (Mathf.Approximately(buff.EffectValue1, 1f))
						{
							StrengthenItemTimeBonus += buff.EffectValue2;
						}
						else if (Mathf.Approximately(buff.EffectValue1, 2f))
						{
							StrengthenItemTimeRateBonus += buff.EffectValue2;
						}
					}
					break;
				}
			case BuffEffectTypes.ReviveHP:
				ReflashBonus(ref _reviveHP, ref _reviveHPRate, effectType);
				if (Mathf.Approximately(_reviveHP, 0f) && Mathf.Approximately(_reviveHPRate, 0f))
				{
					_reviveHPRate = GameSetting.RelayEnergyRate;
				}
				break;
			case BuffEffectTypes.ReviveTimes:
				ReflashValue_Value1(ref _reviveTimes, effectType);
				break;
			case BuffEffectTypes.DamageReduce:
				ReflashBonus(ref _damageReduce, ref _damageReduceRate, effectType);
				break;
			case BuffEffectTypes.DamageDodge:
				ReflashValue_Value1(ref _damageEvadeRate, effectType);
				break;
			case BuffEffectTypes.DestroyObstacle:
				ReflashValue_Value1(ref _destroyObstacle, effectType);
				break;
			case BuffEffectTypes.ReduceHPCost:
				ReflashBonus(ref _hpCostReduce, ref _hpCostReduceRate, effectType);
				break;
			case BuffEffectTypes.ScoreBonus:
				ReflashBonus(ref _scoreBonus, ref _scoreBonusRate, effectType);
				break;
			case BuffEffectTypes.CoinBonus:
				ReflashBonus(ref _coinBonus, ref _coinBonusRate, effectType);
				break;
			case BuffEffectTypes.EXPBonus:
				ReflashBonus(ref _expBonus, ref _expBonusRate, effectType);
				if (currentCharacter != null)
				{
					// The character's Exp stat is added to the EXP rate on top of the buffs.
					_expBonusRate += currentCharacter.Exp;
				}
				break;
			case BuffEffectTypes.RegenBonus:
				ReflashBonus(ref _hpRestoreBonus, ref _hpRestoreBonusRate, effectType);
				break;
			case BuffEffectTypes.SpecificSkillChargeBonus:
				{
					CharaSkillChargeBonus = 0f;
					PetSkillChargeBonus = 0f;
					foreach (BuffEffect buff in buffs)
					{
						if (buff.EffectType != BuffEffectTypes.SpecificSkillChargeBonus || !buff.IsFunctional)
						{
							continue;
						}
						if (Mathf.Approximately(buff.EffectValue1, 1f))
						{
							CharaSkillChargeBonus += buff.EffectValue2;
						}
						else if (Mathf.Approximately(buff.EffectValue1, 2f))
						{
							PetSkillChargeBonus += buff.EffectValue2;
						}
					}
					break;
				}
			case BuffEffectTypes.SpecificSkillEffctTimeBonus:
				{
					CharaSkillTimeBonus = 0f;
					PetSkillTimeBonus = 0f;
					foreach (BuffEffect buff in buffs)
					{
						if (buff.EffectType != BuffEffectTypes.SpecificSkillEffctTimeBonus || !buff.IsFunctional)
						{
							continue;
						}
						if (Mathf.Approximately(buff.EffectValue1, 1f))
						{
							CharaSkillTimeBonus += buff.EffectValue2;
						}
						else if (Mathf.Approximately(buff.EffectValue1, 2f))
						{
							PetSkillTimeBonus += buff.EffectValue2;
						}
					}
					break;
				}
			case BuffEffectTypes.Enlarge:
				{
					// Size starts at 1 and each functional Enlarge buff adds its EffectValue1; for
					// example, one buff of 1 gives a size of 2.
					SizeChangeValue = 1f;
					foreach (BuffEffect buff in buffs)
					{
						if (buff.EffectType == BuffEffectTypes.Enlarge && buff.IsFunctional)
						{
							SizeChangeValue += buff.EffectValue1;
						}
					}
					break;
				}
			case BuffEffectTypes.AttributeBonus:
				{
					// Reset to the character's base Energy and Def; EffectValue1 1, 2 and 3 then
					// add to HP, attack and defence, with attack and defence rounded per buff.
					HP = currentCharacter.Energy;
					atkBonus = 0;
					Def = currentCharacter.Def;
					foreach (BuffEffect buff in buffs)
					{
						if (buff.EffectType != BuffEffectTypes.AttributeBonus || !buff.IsFunctional)
						{
							continue;
						}
						if (Mathf.Approximately(buff.EffectValue1, 1f))
						{
							HP += buff.EffectValue2;
						}
						else if (Mathf.Approximately(buff.EffectValue1, 2f))
						{
							atkBonus += Mathf.RoundToInt(buff.EffectValue2);
						}
						else if (Mathf.Approximately(buff.EffectValue1, 3f))
						{
							Def += Mathf.RoundToInt(buff.EffectValue2);
						}
					}
					break;
				}
			case BuffEffectTypes.CharaEleBonus:
				{
					_charaEleBonus[0] = _charaEleBonus[1] = _charaEleBonus[2] = 0f;
					int slot;
					foreach (BuffEffect buff in buffs)
					{
						if (buff.EffectType != BuffEffectTypes.CharaEleBonus || !buff.IsFunctional)
						{
							continue;
						}
						// EffectValue1 of 1 to 3 selects index 0 to 2; for example, 2 goes to
						// index 1. Slots that HelpTools.ArrayBoundCheck rejects are skipped.
						slot = (int)buff.EffectValue1 - 1;
						if (HelpTools.ArrayBoundCheck(_charaEleBonus, slot))
						{
							_charaEleBonus[slot] += buff.EffectValue2;
						}
					}
					break;
				}
			case BuffEffectTypes.PetEleBonus:
				{
					_petEleBonus[0] = _petEleBonus[1] = _petEleBonus[2] = 0f;
					int slot;
					foreach (BuffEffect buff in buffs)
					{
						if (buff.EffectType != BuffEffectTypes.PetEleBonus || !buff.IsFunctional)
						{
							continue;
						}
						slot = (int)buff.EffectValue1 - 1;
						if (HelpTools.ArrayBoundCheck(_petEleBonus, slot))
						{
							_petEleBonus[slot] += buff.EffectValue2;
						}
					}
					break;
				}
			case BuffEffectTypes.Magnet:
				ReflashValue_Value1(ref _currentMegnetRange, BuffEffectTypes.Magnet);
				break;
			case BuffEffectTypes.SpecileBackground:
				{
					// The first functional buff in list order wins. With none, EffectBackgroundID
					// keeps its previous value.
					foreach (BuffEffect buff in buffs)
					{
						if (buff.EffectType == BuffEffectTypes.SpecileBackground && buff.IsFunctional)
						{
							EffectBackgroundID = (ushort)buff.EffectValue1;
							break;
						}
					}
					break;
				}
		}
	}

	/// <summary>
	/// Integer variant: each flat amount is rounded on its own, so two buffs of 1.4 sum to 2, not
	/// 3.
	/// </summary>
	private void ReflashBonus(ref int bonus, ref float bonusRate, BuffEffectTypes effectType)
	{
		bonus = 0;
		bonusRate = 0f;
		foreach (BuffEffect buff in buffs)
		{
			if (buff.EffectType != effectType || !buff.IsFunctional)
			{
				continue;
			}
			if (Mathf.Approximately(buff.EffectValue1, 1f))
			{
				bonus += Mathf.RoundToInt(buff.EffectValue2);
			}
			else if (Mathf.Approximately(buff.EffectValue1, 2f))
			{
				bonusRate += buff.EffectValue2;
			}
		}
	}

	private void ReflashBonus(ref float bonus, ref float bonusRate, BuffEffectTypes effectType)
	{
		bonus = 0f;
		bonusRate = 0f;
		foreach (BuffEffect buff in buffs)
		{
			if (buff.EffectType != effectType || !buff.IsFunctional)
			{
				continue;
			}
			if (Mathf.Approximately(buff.EffectValue1, 1f))
			{
				bonus += buff.EffectValue2;
			}
			else if (Mathf.Approximately(buff.EffectValue1, 2f))
			{
				bonusRate += buff.EffectValue2;
			}
		}
	}

	/// <summary>
	/// Sums EffectValue2, rounded per buff, only from functional buffs of the type whose
	/// EffectValue1 is 1.
	/// </summary>
	private void ReflashValue(ref int bonus, BuffEffectTypes effectType)
	{
		bonus = 0;
		foreach (BuffEffect buff in buffs)
		{
			if (buff.EffectType == effectType && buff.IsFunctional && Mathf.Approximately(buff.EffectValue1, 1f))
			{
				bonus += Mathf.RoundToInt(buff.EffectValue2);
			}
		}
	}

	/// <summary>
	/// Sums EffectValue1 itself, rounded per buff, for stats that are a single number such as
	/// revive count.
	/// </summary>
	private void ReflashValue_Value1(ref int bonus, BuffEffectTypes effectType)
	{
		bonus = 0;
		foreach (BuffEffect buff in buffs)
		{
			if (buff.EffectType == effectType && buff.IsFunctional)
			{
				bonus += Mathf.RoundToInt(buff.EffectValue1);
			}
		}
	}

	private void ReflashValue_Value1(ref float bonus, BuffEffectTypes effectType)
	{
		bonus = 0f;
		foreach (BuffEffect buff in buffs)
		{
			if (buff.EffectType == effectType && buff.IsFunctional)
			{
				bonus += buff.EffectValue1;
			}
		}
	}

	/// <summary>
	/// Called by a trigger buff when its condition is met. For event-style triggers it adds a new
	/// plain buff with the trigger's values, its TriggeredEffectLastingType and its baseDuration.
	/// For other triggers the trigger buff itself now counts, so only the aggregate is refreshed.
	/// </summary>
	private void BuffEffectTriggered(TriggerBuff buff)
	{
		switch (buff.TriggerType)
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
				AddBuff(new BuffEffect(buff.Source, buff.EffectType, buff.Override, buff.EffectValue1, buff.EffectValue2, buff.TriggeredEffectLastingType, buff.baseDuration));
				break;
			default:
				ReflashValue(buff.EffectType);
				break;
		}
	}

	/// <summary>
	/// Manual activation of the character skill. Nothing happens until its charge is ready, and the
	/// charge is reset after the buffs are applied.
	/// </summary>
	public void TriggerCharaSkill()
	{
		if (charaSkill.IsReady)
		{
			AudioController.PlaySE(ResourceCenter.Load(SkillSoundEffectName) as AudioClip);
			SkillTriggered(charaSkill);
			charaSkill.ResetCharge();
			if (UnitySingleton<TutorialManager>.Instance.IsInTutorial)
			{
				// During the tutorial, using the skill at this step advances the tutorial.
				if (UnitySingleton<TutorialManager>.Instance.CurrentState.StateName == "TutorialStep_26")
				{
					UnitySingleton<TutorialManager>.Instance.NextStep();
				}
			}
		}
	}

	public bool IsCharaSkillReady()
	{
		if (charaSkill != null)
		{
			return charaSkill.IsReady;
		}
		return false;
	}

	private void SkillTriggered(Skill skill)
	{
		if (skill.SkillMoveType2 != 2 || skill.SkillMoveType2 != 3)
		{
			foreach (BuffEffect item in skill.GetBuffEffect())
			{
				AddBuff(item);
			}
		}
		// Listeners are told after the skill's buffs have already been added.
		if (SkillTriggerCallback != null)
		{
			SkillTriggerCallback(skill);
		}
	}

	/// <summary>
	/// Duration is (base + item bonus + general strengthen bonus) * (1 + item rate + strengthen
	/// rate). For example, base 5, bonus 1, strengthen 0.5 and rate 0.2 give 6.5 * 1.2 = 7.8
	/// seconds.
	/// </summary>
	public void GainSprint()
	{
		AddBuff(new BuffEffect(null, BuffEffectTypes.Sprint, "SprintFire", true, 2f, 1f, LastingTypes.Time, (GameSetting.SprintBaseTimeDuration + SprintItemTimeBonus + StrengthenItemTimeBonus) * (1f + SprintItemTimeRateBonus + StrengthenItemTimeRateBonus)));
	}

	public void GainHighSprint()
	{
		// High sprint lasts a number of stages, not seconds, and adds a stage-long magnet.
		AddBuff(new BuffEffect(null, BuffEffectTypes.HighSprint, "HighSprintFire", true, GameSetting.HighSprintSpeedBonus, 2f, LastingTypes.Stage, GameSetting.HighSprintBaseStageDuration));
		AddBuff(new BuffEffect(null, BuffEffectTypes.Magnet, "eff_magnet", true, 20f, 1f, LastingTypes.Stage, GameSetting.HighSprintBaseStageDuration));
	}

	public void GainMagnet()
	{
		AddBuff(new BuffEffect(null, BuffEffectTypes.Magnet, "eff_magnet", true, 5f, 1f, LastingTypes.Time, (GameSetting.MagnetBaseTimeDuration + MagnetItemTimeBonus + StrengthenItemTimeBonus) * (1f + MagnetItemTimeRateBonus + StrengthenItemTimeRateBonus)));
	}

	public void GainEnlarge()
	{
		AddBuff(new BuffEffect(null, BuffEffectTypes.Enlarge, true, 1f, 0f, LastingTypes.Time, (GameSetting.EnlargeBaseTimeDuration + EnlargeItemTimeBonus + StrengthenItemTimeBonus) * (1f + EnlargeItemTimeRateBonus + StrengthenItemTimeRateBonus)));
	}

	public void GainTrasform()
	{
		// Sourced from the current character, so ChangeCharacter removes this buff unless its
		// lasting type is Forever.
		AddBuff(new BuffEffect(currentCharacter, BuffEffectTypes.Transform, true, 0f, 0f, LastingTypes.Time, (GameSetting.TransformBaseTimeDuration + TransformTimeBonus + StrengthenItemTimeBonus) * (1f + TransformTimeRateBonus + StrengthenItemTimeRateBonus)));
	}

	/// <summary>
	/// Checks are made in priority order: sprint destroys the obstacle, enlarge knocks it away,
	/// then a dodge roll, then a destroy roll. Only when all of these fail is damage applied,
	/// reduced flat first and then by rate. For example, 10 damage, reduce 2 and rate 0.25 give (10
	/// - 2) * 0.75 = 6.
	/// </summary>
	public BumpedResultType Bumped(ref float damage)
	{
		if (buffs.Find(IsSprint) != null)
		{
			damage = 0f;
			return BumpedResultType.Destroy;
		}
		if (buffs.Find(IsEnlarge) != null)
		{
			damage = 0f;
			return BumpedResultType.BumpAway;
		}
		// Random.value lies in [0, 1], so the rate acts as a probability.
		if (DamageEvadeRate > Random.value)
		{
			damage = 0f;
			return BumpedResultType.Ignore;
		}
		if (DestroyObstacle > Random.value)
		{
			damage = 0f;
			return BumpedResultType.Destroy;
		}
		damage = (damage - DamageReduce) * (1f - DamageReduceRate);
		return BumpedResultType.Damage;
	}

	/// <summary>
	/// HighSprint also counts as sprint for collisions.
	/// </summary>
	private bool IsSprint(BuffEffect buff)
	{
		return buff.IsFunctional && (buff.EffectType == BuffEffectTypes.Sprint || buff.EffectType == BuffEffectTypes.HighSprint);
	}

	private bool IsEnlarge(BuffEffect buff)
	{
		return buff.IsFunctional && buff.EffectType == BuffEffectTypes.Enlarge;
	}
}
