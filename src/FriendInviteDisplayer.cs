using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the invite list: the friend's name, and a button that invites that friend.
/// </summary>
public class FriendInviteDisplayer : MonoBehaviour
{
    /// <summary>
    /// The invite button last clicked, which the reply disables once the friend is invited.
    /// </summary>
    public static UIButton CurrentClickedButton;

    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private UIButton inviteButton;

    public FriendInviteData Data { get; private set; }

    void Awake()
    {
        EventDelegate.Add(inviteButton.onClick, Invite);
    }

    public void SetData(FriendInviteData data)
    {
        Data = data;
        nameLabel.text = data.Name;
        List<string> invited = UnitySingleton<GameManager>.Instance.InvitedFriends;
        inviteButton.isEnabled = invited == null || !invited.Contains(data.FBToken);
    }

    private void Invite()
    {
        if (Data == null)
        {
            return;
        }
        CurrentClickedButton = inviteButton;
        UnitySingleton<ServerRequest>.Instance.InviteFriend(Data.FBToken);
    }
}
