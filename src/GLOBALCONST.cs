/*
 * Global constants: a test account id with a runtime flag, version numbers, and the base file
 * names of the data tables.
 */
using UnityEngine;

public static class GLOBALCONST
{
	public const string TestAccountGuid = "em7PBOH7IEOmFEqJIeTmag==";
	/// <summary>
	/// Mutable at runtime, unlike the const id above it.
	/// </summary>
	public static bool IsTestAccount = false;

    //Version Control
	public const bool IS_WEBVIEW_ENABLE = false;
    public const int COUNTRY_VERSION = 2;//0=World Ver,1=HK Ver,2=TW Ver
    public const int APPMAIN_VERSION = 47;
	public const int FIXED_VERSION = 0;
    public const int MODIFIED_VERSION = 0;
    public static string APP_VERSION = COUNTRY_VERSION + "." + APPMAIN_VERSION + "." + FIXED_VERSION + "." + MODIFIED_VERSION;

    public static class DataTableFileName
	{
		/// <summary>
		/// Base names with no extension or folder.
		/// </summary>
		public const string ABILITYDATA	= "AbilityLv_C";
		public const string FORMULADATA	= "Formula_C";
		public const string CHARACTERDATA	= "Human_C";
		public const string LVDATA	= "LV_C";
		public const string SKATEBOARDDATA	= "Skateboard_C";
		public const string SKILLDATA	= "Skill_C";
		public const string STRINGDATA	= "String_C";
		public const string STRENGTHENDATA	= "Strong_C";
		public const string TREASUREDATA	= "Treasure_C";
		public const string STOREDATA	= "Store_C";
		public const string FRIENDGIFTDATA	= "FriendGift_C";
		public const string NPCDATA	= "Mob_C";
		public const string MOBDEBUTDATA	= "MobDebut_C";
		public const string UNLOCKDATA	= "Unlock_C";
		public const string SCENEDEBUTDATA	= "SceneDebut_C";
		public const string OBSTACLEDEBUTDATA	= "ObstacleDebut_C";
		public const string LINKDATA = "Link_C";
	}
}
