/*
 * Runs the player in a side-scrolling runner. Jump and Slide set flags that FixedUpdate hands to
 * PlatformerCharacter2D.Move on each physics step, once StartRunning has been called, and the
 * returned move type is reported to PlayerAttribute as buff triggers. PlayerAttribute calls back
 * EffectChange when a buff effect is added or removed. That handler switches character visuals,
 * level effects, background scroll speed and pooled effect objects, and EffectInfo counts which
 * effects still need each shared object. Per-frame work goes through the updateAction delegate,
 * which holds BaseUpdate and, while a pet attack is playing, PetAttackUpdate. Tutorial steps are
 * advanced from the input and landing hooks.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(PlatformerCharacter2D))]
[RequireComponent(typeof(Collider2D))]
public class PlayerControl : MonoBehaviour
{
    #region ===== Private Vars =====
    private PlatformerCharacter2D character;
    private bool jump;
    private bool slide;
    private bool startRunning;
    /// <summary>
    /// Set only by Dead and Revive; read from outside through IsDead.
    /// </summary>
    private bool isDead { get; set; }

    // Pet
    private Vector3 petbaseLocalPos;
    private Transform _petPOSTrans;
    /// <summary>
    /// Time.time until which the pet stays raised; PetAttack sets it to now + 1 second and Dead
    /// sets it to 0 so the pet starts returning on the next frame.
    /// </summary>
    private float petAttackEnd;
    /// <summary>
    /// Lerp factor for raising the pet. It grows by 2 per second, so it reaches 1 after 0.5 s; Lerp
    /// clamps any larger value.
    /// </summary>
    private float petAttackTimer;

    /// <summary>
    /// Slide enables exactly one of these two colliders, if both are assigned: SlideCollider while
    /// sliding, StandCollider otherwise.
    /// </summary>
    public Collider2D StandCollider;
    public Collider2D SlideCollider;

    private PlayerAttribute _attribute;

    /// <summary>
    /// Multicast delegate called once per frame by Update; pet attacks add and remove
    /// PetAttackUpdate on it.
    /// </summary>
    private System.Action updateAction;
    /// <summary>
    /// Both arrays are indexed by attackType - 1 (attack types 1 to 3), filled from the effect pool
    /// on first use and reused afterwards.
    /// </summary>
    private GameObject[] petCastEffect = new GameObject[3];
    private GameObject[] charaCastEffect = new GameObject[3];

    /// <summary>
    /// Keyed by the effect object name (BuffEffect.EffectGameObject), so buffs that use the same
    /// object share one instance.
    /// </summary>
    private Dictionary<string, EffectInfo<GameObject>> continueEffect = new Dictionary<string, EffectInfo<GameObject>>();

    private bool _walkingOnAirFloor;
    #endregion

    #region ===== Public Vars =====
    public float pmovespeed = 3f;

    public bool IsDead
    {
        get { return isDead; }
    }

    public Transform petPOSTrans
    {
        get
        {
            return _petPOSTrans;
        }
        set
        {
            // The base position is captured only when a non-null transform is assigned; assigning
            // null keeps the previous base position.
            _petPOSTrans = value;
            if(_petPOSTrans)
                petbaseLocalPos = _petPOSTrans.transform.localPosition;
        }
    }

    /// <summary>
    /// Player角色屬性
    /// </summary>
    public PlayerAttribute Attribute
    {
        get { return _attribute; }
        set
        {
            // Unhooks from the old attribute first, so a replaced PlayerAttribute can no longer
            // call EffectChange on this component.
            if(_attribute != null)
            {
                _attribute.UnregeisterEffectChange(EffectChange);
            }

            _attribute = value;

            if(_attribute != null)
            {
                _attribute.RegeisterEffectChange(EffectChange);
            }
        }
    }

    /// <summary>
    /// 移動速度 = 基本速度 + 等級加成 + 額外加成
    /// </summary>
    public float Speed
    {
        // Reads straight from Attribute, which Awake always sets, so it is valid from Awake
        // onwards.
        get { return Attribute.Speed; }
    }
    #endregion

    #region ===== 特殊能力
    /// <summary>
    /// 是否磁吸附近金幣
    /// </summary>
    public bool HasMagnet { get; protected set; }

    /// <summary>
    /// 磁吸平方距離;
    /// 改變此值需在IUpdateBuffTime.UpdateTime更新時，當下updateTimer大於TriggerInterval時計算一次
    /// </summary>
    public float MagnetSqrRange { get; protected set; }

    /// <summary>
    /// 放大模式,若為true則可以破壞障礙物
    /// </summary>
    public bool HasEnlarge { get; protected set; }

    /// <summary>
    /// 在空中移動中
    /// </summary>
    public bool WalkingOnAirFloor
    {
        get { return _walkingOnAirFloor; }
        protected set
        {
            _walkingOnAirFloor = value;
            // Turning the air floor on always enables the infinity floor. Turning it off disables
            // the floor only while the character is not invincible, so a running invincibility
            // keeps the floor up.
            if(_walkingOnAirFloor)
            {
                UnitySingleton<GameManager>.Instance.MainLevelControl.TriggerInfinityFloor(true);
            }
            else if(!character.Invincible)
            {
                UnitySingleton<GameManager>.Instance.MainLevelControl.TriggerInfinityFloor(false);
            }
        }
    }
    #endregion

    #region ===== Unity functions =====
    void Awake()
    {
        // Awake creates a fresh PlayerAttribute and points updateAction at BaseUpdate, so Update
        // always has a target before the first frame.
        character = GetComponent<PlatformerCharacter2D>();
        Attribute = new PlayerAttribute();
        updateAction = BaseUpdate;
    }

    void Update()
    {
        updateAction();
    }

    #region ===== Updates =====
    private void BaseUpdate()
    {
        // Time-based buffs and skill charge advance by the frame time, even when the character is
        // not running.
        Attribute.UpdateBuff(LastingTypes.Time, Time.deltaTime);
        Attribute.UpdateSkillCharge(SkillChargeTypes.Time, Time.deltaTime);
    }

    private void PetAttackUpdate()
    {
        // First phase: until petAttackEnd the pet eases toward a raised point. Second phase: cast
        // effects are hidden and the pet moves back until it sits at its base position, and then
        // this method removes itself from updateAction.
        if(Time.time < petAttackEnd)
        {
            if(petPOSTrans)
            {
                Vector3 pos;
                if(Camera.main)
                {
                    pos = petPOSTrans.parent.TransformPoint(petbaseLocalPos);
                    // With a main camera, the target height is the world y at the vertical middle
                    // of the screen; without one, the pet goes 2 units above its base.
                    pos.y = Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height * 0.5f)).y;
                }
                else
                {
                    pos = petPOSTrans.parent.TransformPoint(petbaseLocalPos + Vector3.up * 2f);
                }
                // Lerps from the current position with a growing factor, so the pet starts slowly
                // and ends exactly on the target once the factor reaches 1.
                petPOSTrans.transform.position = Vector3.Lerp(petPOSTrans.transform.position, pos, petAttackTimer);
                petAttackTimer += Time.deltaTime * 2f;
            }
        }
        else
        {
            foreach(GameObject effect in petCastEffect)
            {
                if(effect)
                    effect.SetActive(false);
            }
            if(petPOSTrans)
            {
                // Unity's Vector3 equality is approximate. MoveTowards lands exactly on the
                // target, so this test becomes true once the return has finished.
                if(petPOSTrans.transform.localPosition == petbaseLocalPos)
                {
                    updateAction -= PetAttackUpdate;
                    character.PetAttack(false);
                }
                else
                {
                    // Return speed is 4.5 units/s plus the player's vertical speed, so the pet
                    // keeps up during falls. For example, a vertical velocity of -5.5 gives 10
                    // units/s.
                    petPOSTrans.transform.localPosition = Vector3.MoveTowards(petPOSTrans.transform.localPosition, petbaseLocalPos, (Mathf.Abs(rigidbody2D.velocity.y) + 4.5f) * Time.deltaTime);
                }
            }
            else
            {
                // Without a pet transform there is nothing to move back, so the attack ends at
                // once.
                updateAction -= PetAttackUpdate;
                character.PetAttack(false);
            }
        }
    }
    #endregion

    void FixedUpdate()
    {
        // Move the character
        if(!startRunning)
        {
            // Nothing moves until StartRunning; the jump flag stays latched meanwhile.
            return;
        }
        // Horizontal input is always full (1f); the slide and jump flags decide the move type that
        // Move returns.
        var moveType = character.Move(1f, slide, jump);
        switch(moveType)
        {
        case PlatformerCharacter2D.MoveTypes.Jump:
            Attribute.UpdateBuffTrigger(BuffTriggerTypes.TriggerJump, 1);
            break;
        case PlatformerCharacter2D.MoveTypes.DoubleJump:
            // A double jump adds a count of 1 and also sets the DoubleJump state flag, which
            // JustGround clears on landing.
            Attribute.UpdateBuffTrigger(BuffTriggerTypes.DoubleJump, 1);
            // Only a double jump marks the DoubleJump state. JustGround clears it on landing.
            Attribute.UpdateBuffTrigger(BuffTriggerTypes.DoubleJump, true);
            break;
        }
        if(moveType == PlatformerCharacter2D.MoveTypes.Slide)
        {
            // Each physics step spent sliding keeps the Slide state on and adds Time.deltaTime
            // (the fixed step here) to TriggerSlide, so TriggerSlide accumulates slide duration.
            Attribute.UpdateBuffTrigger(BuffTriggerTypes.Slide, true);
            Attribute.UpdateBuffTrigger(BuffTriggerTypes.TriggerSlide, Time.deltaTime);
        }
        else
            Attribute.UpdateBuffTrigger(BuffTriggerTypes.Slide, false);

        // Reset the jump flag in case the character has not jump
        jump = false;
    }

    [ContextMenu("StartRunning")]
    public void StartRunning()
    {
        startRunning = true;
    }

    [ContextMenu("StopRunning")]
    public void StopRunning()
    {
        startRunning = false;
        // Calls Move with zero input to halt the character. The jump flag is passed as it is and
        // is not cleared here.
        character.Move(0f, false, jump);
    }

    public void Jump()
    {
        // Latched until the next running FixedUpdate consumes it.
        jump = true;

        if(UnitySingleton<TutorialManager>.Instance.IsInTutorial)
        {
            if(UnitySingleton<TutorialManager>.Instance.CurrentState.StateName == "TutorialStep_8")	//教學：第八步－跳躍
            {
                UnitySingleton<TutorialManager>.Instance.NextStep();
            }
            // This check reads the state after the step-8 check may already have advanced it.
            if(UnitySingleton<TutorialManager>.Instance.CurrentState.StateName == "TutorialStep_14")	//教學：第十四步－二段跳躍
            {
                UnitySingleton<TutorialManager>.Instance.NextStep();
            }
        }
    }
    public void Slide(bool isSliding)
    {
        slide = isSliding;
        // Swaps colliders to match the slide state; starting a slide also drops the character
        // through the platform it stands on.
        if(StandCollider)
            StandCollider.enabled = !slide;
        if(SlideCollider)
            SlideCollider.enabled = slide;

        if(slide)
            character.GoDownPlatform();

        if(UnitySingleton<TutorialManager>.Instance.IsInTutorial &&
            UnitySingleton<TutorialManager>.Instance.CurrentState.StateName == "TutorialStep_12")	//教學：第十二步－滑行
        {
            UnitySingleton<TutorialManager>.Instance.NextStep();
        }
    }
    /// <summary>
    /// Called by PlayerAttribute. Character and speed visuals follow effectIsAdd; the special
    /// background, skill objects and pooled display objects follow buffIsAdd.
    /// </summary>
    private void EffectChange(BuffEffect eff, bool buffIsAdd, bool effectIsAdd)
    {
        switch(eff.EffectType)
        {
        case BuffEffectTypes.Sprint:
            if(effectIsAdd)
            {
                character.PlaySpeedBoost();
                WalkingOnAirFloor = true;
                UnitySingleton<GameManager>.Instance.MainLevelControl.ShowHighSpeedEffect(true);		//顯示「高速移動」Effect
            }
            else
            {
                character.StopSpeedBoost();
                // The high-speed screen effect is turned off only when the other sprint buff is
                // not active.
                if(!Attribute.HasBuff(BuffEffectTypes.HighSprint))
                    UnitySingleton<GameManager>.Instance.MainLevelControl.ShowHighSpeedEffect(false);		//關閉「高速移動」Effect
            }

            // The background scroll rate is recomputed from the current speed on both add and
            // remove, so it follows whatever speed the remaining buffs give.
            UnitySingleton<BackgroundManager>.Instance.ScrollSpeedRateChange(Attribute.Speed * GameSetting.BackGroundMoveSpeedRate);
            break;
        case BuffEffectTypes.HighSprint:
            if(effectIsAdd)
            {
                character.PlayHighSpeedBoost();
                // Stored squared so it can be compared with squared distances. For example, a
                // range of 3 gives 9.
                MagnetSqrRange = Attribute.CurrentMegnetRange * Attribute.CurrentMegnetRange;
                WalkingOnAirFloor = true;

                UnitySingleton<GameManager>.Instance.MainLevelControl.ShowHighSpeedEffect(true);		//顯示「高速移動」Effect
            }
            else
            {
                character.StopHighSpeedBoost();
                if(!Attribute.HasBuff(BuffEffectTypes.Sprint))
                    UnitySingleton<GameManager>.Instance.MainLevelControl.ShowHighSpeedEffect(false);		//關閉「高速移動」Effect
            }

            UnitySingleton<BackgroundManager>.Instance.ScrollSpeedRateChange(Attribute.Speed * GameSetting.BackGroundMoveSpeedRate);
            break;
        case BuffEffectTypes.Magnet:
            if(effectIsAdd)
            {
                // 設定磁鐵
                character.MagnetStart();
                HasMagnet = true;
                MagnetSqrRange = Attribute.CurrentMegnetRange * Attribute.CurrentMegnetRange;
            }
            else
            {
                character.MagnetEnd();
                HasMagnet = false;
            }
            break;
        case BuffEffectTypes.Enlarge:
            // HasEnlarge is what lets the player break obstacles and makes JustGround shake the
            // camera.
            HasEnlarge = effectIsAdd;
            if(effectIsAdd)
            {
                character.EnlargeStart(Attribute.SizeChangeValue);
            }
            else
            {
                character.EnlargeEnd();
            }
            break;
        case BuffEffectTypes.SpecileBackground:
            if(buffIsAdd)
            {
                UnitySingleton<GameManager>.Instance.MainLevelControl.ShowSkillBackground(Attribute.EffectBackgroundID);
            }
            else
            {
                UnitySingleton<GameManager>.Instance.MainLevelControl.HideSkillBackground();
            }
            break;
        case BuffEffectTypes.CreateSkillObject:
        case BuffEffectTypes.CreateDestroyerSkillObject:
            UnitySingleton<GameManager>.Instance.MainLevelControl.ShowSkillEffectObject(buffIsAdd, eff);
            break;
        case BuffEffectTypes.SpeedBonus:
            UnitySingleton<BackgroundManager>.Instance.ScrollSpeedRateChange(Attribute.Speed * GameSetting.BackGroundMoveSpeedRate);
            break;
        }

        // When a sprint or enlarge effect ends and neither sprint buff remains, the air floor is
        // left. If Enlarge is also gone, GetInvincible then keeps the floor on and flashes the
        // character.
        if(!effectIsAdd)
        {
            switch(eff.EffectType)
            {
            case BuffEffectTypes.MinMagnet:
                break;
            case BuffEffectTypes.Enlarge:
            case BuffEffectTypes.Sprint:
            case BuffEffectTypes.HighSprint:
                if(!Attribute.HasBuff(BuffEffectTypes.Sprint) && !Attribute.HasBuff(BuffEffectTypes.HighSprint))
                {
                    WalkingOnAirFloor = false;
                    if(!Attribute.HasBuff(BuffEffectTypes.Enlarge))
                    {
                        GetInvincible();
                    }
                }
                break;
            case BuffEffectTypes.Transform:
                break;
            }
        }
        // Display objects for lasting effects. The first add for a given object name takes an
        // instance from the pool, each later add records another requiring effect, and the
        // instance is recycled when the last one is removed. Skill-object types are left out
        // because ShowSkillEffectObject handles them above.
        if(!string.IsNullOrEmpty(eff.EffectGameObject) && 
            eff.EffectType != BuffEffectTypes.CreateSkillObject && 
            eff.EffectType != BuffEffectTypes.CreateDestroyerSkillObject)
        {
            EffectInfo<GameObject> info;
            // A removal whose name has no entry does nothing.
            if(!continueEffect.TryGetValue(eff.EffectGameObject, out info))
            {
                if(buffIsAdd)
                {
                    info = new EffectInfo<GameObject>(eff);
                    info.displayGO = UnitySingleton<GameManager>.Instance.MainLevelControl.EffectPool.GetGameObjectInstance(eff.EffectGameObject);
                    if(info.displayGO)
                    {
                        // Attached to the player at its local origin with unit scale, so it
                        // follows the character.
                        info.displayGO.transform.parent = transform;
                        info.displayGO.transform.localPosition = Vector3.zero;
                        info.displayGO.transform.localScale = Vector3.one;
                    }
                    continueEffect.Add(eff.EffectGameObject, info);
                    character.AddAnimator(info.displayGO);
                }
            }
            else
            {
                if(buffIsAdd)
                {
                    info.AddRequire(eff);
                }
                else
                {
                    info.RemoveRequire(eff);
                    if(!info.RequirementExist)
                    {
                        continueEffect.Remove(eff.EffectGameObject);
                        if(info.displayGO)
                            UnitySingleton<GameManager>.Instance.MainLevelControl.EffectPool.RecycleInstance(info.displayGO);
                    }
                }
            }
        }
    }

    public void GetMagnet()
    {
        Attribute.GainMagnet();
    }

    #region ===== Item Interactives =====
    public void GetSpeedBoostItem()
    {
        Attribute.GainSprint();
    }

    /// <summary>
    /// 吃到將玩家放大的道具
    /// </summary>
    public void GetEnlargeItem()
    {
        Attribute.GainEnlarge();
    }

    public void GainHighSprint()
    {
        Attribute.GainHighSprint();
    }

    /// <summary>
    /// Enables the infinity floor and flashes the character, with 3 as the Flash argument.
    /// </summary>
    public void GetInvincible()
    {
        UnitySingleton<GameManager>.Instance.MainLevelControl.TriggerInfinityFloor(true);
        character.Flash(3);
    }
    #endregion

    /// <summary>
    /// 撞到障礙物
    /// </summary>
    /// <param name="target">障礙物</param>
    public void Bumped(GameObject target)
    {
        //玩家撞到障礙物時
        Attribute.UpdateBuffTrigger(BuffTriggerTypes.HitObstacle, 1f);
        //玩家扣血處理
        float damage = 0;
        // Damage stays 0 when there is no level control or NPC. Otherwise it comes from the NPC's
        // level and attack and the player's level and defence, with defence cast to uint.
        if(UnitySingleton<GameManager>.Instance.MainLevelControl && UnitySingleton<GameManager>.Instance.MainLevelControl.npc != null)
        {
            damage = GameFormula.DamagValue(UnitySingleton<GameManager>.Instance.MainLevelControl.npc.MobLV, UnitySingleton<GameManager>.Instance.MainLevelControl.npc.Atk, Attribute.CharaLV, (uint)Attribute.Def);
        }

        // Attribute.Bumped may change the damage through ref and decides the result; only the
        // Damage result lowers energy.
        BumpedResultType bumpedResult = Attribute.Bumped(ref damage);
        switch(bumpedResult)
        {
        case BumpedResultType.Damage:
            character.Damaged();
            if(UnitySingleton<GameManager>.Instance.MainLevelControl)
            {
                UnitySingleton<GameManager>.Instance.MainLevelControl.CurrentEnergy -= damage;
            }
            break;
        case BumpedResultType.Destroy:
        case BumpedResultType.BumpAway:
            // The obstacle is knocked away: all its colliders, including those on inactive
            // children, are disabled so it cannot hit again, and it gets a light-gravity body.
            ObstacleRoot obstacleRoot = target.GetComponent<ObstacleRoot>();
            if(obstacleRoot != null && obstacleRoot.Root != null)
            {
                GameObject obstacle = obstacleRoot.Root;
                Collider2D[] colliders = obstacle.GetComponentsInChildren<Collider2D>(true);
                foreach(Collider2D collider in colliders)
                {
                    collider.enabled = false;
                }
                if(obstacle.rigidbody2D == null)
                    obstacle.AddComponent<Rigidbody2D>();
                obstacle.rigidbody2D.gravityScale = 0.5f;
                // Impulse at the player's position, scaled by 6. With horizontal velocity 5, the
                // force is (30, a random value from 0 to 24).
                obstacle.rigidbody2D.AddForceAtPosition(new Vector2(rigidbody2D.velocity.x, Random.Range(0f, rigidbody2D.velocity.x * 0.8f)) * 6f, transform.position, ForceMode2D.Impulse);

                Destroy(obstacle, 2f);
            }
            break;
        }
    }

    public void Dead()
    {
        // Makes PetAttackUpdate switch to its return phase on the next frame.
        petAttackEnd = 0;
        StopRunning();
        character.Dead();
        isDead = true;
    }

    public void Revive()
    {
        character.Revive();
        isDead = false;
    }

    /// <summary>
    /// Called when the character lands. It clears the DoubleJump state set in FixedUpdate and
    /// shakes the camera while enlarged.
    /// </summary>
    public void JustGround()
    {
        if(HasEnlarge)
        {
            UnitySingleton<GameManager>.Instance.MainLevelControl.LevelCamera.Shake();
        }
        Attribute.UpdateBuffTrigger(BuffTriggerTypes.DoubleJump, false);

        if(UnitySingleton<TutorialManager>.Instance.IsInTutorial &&
            UnitySingleton<TutorialManager>.Instance.CurrentState.StateName == "TutorialStep_1")	//教學：第一步－金幣收集
        {
            UnitySingleton<TutorialManager>.Instance.PauseTime();
            UnitySingleton<TutorialManager>.Instance.NextStep();
        }
    }
    /// <summary>
    /// Fires a pet projectile at the level's enemy. It returns early when there is no enemy, the
    /// type is outside 1 to 3, or the pool gives no instance.
    /// </summary>
    public void PetAttack(int attackType)
    {
        if(UnitySingleton<GameManager>.Instance.MainLevelControl.Enemy == null)
            return;

        if(attackType < 1 || attackType > 3)
            return;

        GameObject petAttack = null;

        if(UnitySingleton<GameManager>.Instance.MainLevelControl.EffectPool)
            petAttack = UnitySingleton<GameManager>.Instance.MainLevelControl.EffectPool.GetGameObjectInstance(Attribute.PetAttackEffect[attackType - 1]);

        if(!petAttack)
            return;

        Projectile projectile = petAttack.GetComponent<Projectile>();
        if(!projectile)
            projectile = petAttack.AddComponent<Projectile>();
        // Projectiles of the AlwaysOne duration type get at least the player's speed + 2 so they
        // outrun the player. For example, a speed of 6 raises a slower projectile to 8.
        if(projectile.DurationType == DurationTypes.AlwaysOne)
        {
            projectile.moveSpeed = Mathf.Max(projectile.moveSpeed, Attribute.Speed + 2.0f);
        }
        petAttack.layer = LayerConst.PROJECTILE_LAYER;
        projectile.intTag = attackType;

        if(petPOSTrans)
        {
            // A cast effect that is already showing is left alone. Otherwise all are hidden and
            // only the chosen one is shown, so at most one is visible.
            if(!petCastEffect[attackType - 1] || !petCastEffect[attackType - 1].activeSelf)
            {
                foreach(GameObject effect in petCastEffect)
                {
                    if(effect)
                        effect.SetActive(false);
                }
                if(!petCastEffect[attackType - 1])
                {
                    int idx = attackType - 1;
                    petCastEffect[idx] = UnitySingleton<GameManager>.Instance.MainLevelControl.EffectPool.GetGameObjectInstance(Attribute.PetCastEffect[idx]);
                    if(petCastEffect[idx])
                    {
                        // Assigning a parent keeps the world scale and changes the local scale, so
                        // the pooled local scale is saved and put back.
                        Vector3 scale = petCastEffect[idx].transform.localScale;
                        petCastEffect[idx].transform.parent = petPOSTrans;
                        petCastEffect[idx].transform.localScale = scale;
                        petCastEffect[idx].transform.localPosition = Vector3.zero;
                        petCastEffect[idx].SetActive(true);
                    }
                }
                else
                {
                    petCastEffect[attackType - 1].SetActive(true);
                }
            }
            projectile.StartMove(petPOSTrans.position, UnitySingleton<GameManager>.Instance.MainLevelControl.Enemy, true, UnitySingleton<GameManager>.Instance.MainLevelControl.ProjectileObjectFinished);
        }
        else
        {
            projectile.StartMove(transform.position, UnitySingleton<GameManager>.Instance.MainLevelControl.Enemy, true, UnitySingleton<GameManager>.Instance.MainLevelControl.ProjectileObjectFinished);
        }

        // Removing before adding keeps PetAttackUpdate in the delegate only once, however many
        // attacks overlap.
        updateAction -= PetAttackUpdate;
        updateAction += PetAttackUpdate;
        // The raise timer restarts only if the previous attack window has ended; an attack inside
        // the window continues the ease already in progress.
        if(petAttackEnd < Time.time)
        {
            petAttackTimer = 0f;
        }
        petAttackEnd = Time.time + 1;

        character.PetAttack(true);
    }

    /// <summary>
    /// update buffer effect
    /// </summary>
    /// <param name="type">Buff類型 ( scene , battle )</param>
    public void UpdateBuffer(LastingTypes type, float value)
    {
        Attribute.UpdateBuff(type, value);
    }

    /// <summary>
    /// Shows the character cast effect for attackType (1 to 3), hiding the others first. Unlike
    /// PetAttack, it hides and re-shows even when the chosen effect is already active.
    /// </summary>
    public void CharaAttack(int attackType)
    {
        if(attackType < 1 || attackType > 3)
            return;

        foreach(GameObject effect in charaCastEffect)
        {
            if(effect)
                effect.SetActive(false);
        }
        if(!charaCastEffect[attackType - 1])
        {
            int idx = attackType - 1;
            charaCastEffect[idx] = UnitySingleton<GameManager>.Instance.MainLevelControl.EffectPool.GetGameObjectInstance(Attribute.CharaCastEffect[idx]);
            if(charaCastEffect[idx])
            {
                Vector3 scale = charaCastEffect[idx].transform.localScale;
                charaCastEffect[idx].transform.parent = transform;
                charaCastEffect[idx].transform.localScale = scale;
                charaCastEffect[idx].transform.localPosition = Vector3.zero;
                charaCastEffect[idx].SetActive(true);
            }
        }
        else
        {
            charaCastEffect[attackType - 1].SetActive(true);				
        }
    }
    public void CharaStopAttack()
    {
        foreach(GameObject effect in charaCastEffect)
        {
            if(effect)
                effect.SetActive(false);
        }
    }

    void OnDestroy()
    {
        if(Attribute != null)
        {
            // Unhooks so the attribute no longer calls EffectChange on a destroyed component.
            Attribute.UnregeisterEffectChange(EffectChange);
        }
    }

    public void OnDrawGizmos()
    {
        if(HasMagnet)
        {
            Gizmos.color = new Color(0f, 0f, .5f, 0.5f);
            // Drawn with the unsquared range, around the collider's center.
            Gizmos.DrawSphere(collider2D.bounds.center, Attribute.CurrentMegnetRange);
        }
    }
    #endregion
}

/// <summary>
/// Tracks one shared display object and the hash codes of the buff effects that still need it;
/// RequirementExist stays true while any remain.
/// </summary>
public class EffectInfo<T>
{
    public T displayGO;
    private List<int> displayRequire = new List<int>();

    public EffectInfo()
    {

    }

    public EffectInfo(BuffEffect effect)
    {
        AddRequire(effect);
    }

    public bool RequirementExist
    {
        get
        {
            return displayRequire.Count > 0;
        }
    }

    public void AddRequire(BuffEffect effect)
    {
        if(effect == null)
            return;
        // Null effects are ignored, and an effect whose hash code is already listed is not added
        // again, so repeated adds count once.
        if(!displayRequire.Contains(effect.GetHashCode()))
            displayRequire.Add(effect.GetHashCode());
    }

    public void RemoveRequire(BuffEffect effect)
    {
        displayRequire.Remove(effect.GetHashCode());
    }
}
