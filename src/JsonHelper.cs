using System.Collections.Generic;

/// <summary>
/// Read access to one parsed JSON object (as MiniJSON gives it); a missing key reads as null.
/// </summary>
public class JsonHelper
{
    public JsonHelper(object content)
    {
        ContentDictionary = content as Dictionary<string, object> ?? new Dictionary<string, object>();
    }

    public Dictionary<string, object> ContentDictionary { get; private set; }

    public object this[string key]
    {
        get
        {
            object value;
            return ContentDictionary.TryGetValue(key, out value) ? value : null;
        }
    }
}
