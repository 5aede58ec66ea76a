/*
 * Holds a single string constant whose value is invited-names.
 */
using UnityEngine;

public static class InviteFriendConst
{
    public const string InvitedFriendNames = "invited-names";
}
