using UnityEngine;

// 釋放資源型態
public enum AssetbundleReleaseType
{
    // 釋放不使用的
    UnloadUnuse,

    // 全部釋放
    UnloadAll,

    // 不釋放，留防萬一
    None,
}
