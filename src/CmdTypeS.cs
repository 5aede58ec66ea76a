/*
 * Enumerates server command kinds numbered from zero in order; Empty is 0, LoginResult 5.
 */
using UnityEngine;

public enum CmdTypeS
{
    Empty,
    ThroughputTest,
    AppVerS,
    EnterBattleResult,
    RewardInfo,
    LoginResult,
}
