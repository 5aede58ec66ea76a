/*
 * Fills one ranking row's rank, name and score labels from a RankData, and takes the friend's
 * picture from the shared FBPictures cache by the row's Fbid.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the friends ranking.
/// </summary>
public class FriendRankDisplayer : MonoBehaviour
{
    /// <summary>
    /// Friends' profile pictures by their Facebook id.
    /// </summary>
    public static Dictionary<string, Texture> FBPictures = new Dictionary<string, Texture>();

    [SerializeField]
    private UILabel rankLabel;
    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private UILabel scoreLabel;
    [SerializeField]
    private UITexture picture;

    public RankData Data { get; private set; }

    public void UpdateData(RankData data)
    {
        Data = data;
        rankLabel.text = data.Rank.ToString();
        nameLabel.text = data.Name;
        scoreLabel.text = data.Score.ToString();
        Texture texture;
        // A row with no Fbid, or whose picture is not yet cached, shows no picture instead of
        // keeping the texture left from earlier data.
        picture.mainTexture = data.Fbid != null && FBPictures.TryGetValue(data.Fbid, out texture) ? texture : null;
    }
}
