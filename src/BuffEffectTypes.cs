using UnityEngine;

/// <summary>
/// Byte-backed, so at most 256 members.
/// </summary>
public enum BuffEffectTypes : byte
{
    None,
    ExtraExp,
    RegenHP,
    ExtraCoin,
    ExtraScore, // 讓物件額外提供 Score
    ItemTimeBonus, // 讓 BuffItem 的持續時間變長或短
    SpeedBonus, // 速度加成
    SpecificSkillChargeBonus, // 特殊技能冷卻時間加成：百分比增減
    SpecificSkillEffctTimeBonus, // 磁力吸收效果時間增加的算法：百分比增減
    SpecificSkillActTimeBonus, // 磁力吸收持續時間增加的算法：百分比增減
    SpecificSkillRadiusBonus, // 磁力吸收半徑增加的算法：百分比增減
    DamageReduce, // 承受傷害降低的算法：百分比減少
    DamageDodge, // 閃避傷害：百分比
    ReviveTimes, // 復活次數： 數量
    ReviveHP, // 復活 HP： 百分比
    CoinBonus, // 取得金錢量增減的算法：百分比
    ScoreBonus, // 取得經驗值增減的算法：百分比
    RegenBonus, // 取得懶人包/體力增減的算法：百分比
    CreateCoinObj, // 製造出 Objects 為金錢的算法：百分比
    CreateScoreObj, // 製造出 Objects 為經驗值的算法：百分比
    CreateRegenObj, // 製造出 Objects 為 AP 的算法：百分比
    CreateSpecificObj, // 製造出 Objects 為特定物件的算法：百分比
    ReduceHPCost, // 降低 Sprint 時 HP 消耗，用於 PetSkills
    EXPBonus, // 取得的經驗值的增強/減弱百分比
    TriggerHighSprint, // 開啟高速衝刺消耗HP
    TriggerEnlarge, // 開啟巨大化的效果
    TriggerTransform,
    TriggerSprint,
    DestroyObstacle,
    AttributeBonus,
    CharaEleBonus, // 可攜帶角色屬性強化(角色相關)
	PetEleBonus, // 可攜帶角色屬性強化(狗獸相關)
    Enlarge,
	Magnet,
	Sprint,
    /// <summary>
    /// Pinned to 36 to keep table values stable; the members before it run 0 through 35.
    /// </summary>
    SpecileBackground = 36,
    /// <summary>
    /// Later members count up from 36.
    /// </summary>
    TriggerMagnet,
    HighSprint,
	MinMagnet,
	Transform,
	CreateSkillObject,
    CreateDestroyerSkillObject,
};
