/// <summary>
/// One row of the String table, one text column per language.
/// </summary>
public class StringData
{
    /// <summary>
    /// The language shown: 0 English, 1 Traditional Chinese, in the order of the text columns and of
    /// StringIdConst.PreDefinedMsgs.
    /// </summary>
    public static int LanguageSettingIndex = 0;

    public ushort ID;
    public string English;
    public string TraditionalChinese;
}
