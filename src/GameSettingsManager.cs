using UnityEngine;

/// <summary>
/// The player's settings, kept on the device.
/// </summary>
public static class GameSettingsManager
{
    private const string KEY_LEFTRIGHTCONTROL = "leftrightcontrol";

    /// <summary>
    /// Swaps the jump and slide controls between the left and right sides of the screen.
    /// </summary>
    public static bool LeftRightControlOn
    {
        get { return PlayerPrefs.GetInt(KEY_LEFTRIGHTCONTROL, 0) == 1; }
    }
}
