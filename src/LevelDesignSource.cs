/*
 * Two level design source kinds numbered 1 and 2, leaving default 0 unnamed.
 */
using UnityEngine;

public enum LevelDesignSource
{
    FromAssetbundle = 1,
    FromResource = 2, // From GAMEFILE
}
