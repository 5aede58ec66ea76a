using UnityEngine;

/// <summary>
/// Byte-backed. Order sets the stored values, so append new members only.
/// </summary>
public enum BuffTriggerTypes : byte
{
    Instance, // Instance 類不管有沒有在施放技能通通有作用的被動技能
    TriggerSprint, // 施放 Sprint 技能時才說話
    TriggerEnlarge, // 施放 Enlarge 技能時才說話
    TriggerDoubleJump, // 施放二段跳時才說話
    TriggerTransform, // 施放變身時才說話
    TriggerMegnet, // 施放 Megnet 技能時才說話
    TriggerJump, // 一段跳跳躍時才說話
    TriggerSlide, // 開始滑行時才說話
    TriggerRelay, // 使跑法發動時才說話
    TriggerAny, // 任意技能施放時（非時間經過的持續，而是能力發動當下）才說話
    Sprint, // Sprint 加速技能持續中
    Enlarge, // Enlarge 狀態持續中
    DoubleJump, // 二段跳狀態
    Transform, // 角色變身中
    Megnet, // Megnet 狀態持續中
    Slide, // 滑行狀態
    Relay, // 能力發動状态中有效
    HitObstacle, // 撞到障礙物時
    UsingSkateBoard, // 使用溜冰板狀態中
    UsingTreasure, // 裝滿技能寶箱狀態中
};
