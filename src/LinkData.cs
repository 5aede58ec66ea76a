/// <summary>
/// Plain record holding an id and three link URL strings.
/// </summary>
public class LinkData
{
	public byte ID;
	public string Link_URL_1;
	public string Link_URL_2;
	public string Link_URL_FB;
}
