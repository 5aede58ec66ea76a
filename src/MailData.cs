using System;

[Serializable]
public class MailData
{
	/// <summary>
	/// Mail is either a gift or a news item.
	/// </summary>
	public enum MailTypes{Gift,News}
	
	public MailTypes MailType;
	//If message do not read, NewMail is "true"
	public bool NewMail;
	public string sender_fbid;
	public DateTime valid_date;
	public uint item1;
	public uint item2;
	//If press delete button, delete is "true"
	public bool delete;
		
	public ushort dataID;
	
	/// <summary>
	/// A mail counts as gone once deleted or once UtcNow is past valid_date, so valid_date has to
	/// be in UTC.
	/// </summary>
	public bool IsDelete()
	{
		return delete || DateTime.UtcNow > valid_date;
	}
}
