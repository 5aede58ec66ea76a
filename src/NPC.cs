/// <summary>
/// An enemy of the run, made from its Mob row.
/// </summary>
public class NPC
{
    private readonly MobData data;

    public NPC(ushort mobID)
    {
        data = DataTableManager.GetData(EnumDataTables.Mob, mobID) as MobData ?? new MobData();
        CurrentHP = (int)data.MobHp;
    }

    public string MobModel { get { return data.MobModel; } }

    public int MobLV { get { return data.MobLV; } }

    public int Atk { get { return data.MobAtk; } }

    public uint Def { get { return data.MobDef; } }

    public int MaxHP { get { return (int)data.MobHp; } }

    public int CurrentHP { get; set; }

    /// <summary>
    /// 1 wind, 2 water, 3 fire, as the orbs number them.
    /// </summary>
    public int MobElement { get { return data.MobProperty; } }
}
