/*
 * Shows reward popups one at a time through a single RewardNotifyUI. Show displays a message at
 * once if the popup is inactive and queues it otherwise. Update shows one queued message on a
 * frame when the popup is inactive. Instance is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RewardNotifyManager : MonoBehaviour
{
    #region Data Members

    /// <summary>
    /// Holds the arguments of one Show call so the message can be replayed later.
    /// </summary>
    struct MsgStruct
    {
        public string Title;
        public RewardNotifyUI.IconType IconType;
        public int TreasureRare;
        public string IconName;
        public string Msg;
        public EventDelegate.Callback YesCallback;

        public MsgStruct(string title, RewardNotifyUI.IconType iconType, int treasureRare,string iconName, string msg,
            EventDelegate.Callback yesCallback)
        {
            Title = title;
            IconName = iconName;
            Msg = msg;
            IconType = iconType;
            TreasureRare = treasureRare;
            YesCallback = yesCallback;
        }
    }
    /// <summary>
    /// First in, first out, so queued messages appear in the order they arrived.
    /// </summary>
    Queue<MsgStruct> _queue = new Queue<MsgStruct>();

    [SerializeField]
    private RewardNotifyUI mNotifyUI;

    private static RewardNotifyManager _instance;

    public static RewardNotifyManager Instance
    {
        get
        {
            return _instance;
        }
    }


    #endregion

    private void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {
        // Shows at most one message per frame. Show reactivates the popup, so the next queued
        // message waits until this one is closed.
        if(_queue.Count > 0 && !mNotifyUI.gameObject.activeInHierarchy)
        {
            var data = _queue.Dequeue();

            Show(data.Title, data.IconType, data.TreasureRare ,data.IconName, data.Msg, data.YesCallback);
        }
    }

    
    public void Show(string title, RewardNotifyUI.IconType iconType, int treasureRare,string iconName, string msg,
        EventDelegate.Callback yesCallback)
    {
        // activeInHierarchy is also false when a parent is inactive, so in that case the message
        // goes straight to the popup.
        if(mNotifyUI.gameObject.activeInHierarchy)
        {
            MsgStruct msgStruct = new MsgStruct(title,iconType,treasureRare,iconName,msg,yesCallback);
            _queue.Enqueue(msgStruct);
            return;
        }
       mNotifyUI.Show(title, iconType, treasureRare,iconName, msg, yesCallback);
    }

    private void OnDestroy()
    {
        // Clears the static reference without checking that it still points to this instance.
        _instance = null;
    }
}
