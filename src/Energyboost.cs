/// <summary>
/// Restores energy: a fixed amount, or a share of the maximum.
/// </summary>
public class Energyboost : Collectable
{
    public enum ValueTypes
    {
        Value,
        Percentage,
    }

    public ValueTypes ValueType;
    public float BaseValue;

    public override void TriggerEffect()
    {
        LevelControl level = UnitySingleton<GameManager>.Instance.MainLevelControl;
        if (level)
        {
            level.GainENBoost(BaseValue, ValueType);
        }
    }
}
