/// <summary>
/// An element orb: a plain one makes the pet attack, a special one calls the big character.
/// </summary>
public class Orb : Collectable
{
    public enum OrbType
    {
        Wind,
        Water,
        Fire,
        WindSpecial,
        WaterSpecial,
        FireSpecial,
    }

    public OrbType Type;

    public override void TriggerEffect()
    {
        LevelControl level = UnitySingleton<GameManager>.Instance.MainLevelControl;
        if (level)
        {
            level.GainOrb(Type);
        }
    }
}
