/// <summary>
/// Plain record for one friend gift row: flag, icon, type, id and count.
/// </summary>
public class FriendGiftData
{
	public ushort ID;
	public byte Flag;
	public string IconID;
	public byte FriendGifttype;
	public ushort FriendGiftID;
	public uint FriendGiftNumber;
}
