/*
 * Maps each UIType value to a UI object assigned in the Inspector, and opens, closes, checks or
 * refreshes those screens by switching the mapped object on or off. In Start it becomes UICamera's
 * generic event handler, so presses reach its OnPress, which passes them on to callbacks added
 * through AddGenericPress. Each frame it copies ResourceUpdater progress into the LoadingProgress
 * panel while ResourceCenter.IsUpdating is true. The tutorial dialogue methods share one coroutine
 * handle and one start timestamp, and any new dialogue or button mask stops a pending skip
 * countdown.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// UIManager是控制各式UI的單例模式
/// 任何UI的開關與訊息都透過此控制
/// </summary>
public class UIManager : UnitySingleton<UIManager> 
{
    // 全螢幕事件群
    public EventUI[] AllEventUIs = new EventUI[0];

    // 全螢幕黑色咪幕
    public BlackFader BlackFader;
    // 受創時出現的紅色特效
    public DamageRedEffect DamageRed;

    // 顯示除錯訊息
    public bool showDebugMsg = false;
    // 測試用
    public TextMesh DebugText;
    // 登入前UI
    public LoginUI LoginGUI;
    // 關卡場景UI
    public GameObject LevelUI;
    // 主UI
    public GameObject MainUI;
    // 角色UI
    public GameObject CharacterUI;
    // 角色資訊UI
    public GameObject CharacterInfoUI;
    // 邀請好友UI
    public GameObject InviteFriendUI;
    // 關卡結束UI
    public GameObject LevelCompleteUI;
    // 滑板UI
    public GameObject SkateboardUI;
    // 滑板商店UI
    public GameObject SkateboardShopUI;
    // 滑板詳細資訊UI
    public GameObject SkateboardInfoUI;
    // 續命介面
    public GameObject RelaySelectUI;
    // 獲得新寵物介面
    public GameObject GetNewPetUI;
    // 升級寵物介面
    public GameObject GetUpgradePetUI;
    // 鑽石商店
    public GameObject DiamondShopUI;
    // 金幣商店
    public GameObject CoinShopUI;
    // 體力商店
    public GameObject HeartShopUI;
    // 排名介面
    public GameObject RankUI;
    // 遊戲設定
    public GameObject GameSettingsUI;
    // 郵件
    public GameObject MailBoxUI;
    // 寶物
    public GameObject TreasureUI;
    // 寶物商店
    public GameObject TreasureShopUI;
    // 寶物盒
    public GameObject TreasureBoxUI;
    // 寶物升級
    public GameObject TreasureUpgradeUI;
    // 寶物wiki
    public GameObject TreasureWikiUI;
    // 禮物：換積分
    public GameObject GiftPointsUI;
    // 禮物：抽獎
    public GameObject GiftLotteryUI;
    // 寵物wiki
    public GameObject PetWikiUI;
    // 寵物wiki的資訊界面
    public GameObject PetInfoFromWikiUI;
    // 網頁view
    public GameObject WebViewUI;

    // 光點(Cursor CG)
    public GameObject TempCursor;
    // 教學的對話匡
    public TutorialDialogueUI TutorialDialogueUI;
    // 下載更新時的UI
    public LoadingProgessUI LoadingProgress;
    // 關於語言的選單(主角右側的星星)
    public GameObject LanguageSettingUI;
    // 帳號升級提示UI
    public AccountLVUpUI AccountLevelUpUI;
    // 等級提升UI
    public UpgradeUI CharacterUpgradeUI;

    // 各UI遊戲物件的對應
    private GameObject GetUiGameObject(UIType type)
    {
        // Any UIType without a case returns null, and ShowUI, HideUI, IsUIShow and ReflashUI then
        // do nothing or report false. The Login and AccountLevelUp cases read .gameObject from
        // component fields, so those fields must be assigned before those types are requested.
        switch(type)
        {
        case UIType.Character:            return CharacterUI;
        case UIType.CharacterInfo:        return CharacterInfoUI;
        case UIType.Level:                return LevelUI;
        case UIType.Login:                return LoginGUI.gameObject;
        case UIType.Main:                 return MainUI;
        case UIType.InviteFriend:         return InviteFriendUI;
        case UIType.LevelComplete:        return LevelCompleteUI;
        case UIType.Skateboard:           return SkateboardUI;
        case UIType.SkateboardShop:       return SkateboardShopUI;
        case UIType.SkateboardInfo:       return SkateboardInfoUI;
        case UIType.GetNewPetUI:          return GetNewPetUI;
        case UIType.GetUpgradePetUI:      return GetUpgradePetUI;
        case UIType.RelaySelectUI:        return RelaySelectUI;
        case UIType.JewelShop:            return DiamondShopUI;
        case UIType.CoinShop:             return CoinShopUI;
        case UIType.HeartShop:            return HeartShopUI;        
        case UIType.RankUI:               return RankUI;
        case UIType.GameSettings:         return GameSettingsUI;
        case UIType.MailBox:              return MailBoxUI;
        case UIType.Treasure:             return TreasureUI;
        case UIType.TreasureShop:         return TreasureShopUI;
        case UIType.TreasureBox:          return TreasureBoxUI;
        case UIType.TreasureUpgrade:      return TreasureUpgradeUI;
        case UIType.TreasureWiki:         return TreasureWikiUI;
        case UIType.GiftPoint:            return GiftPointsUI;
        case UIType.GiftLottery:          return GiftLotteryUI;
        case UIType.PetWiki:              return PetWikiUI;
        case UIType.PetInfoFromWiki:      return PetInfoFromWikiUI;
        case UIType.LanguageSetting:      return LanguageSettingUI;
        case UIType.AccountLevelUp:       return AccountLevelUpUI.gameObject;
        case UIType.WebView:              return WebViewUI.gameObject;// 網頁view
        default:                          return null;
        }
    }

    void Start()
    {
        // Keeps the manager and the UI objects under it alive across scene loads, so the Inspector
        // references stay valid after a level change.
        DontDestroyOnLoad(gameObject);
        // 皆由manager處理OnPress
        UICamera.genericEventHandler = gameObject;
    }

    void Update()
    {
        // Progress is polled every frame instead of pushed by the updater. With the "P" format, a
        // progress of 0.42 shows as 42 percent, with the sign placed according to the current
        // culture.
        if (ResourceCenter.IsUpdating)
        {
            LoadingProgress.gameObject.SetActive(true);
            LoadingProgress.FileCountLabel.text = ResourceUpdater.UpdatingFileCount.ToString();
            LoadingProgress.CurrentProgressLabel.text = ResourceUpdater.CurrentLoadingFileProgress.ToString("P");
            LoadingProgress.ProgressBar.value = ResourceUpdater.CurrentLoadingFileProgress;
        }
        else
        {
            // Runs on every frame with no update in progress, so the panel hides on the first
            // frame after the update ends.
            LoadingProgress.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 顯示特定UI
    /// </summary>
    /// <param name="type">要顯示UI的種類</param>
    public void ShowUI(UIType type)
    {
        GameObject ui = GetUiGameObject(type);
        // Unmapped types are ignored with no log.
        if(ui == null) return;
        ui.SetActive(true);
    }

    /// <summary>
    /// 關閉特定UI
    /// </summary>
    /// <param name="type">要關閉UI的種類</param>
    public void HideUI(UIType type)
    {
        GameObject ui = GetUiGameObject(type);
        if(ui == null) return;
        ui.SetActive(false);
    }

    /// <summary>
    /// 是否正在顯示某介面
    /// </summary>
    public bool IsUIShow(UIType type)
    {
        GameObject ui = GetUiGameObject(type);
        if (ui == null) return false;
        // Uses activeInHierarchy, so a UI whose own flag is on but whose parent is inactive counts
        // as not shown.
        return ui.activeInHierarchy;
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    public void ReflashUI(UIType type)
    {
        GameObject ui = GetUiGameObject(type);
        if (ui != null && ui.activeInHierarchy)
        {
            // Only active UIs get the message. SendMessage calls ReflashContent on every component
            // of that object, and by Unity's default it logs an error if none of them has the
            // method.
            ui.SendMessage("ReflashContent");
        }
    }
    public void RefreshRankPage()
    {
        // No null check here, so the Main mapping must point at an object that has a MainUI
        // component.
        GameObject ui = GetUiGameObject(UIType.Main);
        ui.GetComponent<MainUI>().RefreshRankPage();
    }

    // 全域的Callback委派
    private void OnPress(bool isPress)
    {
        // The stored chain is replaced by what HelpTools.RemoveNullAction returns, and callbacks
        // run only if that result is non-null.
        genericPressEvent = HelpTools.RemoveNullAction(genericPressEvent);

        if (genericPressEvent != null)
        {
            genericPressEvent(isPress);
        }
    }

    /// <summary>
    /// 加入全域的OnPress監聽
    /// </summary>
    public void AddGenericPress(System.Action<bool> callBack)
    {
        // Removing first means a callback added twice still runs once per press. Removing a
        // callback that is not in the chain does nothing.
        genericPressEvent -= callBack;
        genericPressEvent += callBack;
    }

    /// <summary>
    /// 刪除全域的OnPress監聽
    /// </summary>
    public void DelGenericPress(System.Action<bool> callBack)
    {
        genericPressEvent -= callBack;
    }
    private System.Action<bool> genericPressEvent;

    /// <summary>
    /// 顯示除錯資訊
    /// </summary>
    public void ShowDebugText(string str)
    {
        // The text is changed only while showDebugMsg is on. This method turns DebugText on but
        // nothing here turns it off again.
        if (!showDebugMsg) return;

        DebugText.gameObject.SetActive(true);
        DebugText.text = str;
    }

    public void ShowTutorialButtonMask()
    {
        // Stops a running skip countdown so it cannot later turn the skip button back on over this
        // mask.
        if (skipWait != null) StopCoroutine(skipWait);
        TutorialDialogueUI.gameObject.SetActive(true);
        TutorialDialogueUI.HideAllSprite();
        TutorialDialogueUI.DisableSkipButton();
    }

    /// <summary>
    /// 顯示教學對話框
    /// </summary>
    public void ShowTutorialDialogue(string text)
    {
        // Same stop as in the mask method. This dialogue keeps its skip button disabled with no
        // timer.
        if (skipWait != null) StopCoroutine(skipWait);
        TutorialDialogueUI.gameObject.SetActive(true);
        TutorialDialogueUI.SetDialogueText(text);
        TutorialDialogueUI.DisableSkipButton();
    }

    /// <summary>
    /// 顯示教學對話，並在seconds秒之後允許跳過對話
    /// </summary>
    public void ShowTutorialDialogue(string text, float waitForSecondsToSkip)
    {
        // An earlier wait is stopped, so only the newest dialogue enables its skip button.
        showDialogueTime = Time.realtimeSinceStartup;
        if (skipWait != null) StopCoroutine(skipWait);
        skipWait = StartCoroutine(showTutorialDialogue(text, waitForSecondsToSkip));
    }
    /// <summary>
    /// Waits on real time, so Time.timeScale has no effect on it. For example, a dialogue shown at
    /// realtime 10 with seconds 3 yields once per frame until 13, then turns the skip button on.
    /// </summary>
    IEnumerator showTutorialDialogue(string text, float seconds)
    {
        TutorialDialogueUI.gameObject.SetActive(true);
        TutorialDialogueUI.SetDialogueText(text);
        TutorialDialogueUI.DisableSkipButton();

        // Reads the shared showDialogueTime on each pass, which the two-argument
        // ShowTutorialDialogue sets before it starts this coroutine.
        while (Time.realtimeSinceStartup - showDialogueTime < seconds)
        {
            yield return null;
        }
        TutorialDialogueUI.EnableSkipButton();
    }
    private float showDialogueTime;
    /// <summary>
    /// Handle to the one pending skip countdown, or null if none has been started. It is needed so
    /// a later dialogue can stop the earlier one.
    /// </summary>
    private Coroutine skipWait;

    /// <summary>
    /// 關閉教學對話框
    /// </summary>
    public void HideTutorialDialogue()
    {
        TutorialDialogueUI.HideAllSprite();
        // Sprites are hidden before the object is turned off, so the next time it is shown it
        // starts with no leftover sprites.
        TutorialDialogueUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// 在教學過程中顯示方向箭頭
    /// </summary>
    public void ShowGuideArrow(bool flipX, bool flipY, float posX, float posY)
    {
        // Passes straight to the dialogue component and does not change the dialogue object's
        // active state.
        TutorialDialogueUI.ShowGuideArrow(flipX, flipY, posX, posY);
    }
}
