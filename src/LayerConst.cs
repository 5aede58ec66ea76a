/*
 * Holds three layer numbers as integer constants: 10, 12 and 13.
 */
using UnityEngine;

public static class LayerConst
{
    //訂名稱，在大量內容翻譯工作時，很難辨別層編號該用在哪邊
    public const int FLOOR_LAYER = 10;
    public const int ENEMY_LAYER = 12;
    public const int PROJECTILE_LAYER = 13;
}
