/// <summary>
/// Values of Skill.SkillContinueType. 1 lasts for the character's life (see Skill.GetBuffEffect).
/// </summary>
public static class SkillContinueTypes
{
    /// <summary>
    /// A skill that charges during the run and fires again each time it is charged; the others fire
    /// once when the run starts.
    /// </summary>
    public const byte Stack = 2;
}
