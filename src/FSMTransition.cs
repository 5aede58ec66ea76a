using UnityEngine;

/// <summary>
/// NullTransition must stay 0 so default values mean no transition.
/// </summary>
public enum FSMTransition : int
{
    NullTransition = 0, // Use this transition to represent no transition
    GotoIdle,
    GotoSpawnObstacle,
    GotoAttack,
    GotoDying,
    GotoDie,
    GotoLeaveScene,
}
