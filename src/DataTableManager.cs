/*
 * Singleton that loads game data tables from JSON text resources into the base class's store,
 * keyed by each table's row class type, and serves lookups by table enum. Each EnumDataTables
 * value resolves through CommonFunction.RetrieveEnum to a class type and a file name; a value
 * missing either is skipped. Rows are keyed by a field chosen per table, and the String table is
 * handed to ProcessStringData instead. LoadTable must run before any lookup; ReloadData drops a
 * table's entry and loads its text again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DataTableManager : DataTableManagerBasic
{
    private static DataTableManager _instance;
    /// <summary>
    /// Private, so Instance is the only creator; DataState gets one slot per enum value, and the
    /// enum overloads below cast a table to int to address it.
    /// </summary>
    private DataTableManager()
    {
        DataState = new ReadDataState[Enum.GetValues(typeof(EnumDataTables)).Length];
    }

    public static DataTableManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new DataTableManager();
            return _instance;
        }
    }

    ~DataTableManager()
    {
        _instance = null;
    }

    /// <summary>
    /// Loads the text at Json/&lt;FileName&gt; through ResourceCenter for each enum value; values
    /// with an empty file name stay unloaded, and LoadIntoTable skips those with no class type.
    /// </summary>
    public void LoadTable()
    {
        foreach (EnumDataTables enumTable in Enum.GetValues(typeof(EnumDataTables)))
        {
            EnumClassValue enumInfo = CommonFunction.RetrieveEnum<EnumClassValue>(enumTable);
            if (!string.IsNullOrEmpty(enumInfo.FileName))
            {
                string content = ResourceCenter.LoadText("Json/" + enumInfo.FileName);
                LoadIntoTable(enumTable, content);
            }
        }
    }

    /// <summary>
    /// Returns without change when the table has no class type or no file name; otherwise the old
    /// entry for the class type is removed before the fresh text is loaded.
    /// </summary>
    public void ReloadData(EnumDataTables dataTables)
    {
        EnumClassValue enumInfo = CommonFunction.RetrieveEnum<EnumClassValue>(dataTables);
        if (enumInfo.ClassType == null)
            return;
        if (!string.IsNullOrEmpty(enumInfo.FileName))
        {
            string content = ResourceCenter.LoadText("Json/" + enumInfo.FileName);
            _dataDictionary.Remove(enumInfo.ClassType);
            LoadIntoTable(dataTables, content);
        }
    }

    /// <summary>
    /// InitLinkUrls runs only after the loop, so it sees every table already reloaded.
    /// </summary>
    public void ReloadAllData()
    {
        foreach (EnumDataTables enumTable in Enum.GetValues(typeof(EnumDataTables)))
        {
            ReloadData(enumTable);
        }

        UnitySingleton<GameManager>.Instance.InitLinkUrls();
    }

    /// <summary>
    /// The enum overloads forward to the base class's int-indexed versions.
    /// </summary>
    public void LoadTableError(EnumDataTables tableKind)
    {
        LoadTableError((int)tableKind);
    }

    private void SetFileState(EnumDataTables tableKind, ReadDataState state)
    {
        SetFileState((int)tableKind, state);
    }

    /// <summary>
    /// The switch picks the row field used as key: StrongLv for Strengthen, lv for LV, MobID for
    /// both Mob and MobDebut, and ID for every other table.
    /// </summary>
    private void LoadIntoTable(EnumDataTables tableKind, string content)
    {
        EnumClassValue enumInfo = CommonFunction.RetrieveEnum<EnumClassValue>(tableKind);
        if(enumInfo.ClassType == null)
            return;
        switch (tableKind)
        {
            case EnumDataTables.String:
                ProcessStringData(content);
                break;

            case EnumDataTables.Strengthen:
                LoadData(enumInfo.ClassType, "StrongLv", content);
                break;

            case EnumDataTables.LV:
                LoadData(enumInfo.ClassType, "lv", content);
                break;

            case EnumDataTables.Mob:
            case EnumDataTables.MobDebut:
                LoadData(enumInfo.ClassType, "MobID", content);
                break;

            default:
                LoadData(enumInfo.ClassType, "ID", content);
                break;
        }
    }

    /// <summary>
    /// Returns null when the table has no class type; otherwise the instance lookup runs against
    /// that type.
    /// </summary>
    public static object GetData(EnumDataTables tableKind, object key)
    {
        EnumClassValue enumInfo = CommonFunction.RetrieveEnum<EnumClassValue>(tableKind);
        if(enumInfo.ClassType == null)
            return null;
        return Instance.GetData(enumInfo.ClassType, key);
    }

    public static string GetString(ushort id)
    {
        return Instance.GetString_Instance(id);
    }

	public static string GetString(int id)
	{
		return Instance.GetString_Instance(id);
	}

	/// <summary>
	/// The option's int value indexes YesNoStringIdList, so 0 picks the Yes id and 1 the No id; any
	/// other value throws, as the list has two entries.
	/// </summary>
	public static string GetString(YesNoOption option)
	{
		return Instance.GetString_Instance(StringIdConst.YesNoStringIdList [(int)option]);
	}

    /// <summary>
    /// The as cast turns any result that is not a CharacterData, including null, into null.
    /// </summary>
    public static CharacterData GetCharacterData(ushort id)
    {
        return GetData(EnumDataTables.Character, id) as CharacterData;
    }

    /// <summary>
    /// Returns null for a table without a class type, so callers should check before iterating.
    /// </summary>
    public static IList<object> GetAllDataOfOneType(EnumDataTables tableKind)
    {
        EnumClassValue enumInfo = CommonFunction.RetrieveEnum<EnumClassValue>(tableKind);
        if (enumInfo.ClassType == null)
            return null;
        return Instance.GetAllDataOfOneType(enumInfo.ClassType);
    }
}
