using UnityEngine;

/// <summary>
/// Unload is 0, so a default value means not loaded.
/// </summary>
public enum ReadDataState
{
    Unload,
    Loading,
    ReadError,
    HaveLoad,
}
