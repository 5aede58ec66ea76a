using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using Cynelor.Treenet;
using Cynelor.Treenet.Interface;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Turns each server reply into the Result class of its function and runs it on the main thread.
/// Requests go one at a time and are answered in order, so a reply belongs to the oldest request
/// not yet answered; after it is handled, ServerRequest may send the next one. A notice the server
/// pushes names its own function and answers no request.
/// </summary>
public class ReplyDispatcher : UnitySingleton<ReplyDispatcher>, IConnectionObserver
{
    private static readonly Dictionary<string, Func<Http.IProcessJsonResult>> resultOfFunction = new Dictionary<string, Func<Http.IProcessJsonResult>>
    {
        { "login", () => new LoginResult() },
        { "playgame", () => new EnterLevelResult() },
        { "buy", () => new BuyResult() },
        { "updateplayerdata", () => new UpdatePlayerDataResult() },
        { "treasureslotunlock", () => new UpdatePlayerDataResult() },
        { "strengthenattributes", () => new StrengthenAttributeResult() },
        { "buyrandomeffectitem", () => new BuyRandomEffectItemResult() },
        { "iap", () => new IapValidateResult() },
        { "upointiapvalidate", () => new IapValidateResult() },
        { "invitefriend", () => new InviteFriendResult() },
        { "sendmail", () => new SendMailResult() },
        { "receivemail", () => new ReceiveMailResult() },
        { "receiveallmail", () => new ReceiveAllMailResult() },
        { "system", () => new SystemResult() },
        { "friendscore", () => new FriendScoreResult() },
        { "goldenfinger", () => new GoldenFingerResult() },
    };

    private readonly Queue<string> awaitedFunctions = new Queue<string>();
    private readonly ConcurrentQueue<string> replies = new ConcurrentQueue<string>();

    void Start()
    {
        TreenetService.Instance.Register(this);
    }

    void Update()
    {
        string reply;
        while (replies.TryDequeue(out reply))
        {
            Dispatch(reply);
        }
    }

    /// <summary>
    /// A request of this function has been queued for the server.
    /// </summary>
    public void Await(string function)
    {
        awaitedFunctions.Enqueue(function);
    }

    public void GetConnectionEvent(IConnection connection, bool isConnected)
    {
    }

    public void GetReceiveEvent(IConnection connection, int protocol, byte[] content)
    {
        replies.Enqueue(Encoding.UTF8.GetString(content));
    }

    private void Dispatch(string reply)
    {
        JsonHelper jsonData = new JsonHelper(Json.Deserialize(reply));
        string function = jsonData["function"] as string;
        bool isNotice = function != null;
        if (!isNotice && awaitedFunctions.Count > 0)
        {
            function = awaitedFunctions.Dequeue();
        }
        try
        {
            Func<Http.IProcessJsonResult> create;
            Http.IProcessJsonResult result = function != null && resultOfFunction.TryGetValue(function, out create) ? create() : new DefaultResult();
            result.ProcessResult(jsonData);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        if (!isNotice)
        {
            UnitySingleton<ServerRequest>.Instance.GetResponse();
        }
    }
}
