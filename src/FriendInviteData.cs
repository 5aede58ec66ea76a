/*
 * Holds one invitable friend; the token and image URL are set only by the three-argument
 * constructor, so the parameterless constructor leaves both null.
 */
using UnityEngine;

public class FriendInviteData
{
	public string Name;
	public string Description;
	public uint Num;
	string fbToken;
	string imgUrl;
	public string FBToken{get{return fbToken;}}
	public string ImgURL{get{return imgUrl;}}
	
	public FriendInviteData () 
	{
		Name = string.Empty;
		Description = string.Empty;
		Num = 0;
	}
	
	public FriendInviteData (string id, string name, string imgurl) 
	{
		fbToken = id;
		Name = name;
		imgUrl = imgurl;
		Description = string.Empty;
		Num = 0;
	}	
}
