/*
 * Two source kinds numbered 1 and 2, so the default value 0 matches no member.
 */
using UnityEngine;

public enum GameFileSource
{
    FromAssetbundle = 1,
    FromResource = 2, // From GAMEFILE
}
