/*
 * Holds one leaderboard entry, with an id that decides whether the entry is the local player's.
 */
using UnityEngine;

public class RankData
{
	public string Name;
	public uint Score;
	public uint Rank;
	public ushort LastUseCharacter;
	string imgUrl;
	string mfbid;
	bool isSelf;
	
	public RankData()
	{
		Name = string.Empty;
		Score = 0;
	}
	
	public RankData( string name, uint score, string imgurl, string fbid, ushort lastUseCharacter )
	{
		Name = name;
		Score = score;
		imgUrl = imgurl;
		mfbid = fbid;
		
		LastUseCharacter = lastUseCharacter;
		
		// Entries with no id count as the player's own; the default constructor leaves isSelf
		// false.
		if ( string.IsNullOrEmpty( mfbid ) )
		{ isSelf = true; }
	}
	
	public string ImgURL { get { return imgUrl; } }
	public string Fbid { get { return mfbid; } }
	public bool IsSelf { get { return isSelf; } }
}
