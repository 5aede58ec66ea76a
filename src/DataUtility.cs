/*
 * Builds typed objects from loose data: CreateObject copies a name-keyed dictionary into a new
 * object's public fields, converting each value to the field's type, and DeserializeObject reads
 * an object from XML text; the two share no state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

public static class DataUtility
{
    /// <summary>
    /// A new T whose public fields take the dictionary's values of the same names; other keys are
    /// ignored.
    /// </summary>
    public static T CreateObject<T>(Dictionary<string, object> values) where T : new()
    {
        T result = new T();
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            object value;
            // A missing key or a null value leaves the field at its default.
            if (!values.TryGetValue(field.Name, out value) || value == null)
            {
                continue;
            }
            Type type = field.FieldType;
            if (type.IsEnum)
            {
                // Enums take the value's number, so a value of 2 sets the member whose value is 2.
                field.SetValue(result, Enum.ToObject(type, Convert.ToInt64(value)));
            }
            else if (type == typeof(DateTime))
            {
                // Date text with no zone is read as UTC and kept in UTC.
                field.SetValue(result, DateTime.Parse(Convert.ToString(value), null, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal));
            }
            else
            {
                field.SetValue(result, Convert.ChangeType(value, type));
            }
        }
        return result;
    }

    public static T DeserializeObject<T>(string xml)
    {
        using (var reader = new StringReader(xml))
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }
}
