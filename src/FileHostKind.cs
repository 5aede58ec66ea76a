using UnityEngine;

/// <summary>
/// Shows the host of the specific file data.
/// </summary>
public enum FileHostKind
{
    /// <summary>
    /// Facebook is 0, so it is the default value.
    /// </summary>
    Facebook,
    GameFile, // From game package
    DiskGameFile, // From disk external game package (assetbundle writes in disk)
}
