using UnityEngine;

/// <summary>
/// Something the runner picks up. The plain kind hands its collection type and values to the
/// level; Orb and Energyboost do their own.
/// </summary>
public class Collectable : MonoBehaviour
{
    public LevelControl.CollectionTypes CollectionType;
    public float[] Values = new float[0];

    public virtual void TriggerEffect()
    {
        LevelControl level = UnitySingleton<GameManager>.Instance.MainLevelControl;
        if (level)
        {
            level.GainObject(CollectionType, Values);
        }
    }
}
