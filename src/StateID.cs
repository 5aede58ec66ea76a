using UnityEngine;

/// <summary>
/// NullStateID must stay 0 to mean no state.
/// </summary>
public enum StateID : int
{
    NullStateID = 0,//Use this ID to represent no state or enter the state machine state
    EnterSceneStateID,
    IdleStateID,
    SpawnObstacleStateID,
    AttackStateID,
    DyingStateID,
    DeadStateID,
    LeaveSceneStateID,
}
