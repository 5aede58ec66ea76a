using System.Text;

/// <summary>
/// A JSON request on the server link: CmdTypeC.JSon, the UTF-8 text.
/// </summary>
public class JSonCmd : INetCmd
{
    private readonly byte[] content;

    public JSonCmd(string json)
    {
        content = Encoding.UTF8.GetBytes(json);
    }

    public System.Enum Protocol
    {
        get { return CmdTypeC.JSon; }
    }

    public byte[] Content
    {
        get { return content; }
    }

    public int Length
    {
        get { return content.Length; }
    }
}
