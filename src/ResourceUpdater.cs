using System;

/// <summary>
/// Downloads updated game files. ResourceCenter's file source is fixed to Resources, so there is
/// never anything to update.
/// </summary>
public static class ResourceUpdater
{
    public static bool IsUpdating
    {
        get { return false; }
    }

    public static int UpdatingFileCount
    {
        get { return 0; }
    }

    public static float CurrentLoadingFileProgress
    {
        get { return 0f; }
    }

    private static Action finishAction;

    public static void DelFinishAction(Action action)
    {
        finishAction -= action;
    }
}
