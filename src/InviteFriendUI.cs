using System.Collections.Generic;
using Facebook;
using UnityEngine;

/// <summary>
/// The invite screen: one row per Facebook friend of a player signed in to Facebook; rows are created
/// as needed, and those left over are hidden.
/// </summary>
public class InviteFriendUI : MonoBehaviour
{
    public GameObject FriendInvitePrefab;
    private List<FriendInviteDisplayer> rows = new List<FriendInviteDisplayer>();
    private UIGrid grid;

    private void Awake()
    {
        grid = GetComponentInChildren<UIGrid>();
    }

    private void OnEnable()
    {
        var friends = string.IsNullOrEmpty(UnitySingleton<GameManager>.Instance.PlayerFBID) ? new List<KeyValuePair<string, string>>() : FacebookFriends.Get();
        while (rows.Count < friends.Count)
        {
            var row = (Instantiate(FriendInvitePrefab) as GameObject).GetComponent<FriendInviteDisplayer>();
            grid.AddChild(row.transform);
            rows.Add(row);
        }
        for (int i = 0; i < rows.Count; i++)
        {
            rows[i].gameObject.SetActive(i < friends.Count);
            if (i < friends.Count)
            {
                rows[i].SetData(new FriendInviteData(friends[i].Key, friends[i].Value, ""));
            }
        }
        grid.Reposition();
    }
}
