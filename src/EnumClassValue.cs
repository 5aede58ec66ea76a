using System;

/// <summary>
/// Pairs an enum member with a row class and the name of its table file.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class EnumClassValue : Attribute
{
    public EnumClassValue(Type classType, string fileName)
    {
        ClassType = classType;
        FileName = fileName;
    }

    public Type ClassType { get; private set; }

    public string FileName { get; private set; }
}
