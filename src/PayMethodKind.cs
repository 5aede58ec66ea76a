/*
 * Three payment kinds with explicit values 0, 1 and 2.
 */
using UnityEngine;

public enum PayMethodKind
{
    Diamond = 0,
    Coin = 1,
    Purchased = 2,
}
