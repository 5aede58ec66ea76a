/*
 * In-level HUD controller. Awake registers a single static instance for the static hint methods
 * and wires the unpause countdown tween to resume the game when it finishes. OnEnable subscribes
 * to the game's pause watch and to the level's score and enemy observers. It then rebuilds the
 * next-rank display, item and treasure slots and the left/right control mapping, and OnDisable
 * removes those subscriptions. Update hides the item hint once its time runs out and tracks skill
 * readiness. Pausing shows the pause panel; unpausing plays a countdown beside the player before
 * PauseGame(false) is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelUIControl : MonoBehaviour
{
    private static LevelUIControl instance;

    [SerializeField]
    private GameObject nextRankDisplay;
    [SerializeField]
    private UILabel nextRankScoreGapLabel;
    [SerializeField]
    private UILabel nextRankPlayerName;
    [SerializeField]
    private UILabel nextRankPlayerRank;
    [SerializeField]
    private UITexture nextRankPlayerPic;
    /// <summary>
    /// Count of rank entries still ahead of the player's score; the entry at nextScoreRank - 1 is
    /// the next one to beat, and 0 means none remain.
    /// </summary>
    private int nextScoreRank;
    private List<RankData> rankDataList;

    [SerializeField]
    private GameObject useItemHintObject;
    [SerializeField]
    private UILabel useItemHint;
    [SerializeField]
    private MultiStateSprite useItemIcon;
    /// <summary>
    /// Compared against Time.time in Update; its initial 0 means the hint closes on the first frame
    /// unless ShowItemHint moves it later.
    /// </summary>
    private float itemHintCloseTime;
    private const ushort UseItemHintFormat = 5236;
    /// <summary>
    /// Which item the visible hint offers: 0 boost, 1 relay, -1 none; UseItem acts only on 0 or 1.
    /// </summary>
    private int itemIndex = -1;
    /// <summary>
    /// Indexed by itemIndex to look up the item name string for the hint.
    /// </summary>
    private static readonly ushort[] ItemNameID = { 5260, 5262 };

    [SerializeField]
    private MultiSpriteProgressBar enemyHPBar;
    [SerializeField]
    private MultiStateSprite enemyIcon;
    private TweenMultiSpriteProgressBar enemyHPBarTween;

    [SerializeField]
    private UIButton useSkillBtn;

    [SerializeField]
    private MultiStateSprite[] usingItem = new MultiStateSprite[0];
    [SerializeField]
    private MultiStateSprite[] usingItemBorder = new MultiStateSprite[0];
    [SerializeField]
    private UISprite[] equipTreasure = new UISprite[0];
    [SerializeField]
    private MultiStateSprite[] equipTreasureBorder = new MultiStateSprite[0];

    [SerializeField]
    private GameObject pauseUI;
    [SerializeField]
    private TweenNumberUI unpauseCountDown;//unpause count down
    [SerializeField]
    private UISprite unpauseCountDownBG;
    
    [SerializeField]
    private MultiStateSprite controlIconLeft;
    [SerializeField]
    private MultiStateSprite controlIconRight;
    private System.Action<bool> actionControlLeft;
    private System.Action<bool> actionControlRight;

    private const ushort LeaveGameHint = 5237;

    void Awake()
    {
        // A duplicate only logs; the newer component still becomes the instance the static hint
        // methods use.
        if (instance != null)
            CommonFunction.DebugError("LevelUIControl duplicate instance");
        instance = this;
        if (enemyHPBar)
        {
            enemyHPBarTween = enemyHPBar.GetComponent<TweenMultiSpriteProgressBar>();
            // Kept disabled so it plays only when EnemyChange replays it.
            if (enemyHPBarTween) enemyHPBarTween.enabled = false;
        }
        if (unpauseCountDown)
        {
            // The countdown's finish is what resumes the game, through UnpauseCountDownFinish.
            EventDelegate.Add(unpauseCountDown.onFinished, UnpauseCountDownFinish);
            unpauseCountDown.gameObject.SetActive(false);
        }
        if (unpauseCountDownBG)
        {
            unpauseCountDownBG.gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        UnitySingleton<GameManager>.Instance.WatchGameIsPause(Pause);
        string playerFbId = UnitySingleton<GameManager>.Instance.PlayerFBID;
        // The player's own entry is removed so the display only tracks other players.
        rankDataList = UnitySingleton<GameManager>.Instance.GetRankData().FindAll(rank => rank.Fbid != playerFbId);
        // Starting one past the last entry makes the first CurrentScoreChange walk up from the
        // lowest score.
        nextScoreRank = rankDataList.Count;
        if (nextRankDisplay) nextRankDisplay.SetActive(nextScoreRank > 0);
        if (UnitySingleton<GameManager>.Instance.MainLevelControl)
        {
            UnitySingleton<GameManager>.Instance.MainLevelControl.OberverScore(CurrentScoreChange);
            // Called once directly so the display matches the score already reached before
            // subscribing.
            CurrentScoreChange(UnitySingleton<GameManager>.Instance.MainLevelControl.CurrentScore);
            UnitySingleton<GameManager>.Instance.MainLevelControl.OberverEnemy(EnemyChange);
        }

        if (useItemHintObject) useItemHintObject.SetActive(false);
        // Position i in this array, not the item type itself, becomes the slot's sprite state.
        int[] itemTypeToState = new[] { 0, 1, 2, 5 };
        int usingIndex = 0;
        // Used items fill slots from the left in array order. For example, if types 1 and 5 are in
        // use, slot 0 gets state 1 and slot 1 gets state 3, and the remaining slots are hidden
        // with border 0. The shorter of the two slot arrays bounds the count.
        for (int i = 0; i < itemTypeToState.Length; i++)
            if (UnitySingleton<GameManager>.Instance.GetItemUsing(itemTypeToState[i]) && usingIndex < usingItem.Length && usingIndex < usingItemBorder.Length)
            {
                usingItem[usingIndex].Visible = true;
                usingItem[usingIndex].SetState(i);
                usingItemBorder[usingIndex].SetState(1);
                usingIndex++;
            }
        for (; usingIndex < usingItem.Length && usingIndex < usingItemBorder.Length; usingIndex++)
        {
            usingItem[usingIndex].Visible = false;
            usingItemBorder[usingIndex].SetState(0);
        }
        for (int i = 0; i < equipTreasure.Length && i < equipTreasureBorder.Length; i++)
        {
            Treasure equipedTreasure = UnitySingleton<GameManager>.Instance.GetCurrentEquipedTreasure(i);
            if (equipedTreasure != null)
            {
                equipTreasure[i].enabled = true;
                equipTreasure[i].spriteName = equipedTreasure.Icon;
                // The border state follows the treasure's Rare value; empty slots hide the icon
                // and use border 0.
                equipTreasureBorder[i].SetState(equipedTreasure.Rare);
            }
            else
            {
                equipTreasure[i].enabled = false;
                equipTreasureBorder[i].SetState(0);
            }
        }
        if (enemyHPBar) enemyHPBar.gameObject.SetActive(false);

        if (pauseUI)  pauseUI.gameObject.SetActive(false);

        // The tutorial always maps jump to the left and slide to the right; otherwise
        // LeftRightControlOn swaps them. Icon state 0 is the jump icon and 1 the slide icon.
        if (UnitySingleton<TutorialManager>.Instance.IsInTutorial)
        {
            actionControlLeft = JumpControl;
            if (controlIconLeft) controlIconLeft.SetState(0);
            actionControlRight = SlideControl;
            if (controlIconRight) controlIconRight.SetState(1);
        }
        else
        {
            if (GameSettingsManager.LeftRightControlOn)
            {
                actionControlLeft = SlideControl;
                if (controlIconLeft) controlIconLeft.SetState(1);
                actionControlRight = JumpControl;
                if (controlIconRight) controlIconRight.SetState(0);
            }
            else
            {
                actionControlLeft = JumpControl;
                if (controlIconLeft) controlIconLeft.SetState(0);
                actionControlRight = SlideControl;
                if (controlIconRight) controlIconRight.SetState(1);
            }
        }
    }
    /// <summary>
    /// Mirrors OnEnable's subscriptions so a disabled HUD stops receiving pause, score and enemy
    /// updates.
    /// </summary>
    void OnDisable()
    {
        UnitySingleton<GameManager>.Instance.StopWatchGameIsPause(Pause);
        if (useItemHintObject) useItemHintObject.SetActive(false);
        if (UnitySingleton<GameManager>.Instance.MainLevelControl)
        {
            UnitySingleton<GameManager>.Instance.MainLevelControl.StopOberverScore(CurrentScoreChange);
            UnitySingleton<GameManager>.Instance.MainLevelControl.StopOberverEnemy(EnemyChange);
        }
    }

    void Update()
    {
        // The time-out also clears itemIndex, so a late tap on the item button does nothing.
        if (Time.time > itemHintCloseTime)
        {
            if (useItemHintObject) useItemHintObject.SetActive(false);
            itemIndex = -1;
        }

        if (useSkillBtn && UnitySingleton<GameManager>.Instance.MainLevelControl)
        {
            useSkillBtn.isEnabled = UnitySingleton<GameManager>.Instance.MainLevelControl.IsPlayerSkillReady();
        }
    }

    /// <summary>
    /// Walks nextScoreRank upward past each entry the score exceeds, assuming entries run from
    /// highest score to lowest. Example: with scores 900, 500 and 200, a score of 300 moves it from
    /// 3 to 2, showing the 500 entry as rank 2 with a gap of 200. It never moves back if the score
    /// falls.
    /// </summary>
    private void CurrentScoreChange(object value)
    {
        uint score = Convert.ToUInt32(value);
        while (nextScoreRank > 0 && score > rankDataList[nextScoreRank - 1].Score) nextScoreRank--;
        // At 0 every other player has been passed, and the display hides.
        if (nextScoreRank <= 0)
        {
            if (nextRankDisplay) nextRankDisplay.SetActive(false);
            return;
        }
        var rankData = rankDataList[nextScoreRank - 1];
        if (rankData != null)
        {
            if (nextRankDisplay) nextRankDisplay.SetActive(true);
            if (nextRankScoreGapLabel)
                nextRankScoreGapLabel.text = (rankData.Score - score).ToString();
            if (nextRankPlayerName)
                nextRankPlayerName.text = rankData.Name;
            if (nextRankPlayerRank)
                nextRankPlayerRank.text = nextScoreRank.ToString();
            // The picture changes only when FriendRankDisplayer has already cached one for that
            // id.
            if (nextRankPlayerPic && FriendRankDisplayer.FBPictures.ContainsKey(rankData.Fbid))
                nextRankPlayerPic.mainTexture = FriendRankDisplayer.FBPictures[rankData.Fbid];
        }
    }

    private void EnemyChange(object value)
    {
        if (!enemyHPBar) return;
        // Anything other than an NPC, including null, hides the bar.
        var enemy = value as NPC;
        if (enemy != null)
        {
            if (!enemyHPBar.gameObject.activeSelf)
                enemyHPBar.gameObject.SetActive(true);
            enemyHPBar.MaxValue = enemy.MaxHP;
            if (enemyHPBarTween)
            {
                // A running tween only gets a new target; a stopped one restarts from the bar's
                // current value, so the bar moves smoothly rather than jumping.
                enemyHPBarTween.to = enemy.CurrentHP;
                if (!enemyHPBarTween.enabled)
                {
                    enemyHPBarTween.from = enemyHPBar.Value;
                    HelpTools.ReplayTween(enemyHPBarTween);
                }
            }
            else
                enemyHPBar.Value = enemy.CurrentHP;
            if (enemyIcon)
            {
                // MobElement is offset by one, so element 1 maps to icon state 0.
                enemyIcon.SetState(enemy.MobElement - 1);
            }
        }
        else
            enemyHPBar.gameObject.SetActive(false);
    }

    public static void ShowHighSprintHint(float time)
    {
        if (instance)
            instance.ShowItemHint(0, time);
    }

    public static void ShowRelayHint(float time)
    {
        if (instance)
            instance.ShowItemHint(1, time);
    }

    private void ShowItemHint(int index, float time)
    {
        // Only indexes 0 and 1 show a hint, and only when all three hint widgets are assigned;
        // otherwise itemIndex and the timer stay unchanged.
        switch (index)
        {
            case 0:
            case 1:
                {
                    if (useItemHintObject && useItemHint && useItemIcon)
                    {
                        itemIndex = index;
                        itemHintCloseTime = Time.time + time;
                        useItemHintObject.SetActive(true);
                        // The format string receives the localized item name as its first
                        // argument.
                        useItemHint.text = string.Format(DataTableManager.GetString(LevelUIControl.UseItemHintFormat), DataTableManager.GetString(ItemNameID[itemIndex]));
                        useItemIcon.SetState(itemIndex);
                    }
                }
                break;
        }
    }

    public void UseItem()
    {
        switch (itemIndex)
        {
            case 0:
                {
                    if (UnitySingleton<GameManager>.Instance.MainLevelControl)
                        UnitySingleton<GameManager>.Instance.MainLevelControl.UseBoost();
                }
                break;
            case 1:
                {
                    if (UnitySingleton<GameManager>.Instance.MainLevelControl)
                        UnitySingleton<GameManager>.Instance.MainLevelControl.UseRelay();
                }
                break;
            // With no active hint, no item is used and the hint is left alone.
            default:
                return;
        }
        if (useItemHintObject) useItemHintObject.SetActive(false);
    }

    /// <summary>
    /// Called by GameManager's pause watch. Only the pausing edge acts, and in the tutorial the
    /// pause is handed to TutorialManager instead of showing the panel.
    /// </summary>
    private void Pause(bool isPause)
    {
        if (isPause)
        {
            if (!UnitySingleton<TutorialManager>.Instance.IsInTutorial)
            {
                if (unpauseCountDown) unpauseCountDown.gameObject.SetActive(false);
                if (unpauseCountDownBG) unpauseCountDownBG.gameObject.SetActive(false);
                if (pauseUI) pauseUI.gameObject.SetActive(true);
            }
            else
            {
                UnitySingleton<TutorialManager>.Instance.PauseButtonClick();
            }
        }
    }

    public void PauseButtonClick()
    {
        UnitySingleton<GameManager>.Instance.PauseGame(true);
        if (unpauseCountDown) unpauseCountDown.gameObject.SetActive(false);
        if (unpauseCountDownBG) unpauseCountDownBG.gameObject.SetActive(false);
        if (pauseUI) pauseUI.gameObject.SetActive(true);
    }

    public void UnpauseButtonClick()
    {
        // Ignored unless the game is paused; the game resumes when the countdown finishes, not on
        // this click.
        if (UnitySingleton<GameManager>.Instance.gameIsPause)
        {
            if (unpauseCountDown)
            {
                unpauseCountDown.gameObject.SetActive(true);
                HelpTools.ReplayTween(unpauseCountDown);
            }
            if (unpauseCountDownBG)
            {
                unpauseCountDownBG.gameObject.SetActive(true);
                // A box 1.2 times the player's world scale, centred on its position; its corners
                // place the countdown background.
                Bounds adjustBound = new Bounds(
                    UnitySingleton<GameManager>.Instance.MainLevelControl.Player.transform.position,
                    UnitySingleton<GameManager>.Instance.MainLevelControl.Player.transform.lossyScale * 1.2f
                    );
                // World points go through the main camera to screen space and back out through the
                // UI camera, then are flattened to z 0.
                Vector3 position = UICamera.mainCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(adjustBound.max));
                Vector3 center = UICamera.mainCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(adjustBound.center));
                position.z = center.z = 0;
                Vector3 unpauseTransfrom = unpauseCountDownBG.transform.parent.InverseTransformPoint(position);
                // If the background would reach above 360 in its parent's local space, it moves to
                // the box's lower y instead.
                if (unpauseTransfrom.y + unpauseCountDownBG.height > 180 + 180)
                    position.y = UICamera.mainCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(adjustBound.min)).y;
                unpauseCountDownBG.transform.position = position;
                // Up points from the player's centre toward the background, so the background
                // faces away from the player.
                unpauseCountDownBG.transform.up = -(center - position).normalized;
            }
            if (pauseUI) pauseUI.gameObject.SetActive(false);
        }
    }

    public void LeaveButtonClick()
    {
        SharedMsgUI.Instance.ShowMsg(
            DataTableManager.GetString(LevelUIControl.LeaveGameHint), 
            DataTableManager.GetString(StringIdConst.YesStringId), 
            DataTableManager.GetString(StringIdConst.NoStringId), 
            LeaveComfirm, null);
    }

    private void LeaveComfirm()
    {
        if (pauseUI) pauseUI.gameObject.SetActive(false);
        UnitySingleton<GameManager>.Instance.MainLevelControl.LeaveStage(0f);
    }

    private void UnpauseCountDownFinish()
    {
        if (unpauseCountDown) unpauseCountDown.gameObject.SetActive(false);
        if (unpauseCountDownBG) unpauseCountDownBG.gameObject.SetActive(false);
        // Runs from the countdown's onFinished hook set in Awake, and hides both countdown widgets
        // before resuming.
        UnitySingleton<GameManager>.Instance.PauseGame(false);
    }



    /// <summary>
    /// Press and release route through whichever handler OnEnable mapped to this side.
    /// </summary>
    public void ControlLeftPress()
    {
        if (actionControlLeft != null)
            actionControlLeft(true);
    }
    public void ControlLeftRelease()
    {
        if (actionControlLeft != null)
            actionControlLeft(false);
    }
    public void ControlRightPress()
    {
        if (actionControlRight != null)
            actionControlRight(true);
    }
    public void ControlRightRelease()
    {
        if (actionControlRight != null)
            actionControlRight(false);
    }
    private void JumpControl(bool isPressed)
    {
        // Jump fires once on press; release is ignored.
        if (isPressed)
            if (UnitySingleton<GameManager>.Instance.MainLevelControl != null)
                UnitySingleton<GameManager>.Instance.MainLevelControl.PlayerJump();
    }
    private void SlideControl(bool isPressed)
    {
        // Slide receives both the press and the release state.
        if (UnitySingleton<GameManager>.Instance.MainLevelControl != null)
            UnitySingleton<GameManager>.Instance.MainLevelControl.PlayerSlide(isPressed);
    }
}
