using System;
using UnityEngine;

public static class CommonFunction
{
    /// <summary>
    /// The attribute of type T on an enum member, or null when it has none.
    /// </summary>
    public static T RetrieveEnum<T>(Enum value) where T : Attribute
    {
        var field = value.GetType().GetField(value.ToString());
        return field == null ? null : (T)Attribute.GetCustomAttribute(field, typeof(T));
    }

    public static void DebugError(string message)
    {
        Debug.LogError(message);
    }
}
