using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Holds the loaded tables: per row type, the rows in the file's order and an index by key column.
/// A key matches by its number whatever its boxed type, so byte, int and ushort keys find the same
/// row.
/// </summary>
public class DataTableManagerBasic
{
    protected class DataTable
    {
        public readonly List<object> Rows = new List<object>();
        public readonly Dictionary<object, object> Index = new Dictionary<object, object>();
    }

    private static readonly JsonSerializerOptions rowOptions = new JsonSerializerOptions { IncludeFields = true };

    public ReadDataState[] DataState;

    protected Dictionary<Type, DataTable> _dataDictionary = new Dictionary<Type, DataTable>();

    private Dictionary<object, StringData> _strings = new Dictionary<object, StringData>();

    public DataTableManagerBasic()
    {
    }

    private static object NormalizeKey(object key)
    {
        if (key is string || key == null)
        {
            return key;
        }
        return Convert.ToInt64(key);
    }

    private static List<object> ReadRows(Type rowType, string json)
    {
        var rows = new List<object>();
        if (string.IsNullOrEmpty(json))
        {
            return rows;
        }
        using (JsonDocument doc = JsonDocument.Parse(json))
        {
            foreach (JsonElement element in doc.RootElement.EnumerateArray())
            {
                rows.Add(element.Deserialize(rowType, rowOptions));
            }
        }
        return rows;
    }

    /// <summary>
    /// Reads a JSON array of rows; the first row with a given key is the one the key finds.
    /// </summary>
    public void LoadData(Type rowType, string keyColumn, string json)
    {
        var table = new DataTable();
        var keyField = rowType.GetField(keyColumn);
        foreach (object row in ReadRows(rowType, json))
        {
            table.Rows.Add(row);
            object key = NormalizeKey(keyField.GetValue(row));
            if (!table.Index.ContainsKey(key))
            {
                table.Index.Add(key, row);
            }
        }
        _dataDictionary[rowType] = table;
    }

    public void ProcessStringData(string json)
    {
        _strings = new Dictionary<object, StringData>();
        foreach (StringData row in ReadRows(typeof(StringData), json))
        {
            _strings[NormalizeKey(row.ID)] = row;
        }
    }

    /// <summary>
    /// The row with the key, or a blank row when the loaded table lacks it; null when the table is
    /// not loaded.
    /// </summary>
    public object GetData(Type rowType, object key)
    {
        DataTable table;
        if (!_dataDictionary.TryGetValue(rowType, out table))
        {
            return null;
        }
        object row;
        if (key != null && table.Index.TryGetValue(NormalizeKey(key), out row))
        {
            return row;
        }
        return Activator.CreateInstance(rowType);
    }

    public IList<object> GetAllDataOfOneType(Type rowType)
    {
        DataTable table;
        if (!_dataDictionary.TryGetValue(rowType, out table))
        {
            return new List<object>();
        }
        return table.Rows.AsReadOnly();
    }

    /// <summary>
    /// The text in the language StringData.LanguageSettingIndex selects, or "" for an unknown id.
    /// </summary>
    public string GetString_Instance(int id)
    {
        StringData row;
        if (!_strings.TryGetValue(NormalizeKey(id), out row))
        {
            return string.Empty;
        }
        string text = StringData.LanguageSettingIndex == 1 ? row.TraditionalChinese : row.English;
        return text ?? string.Empty;
    }

    public void LoadTableError(int tableIndex)
    {
        SetFileState(tableIndex, ReadDataState.ReadError);
        Debug.LogError("Data table " + (EnumDataTables)tableIndex + " failed to load");
    }

    public void SetFileState(int tableIndex, ReadDataState state)
    {
        DataState[tableIndex] = state;
    }
}
