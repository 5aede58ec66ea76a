/*
 * Enumerates client command kinds numbered from zero in order, Empty being 0.
 */
using UnityEngine;

public enum CmdTypeC
{
    Empty,
    Login,
    AppVerC,
    EnterBattle,
    FinishBattle,
    Composite,
    JSon,
}
