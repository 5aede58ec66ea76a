using UnityEngine;

/// <summary>
/// Background music and sound effects. A missing clip (null) plays nothing.
/// </summary>
public static class AudioController
{
    public static AudioClip CurrentBGM { get; private set; }

    public static bool IsBGMPlaying { get; private set; }

    public static AudioClip LastSE { get; private set; }

    public static void PlayBGM(AudioClip clip)
    {
        CurrentBGM = clip;
        PlayBGM();
    }

    /// <summary>
    /// Resumes the current music.
    /// </summary>
    public static void PlayBGM()
    {
        IsBGMPlaying = CurrentBGM != null;
    }

    public static void PauseBGM()
    {
        IsBGMPlaying = false;
    }

    public static void PlaySE(AudioClip clip)
    {
        if (clip != null)
        {
            LastSE = clip;
        }
    }
}
