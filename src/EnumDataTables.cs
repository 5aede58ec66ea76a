/*
 * Ties each data table enum value, through an EnumClassValue attribute, to a row type and a table
 * name string. Values count up from 0 in declaration order, so inserting a member shifts every
 * later number while appending at the end keeps them.
 */
using UnityEngine;
using System;

public enum EnumDataTables : int
{
    /// <summary>
    /// Null pairs a null type with the name "null", so code reading the attribute cannot count on a
    /// type being present.
    /// </summary>
    [EnumClassValue(null, "null")]
    Null,

    [EnumClassValue(typeof(StringData), "String_C")]
    String,

    [EnumClassValue(typeof(CharacterData), "Human_C")]
    Character,

    [EnumClassValue(typeof(FormulaData), "Formula_C")]
    Formula,

    [EnumClassValue(typeof(AbilityData), "AbilityLv_C")]
    Ability,

    [EnumClassValue(typeof(LVData), "LV_C")]
    LV,

    [EnumClassValue(typeof(SkateboardData), "Skateboard_C")]
    Skateboard,

    [EnumClassValue(typeof(SkillData), "Skill_C")]
    Skill,

    [EnumClassValue(typeof(StrengthenData), "Strong_C")]
    Strengthen,

    [EnumClassValue(typeof(TreasureData), "Treasure_C")]
    Treasure,

    [EnumClassValue(typeof(StoreData), "Store_C")]
    Store,

    [EnumClassValue(typeof(FriendGiftData), "FriendGift_C")]
    FriendGift,

    [EnumClassValue(typeof(MobData), "Mob_C")]
    Mob,

    [EnumClassValue(typeof(MobDebut), "MobDebut_C")]
    MobDebut,

    [EnumClassValue(typeof(UnlockData), "Unlock_C")]
    Unlock,

    [EnumClassValue(typeof(SceneDebutData), "SceneDebut_C")]
    SceneDebut,

    [EnumClassValue(typeof(ObstacleDebutData), "ObstacleDebut_C")]
    ObstacleDebut,

    /// <summary>
    /// The member name LinkUrl differs from both its type LinkData and its name Link_C, so neither
    /// can be derived from the enum name.
    /// </summary>
    [EnumClassValue(typeof(LinkData), "Link_C")]
    LinkUrl,
}
