using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows messages one at a time through the YesNo dialogs, and the loading mask. A message asked
/// for while another is shown waits until Closed; messages and the mask may be asked for from any
/// thread through the ...ToMainThread calls.
/// </summary>
public class SharedMsgUI : UnitySingleton<SharedMsgUI>
{
    public YesNoUI YesNo;
    public YesNoWithTitleUI YesNoWithTitle;
    public GameObject LoadingMask;

    private readonly Queue<Action> waiting = new Queue<Action>();
    private readonly ConcurrentQueue<Action> fromOtherThreads = new ConcurrentQueue<Action>();
    private bool isShowing;
    private int shownCount;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        ShowLoading(false);
    }

    void Update()
    {
        Action action;
        while (fromOtherThreads.TryDequeue(out action))
        {
            action();
        }
    }

    private void Show(Action show)
    {
        if (isShowing)
        {
            waiting.Enqueue(show);
            return;
        }
        isShowing = true;
        shownCount++;
        show();
    }

    /// <summary>
    /// The shown message has closed: the loading mask goes too, and the next message shows.
    /// </summary>
    public void Closed()
    {
        ShowLoading(false);
        isShowing = false;
        if (waiting.Count > 0)
        {
            Show(waiting.Dequeue());
        }
    }

    public void ShowLoading(bool show)
    {
        LoadingMask.SetActive(show);
    }

    public void ShowLoadingToMainThread(bool show)
    {
        fromOtherThreads.Enqueue(() => ShowLoading(show));
    }

    public void AddMsgToMainThread(string msg, string btnText, EventDelegate.Callback callback)
    {
        fromOtherThreads.Enqueue(() => ShowMsg(msg, btnText, callback));
    }

    public void ShowMsg(string msg, string btnText, EventDelegate.Callback callback)
    {
        Show(() => YesNo.ShowMsg(msg, btnText, callback));
    }

    public void ShowMsg(string msg, string yesText, string noText, EventDelegate.Callback yesCallback, EventDelegate.Callback noCallback)
    {
        Show(() => YesNo.ShowMsg(msg, yesText, noText, yesCallback, noCallback));
    }

    public void ShowMsg(string title, string msg, string btnText, EventDelegate.Callback callback)
    {
        Show(() => YesNoWithTitle.ShowMsg(title, msg, btnText, callback));
    }

    /// <summary>
    /// A message with a close button; with autoClose it also closes itself after the given
    /// seconds of real time.
    /// </summary>
    public void ShowMsg(string msg, float seconds, bool autoClose = true)
    {
        Show(() =>
        {
            YesNoWithTitle.ShowMsg(string.Empty, msg);
            if (autoClose)
            {
                StartCoroutine(CloseAfter(seconds, shownCount));
            }
        });
    }

    private IEnumerator CloseAfter(float seconds, int shown)
    {
        float closeTime = Time.realtimeSinceStartup + seconds;
        while (Time.realtimeSinceStartup < closeTime)
        {
            yield return null;
        }
        // Only the timed message itself is closed, not one shown after it.
        if (shown == shownCount && YesNoWithTitle.gameObject.activeSelf)
        {
            YesNoWithTitle.CloseButton.OnClick();
        }
    }

    public void ShowNotEnoughCoin()
    {
        ShowMsg(DataTableManager.GetString(StringIdConst.NotEnoughGoldCoinStringId), DataTableManager.GetString(StringIdConst.YesStringId), null);
    }

    public void ShowNotEnoughHeart()
    {
        ShowMsg(DataTableManager.GetString(StringIdConst.NotEnoughAP), DataTableManager.GetString(StringIdConst.YesStringId), null);
    }
}
