/*
 * Runs a single level: Start loads the ability and level tables, builds the shared player
 * attribute object with any chosen item buffs, sets starting energy and prepares the camera,
 * effect pool, big-character root and helper objects. Each Update spawns the next enemy when none
 * exists, drains energy, updates progress, runs any pending per-frame routine (relay wait or
 * revive) and adds distance score. Items and orbs feed coins, score and pet or character attacks,
 * and projectile hits turn into damage against the current enemy, clearing it on a kill so a new
 * one can spawn. Death leads to a revive, a timed relay window, or LeaveStage, which caches
 * results in PlayerPrefs and changes scene after a delay. Other objects observe coin, score,
 * energy ratio, progress and enemy changes through the Oberver* registration methods.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SpeedRunning.Character;
using SpeedRunning.Skill;
using SpeedRunning.Config;
using SpeedRunning.Skateboard;

/// <summary>
/// 控制关卡中玩家控制器
/// 包含: 金币, 距离, 能量等
/// 玩家生成
/// </summary>
public class LevelControl : MonoBehaviour
{
	/// <summary>
	/// Values passed to GainObject; the three balloon sizes are handled identically there, and the
	/// int values are fixed so they can be stored or sent as numbers.
	/// </summary>
	public enum CollectionTypes : int
	{
		Coin = 0,
		Coin_Special = 1,
		Balloon = 2,
		Balloon_Medium = 3,
		Balloon_Large = 4,
		SkillDurationExtend = 5,
		Score = 6,
	}
	
	/// <summary>
	/// Player and PlayerControl are swapped for the relay character in IniRelayCharacter, so other
	/// code should read them when it needs them rather than keep its own copy.
	/// </summary>
	public GameObject Player;
	public PlayerControl PlayerControl;
	
	/// <summary>
	/// The same object is handed to PlayerControl in Start and again on relay, so buffs, character
	/// changes and skill triggers applied here are seen by the player control as well.
	/// </summary>
	private PlayerAttribute mainAttribute;		//玩家实际运算属性
	
	const string DEAD_SOUND_EFFECT = "Sound/se_dead";
	
	/// <summary>
	/// Set by LeaveStage through HasFinished and cleared again by UseRelay and Revive; PlayerDead
	/// does nothing while it is true, and CheckBigEffect will not show the big character.
	/// </summary>
	private bool finished;
	
	private UIManager _uiManager;

	private System.Action<object> coinChangeCallBack;		//角色身上金币发送消息的事件
	private uint collectedCoins = 0;		//角色身上金币值
	public float GainedExp;			//角色获得经验

	private System.Action<object> energyChangeCallBack;		//HP发生改变后发送消息的事件
	/// <summary>
	/// Computed once in Start; the relay character does not recompute it, so the CurrentEnergy
	/// clamp keeps using this value for the rest of the run.
	/// </summary>
	private float maxEnergy;								//HP最大值
	[SerializeField]
	private float currentEnergy;							//当前HP

	private System.Action<object> scoreChangeCallBack;		//分数发生改变后发送消息的事件
	private uint currentScore = 0;							//角色当前分数

	private System.Action<object> levelProgressCallBack;	//关卡进度发生改变后发送消息的事件
	private float _levelProgress;							//关卡进度（范围0-1） 1为已完成

	private CameraControl m_LevelCamera;					//辅助摄像机
	
	

	/// <summary>
	/// 角色身上金币
	/// </summary>
	public uint CollectedCoins
	{
		get
		{
			return collectedCoins;
		}
		// Every assignment, including the += in GainObject, notifies the coin listener with the
		// new total and, while the tutorial sits on TutorialStep_5, moves the tutorial on one
		// step.
		set
		{
			collectedCoins = value;
			if (coinChangeCallBack != null)
			{
				coinChangeCallBack(collectedCoins);				//发送事件触发后,告知监听者属性已发送改变
			}
			if (UnitySingleton<TutorialManager>.Instance.IsInTutorial && UnitySingleton<TutorialManager>.Instance.CurrentState.StateName == "TutorialStep_5")
			{
				UnitySingleton<TutorialManager>.Instance.NextStep();
			}
		}
	}
	
	/// <summary>
	/// 角色HP最大值
	/// </summary>
	public float MaxEnergy
	{
		get
		{
			return maxEnergy;
		}
	}
	
	/// <summary>
	/// 角色当前HP
	/// </summary>
	public float CurrentEnergy
	{
		get
		{
			return currentEnergy;
		}
		set
		{
			// Only the upper bound is clamped, so energy can go negative. Example: maxEnergy 180
			// and value 200 store 180, and listeners receive the ratio 1.0.
			currentEnergy =  Mathf.Min(value, maxEnergy);
			if (energyChangeCallBack != null) 
			{
				energyChangeCallBack(currentEnergy / maxEnergy);				//发送事件触发后,告知监听者属性已发送改变
			}
			// Any assignment that leaves energy at or below zero, whether from the drain in Update
			// or from a pickup, goes through PlayerDead.
			if (currentEnergy <= 0)
			{
				PlayerDead();
			}
		}
	}
	
	/// <summary>
	/// Strictly positive, whereas the drain in Update still runs when energy is exactly zero.
	/// </summary>
	public bool IsAlive
	{
		get{
			return currentEnergy > 0;
		}
	}
	
	/// <summary>
	/// 游戏是否已经结束
	/// </summary>
	public bool IsFinished
	{
		get
		{
			return finished;
		}
	}
	
	/// <summary>
	/// 角色分数
	/// </summary>
	public uint CurrentScore
	{
		get
		{
			return currentScore;
		}
		// The score is unsigned; callers add truncated float values, and each assignment notifies
		// the score listener.
		set
		{
			currentScore = value;
			if (scoreChangeCallBack != null)
			{
				scoreChangeCallBack(currentScore);				//发送事件触发后,告知监听者属性已发送改变
			}
		}
	}
	
	/// <summary>
	/// 当前关卡进度
	/// </summary>
	public float LevelProgress
	{
		get
		{
			return _levelProgress;
		}
		set
		{
			_levelProgress = value;
			if (levelProgressCallBack != null)
			{
				levelProgressCallBack(_levelProgress);				//发送事件触发后,告知监听者属性已发送改变
			}
		}
	}
	
	public CameraControl LevelCamera
	{
		get{
			return m_LevelCamera;
		}
	}
	
	/// <summary>
	/// The three ability rows and the level row are replaced in Start by table lookups; the default
	/// instances only exist until then.
	/// </summary>
	private AbilityData abilityHP = new AbilityData();
	
	private AbilityData abilityBalloon = new AbilityData();
	
	private AbilityData abilityCoin = new AbilityData();
	
	private LVData currentLVData = new LVData();
	
	#region 敌人数据
	private System.Action<object> enemyChangeCallBack;
	
	public GameObject Enemy{get; protected set;}
	
	NPCControl EnemyControl;
	
	/// <summary>
	/// Index into EnemyList, clamped in Update so the last entry repeats once the list runs out.
	/// Example: with 4 entries and a counter of 6, index 3 is used.
	/// </summary>
	int EnemyCounter = 0;									//召唤敌人计数器

	public NPC npc{get; protected set;}						//当前敌人数据

	/// <summary>
	/// Counts spawns since the last background change; when an enemy dies with this equal to
	/// GameSetting.EnemyGroup, the background advances and the counter resets.
	/// </summary>
	int backGroundChangeCounter = 0;
	
	/// <summary>
	/// Filled in Start with every MobDebut row, in the order the table returns them.
	/// </summary>
	List<MobDebut> EnemyList = new List<MobDebut>();		//所有该出现的敌人列表
	
	/// <summary>
	/// Time.time after which Update may spawn the next enemy; set in Start and again on each kill.
	/// </summary>
	float SpawnTime = 0;
	
	public float SpawnDelay = 0;
	
	/// <summary>
	/// Grows by one for each balloon or basic orb gained while an enemy exists; comboBonus is
	/// comboCounter × 0.001, so the 50th gives 0.05, which adds 5% of attack to each later hit.
	/// </summary>
	int comboCounter = 0;								//宠物连击计数器

	float comboBonus = 0;							//宠物连击额外伤害加成比例
	#endregion
	
	/// <summary>
	/// Created in Start; LoadEffect builds new instances on demand and tags them with their prefab
	/// name, which the pool uses to look them up.
	/// </summary>
	public GameObjectPool EffectPool{get; protected set;}

	/// <summary>
	/// Player x at the end of the previous frame, used for the per-frame distance score.
	/// </summary>
	private float lastDistance;
	
	private GameObject Mask;						//遮罩层

	/// <summary>
	/// Parented to the camera in Start so the big character stays fixed on screen.
	/// </summary>
	private GameObject bigCharaRoot;			//大角色们root
	private GameObject bigCharaGO;				//大角色
	/// <summary>
	/// Camera-local point where big attack projectiles stop, computed in Start just past the right
	/// edge of the screen.
	/// </summary>
	private Vector3 bigEffectEndLoaclPos = Vector3.zero;
	private Animator bigCharaAnim;				//大角色归animator
	/// <summary>
	/// Elements 1 to 3 waiting for the big character's attack animation; each "hit" animation event
	/// dequeues one.
	/// </summary>
	private Queue<int> bigEffectQueue = new Queue<int>();	//大元素攻击队列

	/// <summary>
	/// Camera-child floor collider, switched on and off through TriggerInfinityFloor.
	/// </summary>
	private GameObject InfinityFloor;
	private GameObject SkillEffectBackground;
	/// <summary>
	/// Keyed by buff.EffectGameObject; each entry records which buffs currently need that object
	/// shown.
	/// </summary>
	private Dictionary<string, EffectInfo<SkillObject>> SkillEffectObjects = new Dictionary<string, EffectInfo<SkillObject>>();
	private GameObject HighSpeedEffect;

	/// <summary>
	/// Layer mask that contains only the enemy layer bit, used by the hit linecast.
	/// </summary>
	int enemyMask = 1 << LayerConst.ENEMY_LAYER;
	/// <summary>
	/// A single-slot buffer reused by LinecastNonAlloc, so only the first enemy hit along the line
	/// is kept.
	/// </summary>
	RaycastHit2D[] hit = new RaycastHit2D[1];

	bool isSlidePressed;

	/// <summary>
	/// Multicast delegate of extra per-frame routines invoked from Update; WaitingRelay,
	/// ReviveDelay and ReviveUpdate add and remove themselves on it.
	/// </summary>
	System.Action updateFunction;

	#region waiting for relay

	/// <summary>
	/// PlayerDead sets this to 5 seconds, and WaitingRelay counts it down.
	/// </summary>
	[SerializeField]
	private float waitingRelayDuration = 0;		//交接时候，允许搓板1秒消失时间
	/// <summary>
	/// Each of these can become true at most once per run, and both are written into the cached
	/// results.
	/// </summary>
	private bool useBoost = false;				//是否使用過加速
	private bool useRelay = false;				//是否使用过交接
	
	#endregion

	/// <summary>
	/// Number of revives used so far, compared with mainAttribute.ReviveTimes in PlayerDead.
	/// </summary>
	float ReviveTimes;							//復活次數計數
	/// <summary>
	/// Reused as the revive countdown: 0.5 s before the revive animation, then 1 s while energy
	/// refills.
	/// </summary>
	float ReviveEffectTime = 1;					//復活動畫總時間
	float ReviveHP;								//復活之後HP


	void Start()
	{
		//界面管理器,本关卡起始界面为关卡界面
		_uiManager = UnitySingleton<UIManager>.Instance;
		// The level UI shown here is hidden again in OnDestroy.
		_uiManager.ShowUI(UIType.Level);
		finished = false;
		
		// Ability rows are picked by the bonus levels stored in GameManager; the as casts give
		// null if the row has another type.
		abilityHP = DataTableManager.GetData(EnumDataTables.Ability, GameConfig.GetHPAbilityID(UnitySingleton<GameManager>.Instance.HpBonusLevel)) as AbilityData;
		
		abilityBalloon = DataTableManager.GetData(EnumDataTables.Ability, GameConfig.GetScoreAbilityID(UnitySingleton<GameManager>.Instance.BallonBonusLevel)) as AbilityData;
		
		abilityCoin = DataTableManager.GetData(EnumDataTables.Ability, GameConfig.GetMoneyAbilityID(UnitySingleton<GameManager>.Instance.CoinBonusLevel)) as AbilityData;
		
		// The level row supplies the HP multiplier, the base coin value and the exp gained per
		// second that are used below.
		currentLVData = DataTableManager.GetData(EnumDataTables.LV, UnitySingleton<GameManager>.Instance.Level) as LVData;
		
		//初始化玩家
		PlayerControl = PlayerControlGenerater.GetCurrentPlayer();
		Player = PlayerControl.gameObject;

		//初始化玩家属性
		mainAttribute = new PlayerAttribute(UnitySingleton<GameManager>.Instance.CurrentCharacter, UnitySingleton<GameManager>.Instance.CurrentSkateboard, UnitySingleton<GameManager>.Instance.GetCurrentEquipedTreasures());
		// Skill triggers from the attribute object come back to PlaySkillEffect.
		mainAttribute.SkillTriggerCallback = PlaySkillEffect;

		//action 0 > 0% HP
		if (UnitySingleton<GameManager>.Instance.GetItemUsing(0))
		{
			mainAttribute.AddBuff(new BuffEffect(null, BuffEffectTypes.RegenBonus, false, 1, GameSetting.HPBonusItemValue, LastingTypes.Forever, 0f));
		}
		//action 1 > 0s TIME
		if (UnitySingleton<GameManager>.Instance.GetItemUsing(1))
		{
			mainAttribute.AddBuff(new BuffEffect(null, BuffEffectTypes.ItemTimeBonus, false, 2, GameSetting.TimeBonusItemValue, LastingTypes.Forever, 0f));
		}
		//action 2 > +0% Money
		if (UnitySingleton<GameManager>.Instance.GetItemUsing(2))
		{
			mainAttribute.AddBuff(new BuffEffect(null, BuffEffectTypes.CoinBonus, false, 2, GameSetting.EXPBonusItemValue, LastingTypes.Forever, 0f));
		}
		
		//保存属性设定玩家
		PlayerControl.Attribute = mainAttribute;

		//让玩家往前进
		PlayerControl.StartRunning();

		//绑定摄像机，让摄像机能够跟随角色
		m_LevelCamera = Camera.main.camera.GetComponent<CameraControl>();
		m_LevelCamera.Target = Player.transform;


		//初始化角色能量（HP），使用获得的属性数据
		maxEnergy = (mainAttribute.HP + abilityHP.AbilityValue01) * (1 + currentLVData.PlayerLvHp);
		
		//action 0 > 0% HP
		if (UnitySingleton<GameManager>.Instance.GetItemUsing(0))
		{
			maxEnergy += GameSetting.HPBonusItemValue;
		}
		
		// Assigned through the property so energy listeners receive the starting ratio of 1.
		CurrentEnergy = maxEnergy;
		
		
		
		
		// The sprint hint follows the same rules as UseBoost: during the tutorial it needs no
		// item, otherwise item 3 must be in use.
		if (UnitySingleton<TutorialManager>.Instance.IsInTutorial)
		{
			if (!useBoost)
			{
				LevelUIControl.ShowHighSprintHint(3);
			}
		}else
		{
			if (!useBoost && UnitySingleton<GameManager>.Instance.GetItemUsing(3))
			{
				LevelUIControl.ShowHighSprintHint(3);
			}	
		}


		//启动随机生成敌人
		SpawnTime = Time.time + SpawnDelay;
		//生成该关卡有的敌人id列表
		EnemyList = new List<MobDebut>();
		// Only rows that really are MobDebut are kept, in table order.
		foreach(var md in DataTableManager.GetAllDataOfOneType(EnumDataTables.MobDebut))
		{
			if (md is MobDebut)
			{
				EnemyList.Add(md as MobDebut);
			}
		}
		
		//编辑出所有特效，准备就绪使用
		EffectPool = base.gameObject.AddComponent<GameObjectPool>();
		EffectPool.GameObjectLoadAction = LoadEffect;
		EffectPool.DestroyPoolWhenClear = true;

		// Fills the pool with 100 instances each of the three bullet prefabs before play begins.
		InitPetAttackEffect();


		//显示巨大元素技能效果
		bigEffectEndLoaclPos = Camera.main.transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 10)) + Vector3.right * 3);
		bigEffectEndLoaclPos.y = -0.22f;
		bigCharaRoot = new GameObject("bigCharaRoot");
		bigCharaRoot.transform.parent = Camera.main.transform;
		bigCharaRoot.transform.localPosition = new Vector3(-6.7f, -0.22f, 10);
		bigCharaRoot.transform.localScale = Vector3.one;

		// Needs both bigCharaRoot and mainAttribute, so it must run after they are set up.
		SetBigCharaGameObject();

		// A 10×1 floor collider at camera-local y −3.15 on the floor layer that follows the camera
		// and starts inactive.
		InfinityFloor = new GameObject("InfinityFloor");
		BoxCollider2D floorCollider = InfinityFloor.AddComponent<BoxCollider2D>();
		floorCollider.size = new Vector2(10, 1);
		InfinityFloor.transform.parent = m_LevelCamera.transform;
		InfinityFloor.transform.localPosition = new Vector3(0, -3.15f, 0);
		InfinityFloor.layer = LayerConst.FLOOR_LAYER;
		InfinityFloor.SetActive(false);


		// The speed-line effect is optional; if the prefab cannot be loaded, ShowHighSpeedEffect
		// does nothing.
		HighSpeedEffect = ResourceCenter.Load(string.Format("Prefabs/Effect/{0}", "speedline")) as GameObject;
		if (HighSpeedEffect)
		{
			HighSpeedEffect = Instantiate(HighSpeedEffect) as GameObject;
			HighSpeedEffect.transform.parent = m_LevelCamera.transform;
			HighSpeedEffect.transform.localPosition = Vector3.forward;
			HighSpeedEffect.SetActive(false);	
		}

		//游戏暂停event 监听
		UnitySingleton<GameManager>.Instance.WatchGameIsPause(GameIsPause);
	}
	
	// Update is called once per frame
	//角色前进运动，更新背景随玩家移动效果
	void Update ()
	{
		//如果场景中没有敌人，且当前时间已经过了之前设定的等待时间
		if (!Enemy && Time.time > SpawnTime && EnemyList != null && EnemyList.Count > 0)
		{
			// The counter only advances once BeginSceneDone is true, so spawns before that reuse
			// the same list entry.
			npc = new NPC(EnemyList[Mathf.Clamp(EnemyCounter, 0, EnemyList.Count-1)].MobID);
			if (UnitySingleton<LevelManager>.Instance.BeginSceneDone)
			{
				EnemyCounter = EnemyCounter + 1;
				backGroundChangeCounter = backGroundChangeCounter + 1;
			}
			Enemy = ResourceCenter.Load(string.Format("Prefabs/NPC/{0}", npc.MobModel)) as GameObject;
			if (Enemy)
			{
				// The spawned enemy gets an NPCControl if it lacks one, a trigger collider, a
				// kinematic fixed-angle body and the enemy layer; its trigger hits come back
				// through ProjectileObjectHit.
				Enemy = Instantiate(Enemy) as GameObject;
				EnemyControl = Enemy.gameObject.GetComponent<NPCControl>();
				if (!EnemyControl)
				{
					EnemyControl = Enemy.gameObject.AddComponent<NPCControl>();
				}
				EnemyControl.npcData = npc;
				if (!Enemy.collider2D)
				{
					Enemy.AddComponent<PolygonCollider2D>();
				}
				EnemyControl.TriggerEnterCallBack = ProjectileObjectHit;
				if (EnemyControl.animator)
				{
					EnemyControl.animator.enabled = true;
				}
				Enemy.collider2D.isTrigger = true;
				if (!Enemy.rigidbody2D)
				{
					Enemy.AddComponent<Rigidbody2D>();
				}
				Enemy.rigidbody2D.isKinematic = true;
				Enemy.rigidbody2D.fixedAngle = true;
				Enemy.layer = LayerConst.ENEMY_LAYER;

				//搜索所有在发射中的宠物弹道，使之失焦
				if (Projectile.enabledList != null)
				{
					// Pet projectiles already in flight are pointed at the new enemy.
					foreach(var o in Projectile.enabledList)
					{
						o.ResetTarget(Enemy);
					}
				}
			}else
			{
				// Enemy stays null and SpawnTime is unchanged, so the next frame tries to spawn
				// again.
				npc = null;
				Debug.LogError("NPC Model Error");
			}
			// Listeners receive the new npc, or null when the model failed to load.
			SendEnemyChange();
		}

		//如果角色还活着
		if (CurrentEnergy >= 0)
		{
			// Example: HPCostPercentagePerSecond 0.02 with maxEnergy 180 gives 3.6 per second;
			// minus HPCostReduce 0.6 gives 3, and × (1 − 0.5) gives 1.5 per second. The setter may
			// trigger PlayerDead.
			CurrentEnergy -= Time.deltaTime * (GameSetting.HPCostPercentagePerSecond * maxEnergy - mainAttribute.HPCostReduce) * (1 - mainAttribute.HPCostReduceRate);
			//更新进度，需支持主人公切换
			LevelProgress = 1 - (UnitySingleton<LevelManager>.Instance.GoalPosition - Player.transform.position.x) / UnitySingleton<LevelManager>.Instance.CurrentLevelLength;
		}
				
		if (updateFunction != null)
		{
			updateFunction();
		}
		
		//获得分数
		CurrentScore += (uint)Mathf.Max(0f, (Player.transform.position.x - lastDistance) * GameSetting.DistanceScore);
		lastDistance = Player.transform.position.x;

		// Experience builds up over play time at the level's per-second rate; LeaveStage applies
		// the bonuses.
		GainedExp = GainedExp + currentLVData.PlayerLvValue * Time.deltaTime;
	}

	public void OnDestroy()
	{
		if (_uiManager != null)
		{
			_uiManager.HideUI(UIType.Level);
		}
		UnitySingleton<GameManager>.Instance.StopWatchGameIsPause(GameIsPause);
	}

	/// <summary>
	/// 标记本局游戏已经结束
	/// </summary>
	public void HasFinished()
	{
		finished = true;
	}

	/// <summary>
	/// 给角色发送跳跃指令
	/// </summary>
	public void PlayerJump()
	{
		PlayerControl.Jump();
	}

	/// <summary>
	/// 玩家是否开始滑板
	/// </summary>
	/// <param name="isSliding"></param>
	public void PlayerSlide(bool isSliding)
	{
		PlayerControl.Slide(isSliding);
	}
	
	/// <summary>
	/// 玩家技能使用
	/// </summary>
	public void UsePlayerSkill()
	{
		if (IsAlive)
		{
			mainAttribute.TriggerCharaSkill();
		}
	}
	
	/// <summary>
	/// 玩家技能能量是否准备就绪
	/// </summary>
	/// <returns></returns>
	public bool IsPlayerSkillReady()
	{
		return mainAttribute.IsCharaSkillReady();
	}

	/// <summary>
	/// 角色死亡
	/// </summary>
	public void PlayerDead()
	{
		// The finished guard keeps a run that has already ended from dying again.
		if (!finished)
		{
			//让角色倒地
			PlayerControl.Dead();
			bigCharaGO.SetActive(false);
			//如果游戏未暂停
			if (!UnitySingleton<GameManager>.Instance.gameIsPause)
			{
				// Restores normal time speed unless the game is paused.
				Time.timeScale = 1;
			}
			UnitySingleton<BackgroundManager>.Instance.StopScroll();

			// Example: ReviveHP 10 plus maxEnergy 180 × ReviveHPRate 0.2 restores 46.
			if (ReviveTimes < mainAttribute.ReviveTimes)
			{
				//复活
				StartRunRevive(mainAttribute.ReviveHP + maxEnergy * mainAttribute.ReviveHPRate);
			}else if (!useRelay && UnitySingleton<GameManager>.Instance.GetItemUsing(4) && UnitySingleton<GameManager>.Instance.CurrentRelayCharacter != null)
			{//可以交接
				// Removing before adding keeps a single WaitingRelay subscription; the player then
				// has 5 seconds to call UseRelay.
				LevelUIControl.ShowRelayHint(5);
				
				updateFunction -= WaitingRelay;
				updateFunction += WaitingRelay;
				waitingRelayDuration = 5;
			}else
			{//直接死亡
				AudioController.PauseBGM();
				AudioController.PlaySE(ResourceCenter.Load(DEAD_SOUND_EFFECT) as AudioClip);
				
				// Leaving with the default 2 second delay.
				LeaveStage();
				
			}
		}
	}
	
	/// <summary>
	/// 离开关卡（默认调用此方法，将使用2秒延迟跳入下一关卡）
	/// </summary>
	public void LeaveStage()
	{
		LeaveStage(2);
	}
	
	/// <summary>
	/// 离开本关卡，并设定好延迟时间
	/// </summary>
	/// <param name="delayTime"></param>
	public void LeaveStage(float delayTime)
	{
		//停止背景滑动
		UnitySingleton<BackgroundManager>.Instance.StopScroll();
		
		//停止玩家前进
		PlayerControl.StopRunning();
		
		//结束关卡
		HasFinished();
		
		
		//恢复游戏
		UnitySingleton<GameManager>.Instance.PauseGame(false);
		
		// A tutorial run ends the tutorial and writes no results; any other run caches its results
		// in PlayerPrefs for the next scene.
		if (UnitySingleton<TutorialManager>.Instance.IsInTutorial)
		{
			UnitySingleton<TutorialManager>.Instance.EndTutorial();
		}else
		{
			PlayerPrefs.SetInt(PlayingResultConst.HasCachedResult, 1);
			
			PlayerPrefs.SetString(PlayingResultConst.Score, currentScore.ToString());
			
			PlayerPrefs.SetString(PlayingResultConst.CollectedCoins, collectedCoins.ToString());

			// The flat bonus is applied before the rate. Example: 100 exp + 20 = 120, then × 1.1 =
			// 132, and the cast to uint truncates any fraction.
			GainedExp += mainAttribute.EXPBonus;
			GainedExp += GainedExp * mainAttribute.EXPBonusRate;
			PlayerPrefs.SetString(PlayingResultConst.GainedExp, ((uint)GainedExp).ToString());

			PlayerPrefs.SetInt(PlayingResultConst.UseBoost, useBoost?1:0);

			PlayerPrefs.SetInt(PlayingResultConst.UseRelay, useRelay?1:0);
		}
		
		
		//场景root坐标清零
		UnitySingleton<LevelManager>.Instance.SetLevelRootPos(Vector3.zero);
		UnitySingleton<LevelManager>.Instance.SetCurrentLevelRoot(null);
		UnitySingleton<LevelManager>.Instance.SetPreviousLevelRoot(null);
		
		//等待，进入结算页面
		StartCoroutine(DelayChangeScene(delayTime));
	}

	/// <summary>
	/// 使用过载模式
	/// </summary>
	public void UseBoost()
	{
		// In the tutorial, boost needs no item and advances the tutorial when it is on
		// TutorialStep_4; otherwise item 3 must be in use. In both cases it can only happen once
		// per run.
		if (UnitySingleton<TutorialManager>.Instance.IsInTutorial)
		{
			if (!useBoost)
			{
				useBoost = true;
				PlayerControl.GainHighSprint();

				if (UnitySingleton<TutorialManager>.Instance.CurrentState.StateName == "TutorialStep_4")
				{
					UnitySingleton<TutorialManager>.Instance.NextStep();
				}
			}
		}else
		{
			if (!useBoost && UnitySingleton<GameManager>.Instance.GetItemUsing(3))
			{
				useBoost = true;
				PlayerControl.GainHighSprint();
			}
		}
	}
	
	/// <summary>
	/// 使用交接
	/// </summary>
	public void UseRelay()
	{
		// The conditions are the same as PlayerDead's relay branch, so relay only succeeds during
		// the waiting window or before any death.
		if (!useRelay && UnitySingleton<GameManager>.Instance.GetItemUsing(4) && UnitySingleton<GameManager>.Instance.CurrentRelayCharacter != null)
		{
			AudioController.PlayBGM();
			useRelay = true;
			updateFunction -= WaitingRelay;
			// Clearing finished lets the new character die, and shows the big character, again.
			finished = false;
			IniRelayCharacter();			
		}
	}
	
	void WaitingRelay()
	{
		// When the 5 second window runs out, the run ends in the same way as a direct death.
		waitingRelayDuration = waitingRelayDuration - Time.deltaTime;
		
		if (waitingRelayDuration < 0)
		{
			updateFunction -= WaitingRelay;
			AudioController.PauseBGM();
			AudioController.PlaySE(ResourceCenter.Load(DEAD_SOUND_EFFECT) as AudioClip);
			LeaveStage();
		}
	}
	
	/// <summary>
	/// 初始化交接角色
	/// </summary>
	void IniRelayCharacter()
	{
		var character = UnitySingleton<GameManager>.Instance.CurrentRelayCharacter;
		// The new control is placed 3 units behind and 3 above the old player; the old player
		// loses its collider, turns kinematic and is destroyed after 3 seconds.
		var newPlayerControl = PlayerControlGenerater.GetPlayer(character, UnitySingleton<GameManager>.Instance.CurrentSkateboard);
		mainAttribute.ChangeCharacter(character);
	
		//播放一个搓飞的player滑出去的动画
		newPlayerControl.transform.position = this.Player.transform.position + new Vector3(-3, 3);
		newPlayerControl.Attribute = mainAttribute;
		Player.collider2D.enabled = false;
		Player.collider2D.rigidbody2D.isKinematic = true;
		Destroy(this.Player, 3);
		
		//激活当前角色
		this.PlayerControl = newPlayerControl;
		Player = newPlayerControl.gameObject;
		this.PlayerControl.StartRunning();
		// The new character starts invincible and becomes the camera target.
		this.PlayerControl.GetInvincible();
		
		//改变摄像头Target
		m_LevelCamera.Target = Player.transform;
		
		//激活背景
		UnitySingleton<BackgroundManager>.Instance.StartScroll();
		
		//重置Player HP
		CurrentEnergy = (character.Energy + abilityHP.AbilityValue01) * (1 + currentLVData.PlayerLvHp) * GameSetting.RelayEnergyRate;
		
		// Rebuilds the big character for the new character and shows it if big attacks are still
		// queued.
		SetBigCharaGameObject();

		CheckBigEffect();
	}
	
	IEnumerator DelayChangeScene(float delayTime)
	{
		// WaitForSeconds uses scaled time.
		yield return new WaitForSeconds(delayTime);
		UnitySingleton<GameManager>.Instance.ChangeToScene("StartScreen");
	}
	
	/// <summary>
	/// When the player passes X_LIMIT, both the player and the level are shifted by −x, which
	/// brings the player back near the origin while keeping their relative positions.
	/// </summary>
	public void CheckPosition()
	{
		//防止超出遮罩层1000米
		if (PlayerControl.transform.position.x > GameSetting.X_LIMIT)
		{
			float distance = -PlayerControl.transform.position.x;
			PlayerControl.transform.Translate(new Vector3(distance, 0, 0));
			
			UnitySingleton<LevelManager>.Instance.MoveLevelPosition(new Vector3(distance, 0, 0));
		}
	}
	
	#region Messages

	/// <summary>
	/// 注册金币变动回调
	/// </summary>
	/// <param name="callBack"></param>
	public void OberverScore(System.Action<object> callBack) 
	{
		// Removing before adding means registering the same callback twice still leaves a single
		// subscription; every Oberver* method below works this way.
		scoreChangeCallBack -= callBack;
		scoreChangeCallBack += callBack;
	}
	
	/// <summary>
	/// 取消金币变动回调
	/// </summary>
	/// <param name="callBack"></param>
	public void StopOberverScore(System.Action<object> callBack)
	{
		scoreChangeCallBack -= callBack;
	}

	/// <summary>
	/// 注册金币变动回调
	/// </summary>
	/// <param name="callBack"></param>
	public void OberverCoin(System.Action<object> callBack) 
	{
		coinChangeCallBack -= callBack;
		coinChangeCallBack += callBack;
	}
	
	/// <summary>
	/// 取消金币变动回调
	/// </summary>
	/// <param name="callBack"></param>
	public void StopOberverCoin(System.Action<object> callBack)
	{
		coinChangeCallBack -= callBack;
	}

	/// <summary>
	/// 注册HP变动回调函数
	/// </summary>
	/// <param name="callBack"></param>
	public void OberverPercentageOfEnergy(System.Action<object> callBack) 
	{
		energyChangeCallBack -= callBack;
		energyChangeCallBack += callBack;
	}
	
	/// <summary>
	/// 取消HP变动回调函数
	/// </summary>
	/// <param name="callBack"></param>
	public void StopOberverPercentageOfEnergy(System.Action<object> callBack)
	{
		energyChangeCallBack -= callBack;
	}
	
	/// <summary>
	/// 注册关卡进度变动回调
	/// </summary>
	/// <param name="callBack"></param>
	public void OberverLevelProgress(System.Action<object> callBack) 
	{
		levelProgressCallBack -= callBack;
		levelProgressCallBack += callBack;
	}
	
	/// <summary>
	/// 取消关卡进度变动回调
	/// </summary>
	/// <param name="callBack"></param>
	public void StopOberverLevelProgress(System.Action<object> callBack)
	{
		levelProgressCallBack -= callBack;
	}

	/// <summary>
	/// 注册敌人更换回调
	/// </summary>
	/// <param name="callBack"></param>
	public void OberverEnemy(System.Action<object> callBack)
	{
		enemyChangeCallBack -= callBack;
		enemyChangeCallBack += callBack;
	}

	/// <summary>
	/// 取消敌人更换回调
	/// </summary>
	/// <param name="callBack"></param>
	public void StopOberverEnemy(System.Action<object> callBack)
	{
		enemyChangeCallBack -= callBack;
	}

	/// <summary>
	/// After a kill, npc is null, so listeners may receive null.
	/// </summary>
	private void SendEnemyChange()
	{
		if( enemyChangeCallBack != null )
		{
			enemyChangeCallBack(npc);
		}		
	}

	#endregion
	
	/// <summary>
	/// 更新玩家Attribute中有时效性的Buff
	/// </summary>
	/// <param name="type"></param>
	/// <param name="value"></param>
	public void UpdatePlayerBuffer(LastingTypes type, float value)
	{
		// Forwards to the current player control, which may be the relay character.
		if (PlayerControl != null)
		{
			PlayerControl.UpdateBuffer(type, value);
		}
	}

	public void GainObject(CollectionTypes type, params float[] values)
	{
		switch (type)
		{
			case CollectionTypes.Balloon:
			case CollectionTypes.Balloon_Medium:
			case CollectionTypes.Balloon_Large:
				if (Enemy)
				{
					// Each balloon raises the combo before the attack. Random.Range with ints
					// excludes 3, so element is 1, 2 or 3.
					comboBonus = ++comboCounter * 0.001f;	//每个气球增加0.1%的额外伤害加成
					int element = UnityEngine.Random.Range(0, 3) + 1;
					PlayerControl.PetAttack(element);
				}
				break;
			case CollectionTypes.Coin:
				// Example: PlayerLvMoney 1 + ability 0.5 + CoinBonus 0 = 1.5, × (1 + 0.2) = 1.8,
				// rounded up to 2 coins.
				CollectedCoins += (uint)Math.Ceiling((currentLVData.PlayerLvMoney + abilityCoin.AbilityValue01 + mainAttribute.CoinBonus) * (1 + mainAttribute.CoinBonusRate));
				break;
			case CollectionTypes.Coin_Special:
				if (values.Length > 0)
				{
					// Special coins truncate instead of rounding up: 10 × 1.25 = 12.5 gives 12.
					CollectedCoins += (uint)((values[0] + mainAttribute.CoinBonus) * (1 + mainAttribute.CoinBonusRate));
				}
				break;
			case CollectionTypes.SkillDurationExtend:
				if (values.Length > 0)
				{
					// Lengthens the active character skill's buff by values[0].
					mainAttribute.ExtendBuffDuration(mainAttribute.charaSkill, values[0]);
				}
				break;
			case CollectionTypes.Score:
				if (values.Length > 0)
				{
					CurrentScore += (uint)values[0];
				}
				break;
		}
	}

	/// <summary>
	/// Basic orbs map wind, water and fire to elements 1, 2 and 3 and attack only while an enemy
	/// exists. Special orbs use the same mapping but queue a big attack whether or not an enemy
	/// exists.
	/// </summary>
	public void GainOrb(Orb.OrbType type)
	{
		switch(type)
		{
			case Orb.OrbType.Wind:
			case Orb.OrbType.Water:
			case Orb.OrbType.Fire:
				if (Enemy)
				{
					comboBonus = ++comboCounter * 0.001f;	//每个气球增加0.1%的额外伤害加成
					int element = 0;
					switch(type)
					{
						case Orb.OrbType.Wind: element = 1; break;
						case Orb.OrbType.Water: element = 2; break;
						case Orb.OrbType.Fire: element = 3; break;
					}
					PlayerControl.PetAttack(element);
				}
				break;
			case Orb.OrbType.WaterSpecial:
			case Orb.OrbType.FireSpecial:
			case Orb.OrbType.WindSpecial:
			{
				int element = 0;
				switch(type)
				{
					case Orb.OrbType.WindSpecial: element = 1; break;
					case Orb.OrbType.WaterSpecial: element = 2; break;
					case Orb.OrbType.FireSpecial: element = 3; break;
				}
				bigEffectQueue.Enqueue(element);
				PlayerControl.CharaAttack(element);
				// Shows the big character unless the run is finished; its animation events then
				// fire the queued attacks.
				CheckBigEffect();
				break;
			}
		}
	}
	
	/// <summary>
	/// 接收能量道具采集
	/// </summary>
	/// <param name="baseValue"></param>
	/// <param name="type"></param>
	public void GainENBoost(float baseValue, Energyboost.ValueTypes type)
	{
		// Value type adds a flat amount; any other type treats baseValue as a fraction of
		// MaxEnergy. Example: 0.2 × 180 = 36, + HPRestoreBonus 4 = 40, × 1.1 = 44; the setter caps
		// the result at maxEnergy.
		if (type == Energyboost.ValueTypes.Value)
		{
			CurrentEnergy += (baseValue + mainAttribute.HPRestoreBonus) * (1 + mainAttribute.HPRestoreBonusRate);
		}else
		{
			float energy = baseValue * MaxEnergy;
			CurrentEnergy += (energy + mainAttribute.HPRestoreBonus) * (1 + mainAttribute.HPRestoreBonusRate);
		}
	}

	public void ProjectileObjectFinished(Projectile pobj)
	{
		if (pobj)
		{
			EffectPool.RecycleInstance(pobj.gameObject);
		}
	}


	private void ProjectileObjectHit(NPCControl npcc, Collider2D other)
	{
		// A line from the projectile to the enemy centre on the enemy layer gives the point on the
		// enemy's collider as the impact position; if nothing is hit, the projectile's own
		// position is used.
		if (Physics2D.LinecastNonAlloc(other.transform.position, npcc.transform.position, hit, enemyMask) > 0)
		{
			ProjectileObjectHitHandle(npcc, other.gameObject, hit[0].point);
		}else
		{
			ProjectileObjectHitHandle(npcc, other.gameObject, other.transform.position);
		}
	}
	
	private void ProjectileObjectHitHandle(NPCControl npcc, GameObject pogo, Vector3 hitPos)
	{
		if (!pogo)
		{
			return;
		}
		// Pooled objects return after their particle lifetime, or after 0.5 s when there is no
		// particle system.
		float lifetime = 0.5f;
		int tag = 0;
		if (pogo.particleSystem)
		{
			lifetime = pogo.particleSystem.startLifetime;
		}
		Projectile projectile = pogo.GetComponent<Projectile>();
		if (projectile)
		{
			// Tags 1 to 3 are pet shots, which stop on impact and return to the pool here; higher
			// tags are big attacks, which only lose their collider and keep flying until
			// BigAttackEffectEnd recycles them.
			if (projectile.intTag <= 3)
			{
				projectile.Stop();
			}else if (projectile.collider2D)
			{
				projectile.collider2D.enabled = false;
			}
			tag = projectile.intTag;
		}else
		{
			TriggerEnter2DReceiver triggerReceiver = pogo.GetComponent<TriggerEnter2DReceiver>();
			if (triggerReceiver)
			{
				tag = triggerReceiver.Tag;
			}
		}
		// Objects with tag 0, or with no Projectile or receiver component, do no damage.
		if (tag == 0)
		{
			return;
		}
		ProjectileObjectHit(npcc, tag, hitPos, pogo.transform.right);
		//是否回池
		if (projectile && projectile.intTag <= 3)
		{
			EffectPool.RecycleInstance(pogo, lifetime);
		}
	}
	
	/// <summary>
	/// 命中特效
	/// </summary>
	/// <param name="pogo"></param>
	private void ProjectileObjectHit(NPCControl npcc, int intTag, Vector3 pos, Vector3 poRight)
	{
		string effectName = string.Empty;
		// Damage only counts against the current enemy; otherwise effectName stays empty and the
		// pool lookup below decides whether any effect plays.
		if (npcc == EnemyControl && EnemyControl != null && npc != null)
		{
			int atkValue = 0;
			// Pet tags 1 to 3 and character tags 4 to 6 both map to element index 0 to 2.
			int eleIndex = intTag-1;
			if ( intTag > 0 && intTag <= 3 )
			{
				atkValue = mainAttribute.PetAtk;
				// Pet and character attacks both compare against MobElement - 1.
				atkValue += Mathf.CeilToInt(mainAttribute.PetAtk * GameFormula.GetElementAttackBonus(eleIndex, npc.MobElement - 1));
				atkValue += Mathf.CeilToInt(mainAttribute.PetAtk * mainAttribute.PetEleBonus[eleIndex]);
				atkValue += Mathf.CeilToInt(mainAttribute.PetAtk * comboBonus);
				atkValue = GameFormula.DamagValue(mainAttribute.PetLV, atkValue, npc.MobLV, npc.Def);
				effectName = mainAttribute.PetHitEffect[eleIndex];
				// Score is capped at the enemy's HP before the hit, so overkill earns nothing
				// extra.
				CurrentScore += (uint)Mathf.Min(npc.CurrentHP, atkValue);
				EnemyControl.Damaged(atkValue);
			}else if (intTag > 3 && intTag <= 6)
			{
				eleIndex = intTag - 4;
				atkValue = mainAttribute.CharaAtk;
				atkValue += Mathf.CeilToInt(mainAttribute.CharaAtk * GameFormula.GetElementAttackBonus(eleIndex, npc.MobElement - 1));
				atkValue += Mathf.CeilToInt(mainAttribute.CharaAtk * mainAttribute.CharaEleBonus[eleIndex]);
				atkValue += Mathf.CeilToInt(mainAttribute.CharaAtk * comboBonus);
				atkValue = GameFormula.DamagValue(mainAttribute.CharaLV, atkValue, npc.MobLV, npc.Def);
				effectName = mainAttribute.CharaHitEffect[eleIndex];
				CurrentScore += (uint)Mathf.Min(npc.CurrentHP, atkValue);
				EnemyControl.BigDamaged(atkValue);
			}
			SendEnemyChange();
			//数值ui
			if (Camera.main)
			{
				// The value style follows the sign of the elemental bonus: style 2 when negative,
				// 0 when neutral and 1 when positive.
				switch (Math.Sign(GameFormula.GetElementAttackBonus(eleIndex, npc.MobElement - 1)))
				{
					case -1:
						HUDManager.ShowValue(2, atkValue, Camera.main.WorldToScreenPoint(pos));
						break;
					case 0:
						HUDManager.ShowValue(0, atkValue, Camera.main.WorldToScreenPoint(pos));
						break;
					case 1:
						HUDManager.ShowValue(1, atkValue, Camera.main.WorldToScreenPoint(pos));
						break;
				}
			}
			//HP归0
			if (npc.CurrentHP <= 0)
			{
				// The next spawn waits SpawnDelay; after EnemyGroup spawns it waits 0.5 s more and
				// the background advances.
				SpawnTime = Time.time + SpawnDelay;
				if (backGroundChangeCounter == GameSetting.EnemyGroup)
				{
					SpawnTime = SpawnTime + 0.5f;
					backGroundChangeCounter = 0;
					UnitySingleton<BackgroundManager>.Instance.NextBackground();
				}

				//enemy 碰撞
				Enemy.rigidbody2D.isKinematic = false;
				Enemy.rigidbody2D.fixedAngle = false;
				Enemy.rigidbody2D.AddForceAtPosition(poRight * atkValue, pos);
				if (EnemyControl.animator)
				{
					EnemyControl.animator.enabled = false;
				}
				if (EnemyControl.collider2D)
				{
					EnemyControl.collider2D.enabled = false;
				}
				Destroy(Enemy, 3f);
                // Clearing these lets Update spawn the next enemy once SpawnTime has passed.
                Enemy = null;
				EnemyControl = null;
				npc = null;
			}
		}
		//进行命中特效播放效果
		GameObject effectGO = EffectPool.GetGameObjectInstance(effectName);
		if (!effectGO)
		{
			return;
		}
		// Toggling the effect off and on restarts it at the impact point, facing back along the
		// projectile, and it returns to the pool after 0.4 s.
		effectGO.SetActive(false);
		effectGO.transform.position = pos;
		effectGO.transform.right = -poRight;
		effectGO.SetActive(true);
		//0.4秒后回池
		EffectPool.RecycleInstance(effectGO, 0.4f);
	}

	private void SetBigCharaGameObject()
	{
		if (mainAttribute == null || mainAttribute == null)
		{
			return;
		}
		// Any previous big character is destroyed first, so only one instance lives under the
		// root.
		if (bigCharaGO)
		{
			Destroy(bigCharaGO);
		}
		bigCharaGO = ResourceCenter.Load("Prefabs/Role/" + mainAttribute.BigCharaObject) as GameObject;
		if (bigCharaGO)
		{
			bigCharaGO = Instantiate(bigCharaGO) as GameObject;
			bigCharaGO.transform.parent = bigCharaRoot.transform;
			bigCharaGO.transform.localScale = Vector3.one;
			AnimationEventReceiver eventReceiver = bigCharaGO.GetComponent<AnimationEventReceiver>();
			if (!eventReceiver)
			{
				eventReceiver = bigCharaGO.AddComponent<AnimationEventReceiver>();
			}
			// The prefab's animation events go to AnimationClipTag; the instance starts hidden
			// until CheckBigEffect shows it.
			eventReceiver.RegisterEvent(AnimationClipTag);
			bigCharaGO.SetActive(false);
			bigCharaAnim = bigCharaGO.GetComponent<Animator>();
		}
	}

	private void AnimationClipTag(string tag)
	{
		switch(tag.ToLower())
		{
			// Each "hit" consumes one queued element and launches its effect; values outside 1 to
			// 3 are dropped.
			case "hit":
				if (bigEffectQueue.Count == 0)
				{
					return;
				}
				int element = bigEffectQueue.Dequeue();
				if (element < 1 || element > 3)
				{
					return;
				}
				GameObject effectGO = null;
				if (EffectPool)
				{
					effectGO  = EffectPool.GetGameObjectInstance(mainAttribute.CharaAttackEffect[element - 1]);
				}
				if (!effectGO)
				{
					return;
				}
				Projectile projectile = effectGO.GetComponent<Projectile>();
				if (!projectile)
				{
					// Effects without a Projectile get a time-limited one lasting 1.5 s;
					// speed-based ones move at a speed of at least 1.
					projectile = effectGO.AddComponent<Projectile>();
					projectile.DurationType = DurationTypes.Time;
					projectile.duration = 1.5f;
				}
				if (projectile.DurationType == DurationTypes.Speed)
				{
					projectile.moveSpeed = Mathf.Max(projectile.moveSpeed, 1);
				}
				if (projectile.collider2D)
				{
					projectile.collider2D.enabled = true;
				}
				NGUITools.SetLayer(effectGO, 13);
				// Tags 4 to 6 make ProjectileObjectHit treat these as character attacks.
				projectile.intTag = element + 3;
				projectile.MoveSpace = Space.Self;
				projectile.transform.parent = Camera.main.transform;
				if (projectile.renderer)
				{
					Vector3 offset = projectile.transform.position - projectile.renderer.bounds.center;
					// Moves in camera space from the big character to bigEffectEndLoaclPos; the
					// offset makes the renderer's centre, not its pivot, follow that path.
					projectile.StartMove(Camera.main.transform.InverseTransformPoint(bigCharaGO.transform.position) + offset, bigEffectEndLoaclPos + offset, BigAttackEffectEnd);
				}else
				{
					projectile.StartMove(Camera.main.transform.InverseTransformPoint(bigCharaGO.transform.position), bigEffectEndLoaclPos, BigAttackEffectEnd);
				}
				break;
			// At "end", the character is hidden when nothing is queued; otherwise it attacks again
			// with the next element, which is only peeked here because "hit" dequeues it.
			case "end":
				if (bigEffectQueue.Count == 0)
				{
					bigCharaGO.SetActive(false);
					if (PlayerControl)
					{
						PlayerControl.CharaStopAttack();
					}
				}else
				{
					this.PlayerControl.CharaAttack(bigEffectQueue.Peek());
				}
				break;
		}
	}

	private void BigAttackEffectEnd(Projectile po)
	{
		EffectPool.RecycleInstance(po.gameObject);
	}

	/// <summary>
	/// Returns null when the prefab is missing; the ID tag holds the prefab name so recycled
	/// instances can be found by that name.
	/// </summary>
	private GameObject LoadEffect(string name)
	{
		GameObject go = ResourceCenter.Load(string.Format("Prefabs/Effect/{0}", name)) as GameObject;
		if (go)
		{
			go = Instantiate(go) as GameObject;
			GameObjectInstance goi = go.GetComponent<GameObjectInstance>();
			if (!goi)
			{
				goi = go.AddComponent<GameObjectInstance>();
			}
			goi.ID = name;
		}
		return go;
	}

	private void InitPetAttackEffect()
	{
		for (int i = 0; i < 100; i++)
		{
			GameObject go = LoadEffect("bullet_wind");
			EffectPool.RecycleInstance(go);
		}
		for (int i = 0; i < 100; i++)
		{
			GameObject go = LoadEffect("bullet_fire");
			EffectPool.RecycleInstance(go);
		}
		for (int i = 0; i < 100; i++)
		{
			GameObject go = LoadEffect("bullet_ice");
			EffectPool.RecycleInstance(go);
		}
	}

	private void PlaySkillEffect(Skill sk)
	{
		// Only move types 1 and 3 with a non-following object spawn anything; the object is placed
		// at camera-relative (value01, value02, 1).
		if (sk.SkillMoveType2 == 1 || sk.SkillMoveType2 == 3)
		{
			if (!string.IsNullOrEmpty(sk.SkillGameObject) && !sk.EffectFollow)
			{
				GameObject go = LoadSkillObject(sk.SkillGameObject);
				if (go)
				{
					go.SetActive(false);
					go.transform.position = m_LevelCamera.transform.TransformPoint(new Vector3(sk.SkillMoveTypevalue01, sk.SkillMoveTypevalue02, 1));
					go.SetActive(true);
				}
			}
		}
	}

	private GameObject LoadSkillObject(string name)
	{
		GameObject go = ResourceCenter.Load(string.Format("Prefabs/Effect/{0}", name)) as GameObject;
		if (go)
		{
			go = Instantiate(go) as GameObject;
			// Every sprite, inactive ones included, goes to the Foreground layer with a sorting
			// order of at least 3.
			foreach (var sr in go.GetComponentsInChildren<SpriteRenderer>(true))
			{
				sr.sortingLayerName = "Foreground";
				sr.sortingOrder = Mathf.Max(3, sr.sortingOrder);
			}
			return go;
		}
		return null;
	}

	public void ShowSkillBackground(ushort bgID)
	{
		// Only one background is shown at a time; the name is zero-padded, so bgID 7 looks up
		// "Dynamic_Skills_07".
		if (SkillEffectBackground)
		{
			HideSkillBackground();
		}
		SkillEffectBackground = EffectPool.GetGameObjectInstance(string.Format("Dynamic_Skills_{0:00}", bgID));
		if (SkillEffectBackground)
		{
			SkillEffectBackground.transform.parent = m_LevelCamera.transform;
			SkillEffectBackground.transform.localPosition = Vector3.forward;
		}
	}

	public void HideSkillBackground()
	{
		if (SkillEffectBackground)
		{
			EffectPool.RecycleInstance(SkillEffectBackground);
			SkillEffectBackground = null;
		}
	}

	private void GameIsPause(bool isPause)
	{
		// The big character's animator freezes while paused, and on resume any queued big attack
		// is shown.
		if (bigCharaAnim)
		{
			bigCharaAnim.enabled = !isPause;
		}
		if (!isPause)
		{
			CheckBigEffect();
		}
	}

	public void ShowHighSpeedEffect(bool isShow)
	{
		if (HighSpeedEffect)
		{
			HighSpeedEffect.SetActive(isShow);
		}
	}

	public void ShowSkillEffectObject(bool isShow, BuffEffect buff)
	{
		if (buff.EffectType != BuffEffectTypes.CreateSkillObject &&
		    buff.EffectType != BuffEffectTypes.CreateDestroyerSkillObject)
		{
			return;
		}
		EffectInfo<SkillObject> si;
		// The object is created on the first show request; a hide request for an object that does
		// not exist yet is ignored.
		if (!SkillEffectObjects.TryGetValue(buff.EffectGameObject, out si))
		{
			if (!isShow)
			{
				return;
			}
			GameObject go = LoadSkillObject(buff.EffectGameObject);
			if (!go)
			{
				return;
			}
			SkillObject so = go.GetComponent<SkillObject>();
			if (!so)
			{
				if (buff.EffectType == BuffEffectTypes.CreateSkillObject)
				{
					so = go.AddComponent<SkillObject>();
				}else if (buff.EffectType == BuffEffectTypes.CreateDestroyerSkillObject)
				{
					if (!go.rigidbody2D)
					{
						go.AddComponent<Rigidbody2D>();
						go.rigidbody2D.isKinematic = true;
					}
					if (!go.collider2D)
					{
						BoxCollider2D c = go.AddComponent<BoxCollider2D>();
						// The box is fitted to the render bounds in local units. Example: world
						// bounds of 4×2 with a lossyScale of 2 give a size of 2×1.
						Bounds worldBounds = HelpMathTool.GetWorldRenderBound(go);
						c.center = go.transform.InverseTransformPoint(worldBounds.center);
						c.size = new Vector2(worldBounds.size.x / go.transform.lossyScale.x, worldBounds.size.y / go.transform.lossyScale.y);
					}
					so = go.AddComponent<FunctionalSkillObject>();
					(so as FunctionalSkillObject).FunctionType = FunctionalSkillObject.FunctionTypes.DestroyObstacle;
				}
			}
			si = new EffectInfo<SkillObject>(buff);
			si.displayGO = so;
			so.gameObject.SetActive(false);
			so.transform.parent = m_LevelCamera.transform;
			SkillEffectObjects.Add(buff.EffectGameObject, si);
		}
		if (isShow)
		{
			// Each buff adds or removes its own requirement; the object plays while any
			// requirement remains, placed using this buff's EffectValue1 and EffectValue2 at depth
			// 10.
			si.AddRequire(buff);
		}else
		{
			si.RemoveRequire(buff);
		}
		if (si.RequirementExist)
		{
			si.displayGO.transform.localPosition = new Vector3(buff.EffectValue1, buff.EffectValue2, 10);
			si.displayGO.StartPlay();
		}else
		{
			si.displayGO.StopPlay();
		}
	}

	/// <summary>
	/// Revive runs in stages: a 0.5 s delay, the revive animation, a 1 s energy refill, and then
	/// running resumes.
	/// </summary>
	private void StartRunRevive(float reviveHP)
	{
		ReviveEffectTime = 0.5f;
		ReviveHP = reviveHP;
		updateFunction += ReviveDelay;
	}

	private void ReviveDelay()
	{
		ReviveEffectTime -= Time.deltaTime;
		if (ReviveEffectTime <= 0)
		{
			PlayerControl.Revive();
			ReviveEffectTime = 1;
			// The revive is counted as soon as the animation starts.
			ReviveTimes = ReviveTimes + 1;
			updateFunction -= ReviveDelay;
			updateFunction += ReviveUpdate;
		}
	}

	private void ReviveUpdate()
	{
		ReviveEffectTime -= Time.deltaTime;
		// As the time left falls from 1 to 0, energy rises from 0 to ReviveHP; at 0.5 s left it is
		// half of ReviveHP.
		CurrentEnergy = Mathf.Lerp(ReviveHP, 0, Mathf.Clamp01(ReviveEffectTime /1));
		if (ReviveEffectTime <= 0)
		{
			Revive();
		}
	}

	private void Revive()
	{
		updateFunction -= ReviveUpdate;
		PlayerControl.StartRunning();
		UnitySingleton<BackgroundManager>.Instance.StartScroll();
		// The revived player is invincible, and finished is cleared so a later death is handled
		// again.
		PlayerControl.GetInvincible();
		finished = false;

		CheckBigEffect();
	}

	private void CheckBigEffect()
	{
		// Shows the big character only while the run is active and big attacks are queued.
		if (!finished && bigEffectQueue.Count > 0)
		{
			bigCharaGO.SetActive(true);
		}
	}

	public void TriggerInfinityFloor(bool open)
	{
		InfinityFloor.SetActive(open);
	}
}
