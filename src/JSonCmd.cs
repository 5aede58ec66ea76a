using System.Collections.Generic;
using System.Text;
using MiniJSON;

/// <summary>
/// A JSON request on the server link: CmdTypeC.JSon, the UTF-8 text. The reply dispatcher is told
/// which function's reply to await.
/// </summary>
public class JSonCmd : INetCmd
{
    private readonly byte[] content;

    public JSonCmd(string json)
    {
        content = Encoding.UTF8.GetBytes(json);
        var request = Json.Deserialize(json) as Dictionary<string, object>;
        object function;
        if (request != null && request.TryGetValue("function", out function) && UnitySingleton<ReplyDispatcher>.Instance)
        {
            UnitySingleton<ReplyDispatcher>.Instance.Await(function as string);
        }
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
