/// <summary>
/// Holds one ability entry as public fields with no behavior: ushort ids for name, info and level
/// name, an icon string, a type byte, three values and a gold cost.
/// </summary>
public class AbilityData
{    
    public ushort ID;
    public ushort AbilityName;
    public string Icon;
    public ushort AbilityInfo;
    public byte AbilityType;
    public ushort AbilityValue01;
    public ushort AbilityValue02;
    public ushort AbilityValue03;
    public ushort LVName;
    public ushort Goldcast;
}
