/*
 * Serializable record for one event; by default its window runs from DateTime.MinValue to
 * DateTime.MaxValue, so an unset window has no bounds.
 */
using System;

[Serializable]
public class ActivityData
{
    public ushort ID;
    public string Title;
    public string ContentTexture;
    public DateTime StartTimeUTC = DateTime.MinValue;
    public DateTime EndTimeUTC = DateTime.MaxValue;

    public ActivityData() { }

    public ActivityData(ushort id)
    {
        ID = id;
        Title = "Event " + id;
    }
}
