using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

/// <summary>
/// Main UI.
/// </summary>
public class MainUI : MonoBehaviour {
	/// <summary>
	/// Gets or sets the page1.
	/// </summary>
	/// <value>The page1.</value>
	[SerializeField]
    public GameObject Page1;
	/// <summary>
	/// Gets or sets the page2.
	/// </summary>
	/// <value>The page2.</value>
	[SerializeField]
    public GameObject Page2;
	[SerializeField]
	public GameObject PageOther;
	[SerializeField]
	public GameObject PageOther_Ranking;
	/// <summary>
	/// The coin label.
	/// </summary>
	[SerializeField]
    NumberUI_UInt CoinLabel;

    /// <summary>
    /// The coin effect.
    /// </summary>
    TweenNumberUI_UInt CoinEffect;

	
	/// <summary>
	/// The EXP bar.
	/// </summary>
	[SerializeField]
	UIProgressBar EXPBar;
	
	/// <summary>
	/// The EXP label.
	/// </summary>
	[SerializeField]
	UILabel EXPLabel;
	
	/// <summary>
	/// The action point recover time label.
	/// </summary>
	[SerializeField]
	UILabel ActionPointRecoverTimeLabel;
	
	/// <summary>
	/// The action point.
	/// <summary>
	[SerializeField]
    SpriteCounter ActionPoint;
	
	/// <summary>
	/// The action point label.
	/// <summary>
	[SerializeField]
    UILabel ActionPointLabel;
	
	/// <summary>
	/// The action effect.
	/// <summary>
	[SerializeField]
    TweenPosition ActionEffect;

    

    /// <summary>
    /// The new mail notice.
    /// </summary>
    [SerializeField]
    UISprite NewMailNotice;

    /// <summary>
    /// The next rank reset time label.
    /// </summary>
    [SerializeField]
    UILabel NextRankResetTimeLabel;



    [SerializeField]
    UIButton InviteButton;

    /// <summary>
    /// The ranking grid.
    /// </summary>
    [SerializeField]
    UIGrid RankingGrid;

    /// <summary>
    /// The friend displayer.
    /// </summary>
    [SerializeField]
    FriendRankDisplayer[] FriendDisplayer = new FriendRankDisplayer[0];

    /// <summary>
    /// The quick identifier label.
    /// </summary>
    [SerializeField]
    UILabel QuickIdLabel;

    /// <summary>
    /// The display limit.
    /// </summary>
    private int displayLimit = 50;

    /// <summary>
    /// The columns per page.
    /// </summary>
    private int columnsPerPage = 5;

    /// <summary>
    /// The spring panel.
    /// </summary>
    private SpringPanelExtend springPanel;

    /// <summary>
    /// The scroll view.
    /// </summary>
    private UIScrollView scrollView;

   

    /// <summary>
    /// The current page.
    /// </summary>
    private int currentPage = 0;

    /// <summary>
    /// The last page.
    /// </summary>
    private int lastPage = 0;

    /// <summary>
    /// Whether this object is loading a page.
    /// </summary>
    private bool isLoadingPage = false;

	/// <summary>
	/// The start button.
	/// </summary>
	[SerializeField]
	UIButton StartButton;
	
    
	/// <summary>
	/// The attribute button.
	/// </summary>
	[SerializeField]
	UIButton AttributeButton;
	
    /// <summary>
    /// The attribute button label.
    /// </summary>
    [SerializeField]
    UILabel AttributeButtonLabel;
	
	/// <summary>
	/// The attribute cost.
	/// </summary>
	[SerializeField]
	UILabel AttributeCost;
	
	/// <summary>
	/// The attribute LV.
	/// </summary>
	[SerializeField]
	UILabel AttributeLV;
	
	/// <summary>
	/// The attribute icon.
	/// </summary>
	[SerializeField]
	UISprite AttributeIcon;

	/// <summary>
	/// The items.
	/// </summary>
	[SerializeField]
	ItemSelection[] Items = new ItemSelection[0];

	/// <summary>
	/// The current selection.
	/// </summary>
	ItemSelection curSelection;
	
	/// <summary>
	/// The selection border.
	/// </summary>
	[SerializeField]
	UISprite SelectionBorder;
	
	/// <summary>
	/// The selection icon.
	/// </summary>
	[SerializeField]
	UISprite SelectionIcon;
	
	/// <summary>
	/// The selection label.
	/// </summary>
	[SerializeField]
	UILabel SelectionLabel;
	
	/// <summary>
	/// The selection LV label.
	/// </summary>
	[SerializeField]
	UILabel SelectionLVLabel;
	
	/// <summary>
	/// The selection info label.
	/// </summary>
	[SerializeField]
	UILabel SelectionInfoLabel;
	
	/// <summary>
	/// The function button.
	/// </summary>
	[SerializeField]
	UIButton FunctionButton;
	
	/// <summary>
	/// The function button label.
	/// </summary>
	[SerializeField]
	UILabel FunctionButtonLabel;
	

	/// <summary>
	/// The cost coin icon.
	/// </summary>
	[SerializeField]
	UISprite CostCoinIcon;
	
	/// <summary>
	/// The cost coin label.
	/// </summary>
	[SerializeField]
	UILabel CostCoinLabel;
    

	/// <summary>
	/// The random effect back.
	/// </summary>
	[SerializeField]
	UISprite RandomEffectBack;
	
	/// <summary>
	/// The random effect label.
	/// </summary>
	[SerializeField]
	UILabel RandomEffectLabel;

    /// <summary>
    /// The next rank reset time.
    ///     The next rank reset time
    /// </summary>
    private DateTime nextRankResetTime = new DateTime();

    /// <summary>
    /// The action point recover time.
    /// </summary>
    private DateTime actionPointRecoverTime = new DateTime();

    /// <summary>
    /// The show UI rank.
    /// </summary>
    private const bool IS_SHOW_RANK = false;
	/// <summary>
	/// The upgrade button label.
	/// </summary>
	const ushort UPGRADE_BUTTON_LABEL = 5252;
	
	/// <summary>
	/// The buy button label.
	/// </summary>
	const ushort BUY_BUTTON_LABEL = 5281;
	
	/// <summary>
	/// The refrash button label.
	/// </summary>
	const ushort REFRASH_BUTTON_LABEL = 5282;
	
	/// <summary>
	/// The item_1_ NAME.
	/// </summary>
	const ushort ITEM_1_NAME = 5254;//"装卸";
	/// <summary>
	/// The item_1_ INFO.
	/// </summary>
	const ushort ITEM_1_INFO = 5255;//"装卸工可帮助你缩短装卸货时间，但  也有可能因为吃伏特加而罢工。";
	
	/// <summary>
	/// The item_2_ NAME.
	/// </summary>
	const ushort ITEM_2_NAME = 5256;//"吃货";
	/// <summary>
	/// The item_2_ INFO.
	/// </summary>
	const ushort ITEM_2_INFO = 5257;//"吃货在背包是可以为你增加智慧值，但是分散注意力的话也有可能让你撞上监狱墙壁。";
	
	/// <summary>
	/// The item_3_ NAME.
	/// </summary>
	const ushort ITEM_3_NAME = 5258;//"男仆";
	/// <summary>
	/// The item_3_ INFO.
	/// </summary>
	const ushort ITEM_3_INFO = 5259;//"男仆可以增加你的士气，但是有可能让你因为 太高兴而闪了腰。";
	
	/// <summary>
	/// The item_4_ NAME.
	/// </summary>
	const ushort ITEM_4_NAME = 5260;//"鸡腿";
	/// <summary>
	/// The item_4_ INFO.
	/// </summary>
	const ushort ITEM_4_INFO = 5261;//"鸡腿！是荣耀的象征！敢打赌可以跑300 米";
	
	/// <summary>
	/// The item_5_ NAME.
	/// </summary>
	const ushort ITEM_5_NAME = 5262;//"鬼剑";
	/// <summary>
	/// The item_5_ INFO.
	/// </summary>
	const ushort ITEM_5_INFO = 5263;//"分享鬼剑传心得，刺死不认同于你。";
	
	/// <summary>
	/// The item_6_ NAME.
	/// </summary>
	const ushort ITEM_6_NAME = 5264;//"干扰道具";
	/// <summary>
	/// The item_6_ INFO_ BUY.
	/// </summary>
	const ushort ITEM_6_INFO_BUY = 5265;//"购买次日随机干扰道具。";
	/// <summary>
	/// The item_6_ INFO_ REFRESH.
	/// </summary>
	const ushort ITEM_6_INFO_REFRESH = 5266;//"拥有当前干扰效果，花600金币可随机刷新干扰道具";
	
	/// <summary>
	/// The item_6_ effects.
	/// </summary>
	static ushort[] ITEM_6_EFFECT = new ushort[]{
		5267,
		5268,
		5269,
		5270,
		5271,
		5272,
		5273,
		5274,
		5275,
		5276,
		5277,
	};
	
	/// <summary>
	/// The rank reset rest time.
	/// </summary>
	const ushort RANK_RESET_REST_TIME = 5224;//"Rank will update in {0}D {1}H {2}M {3}S";
	
	/// <summary>
	/// The ap recover rest time.
	/// </summary>
	const ushort AP_RECOVER_REST_TIME = 5225;//"{0}M {1}S";

	const ushort DAILY_REWARD = 5221;//"Daily mail rewards got!";
	/// <summary>
	/// The per AP restore amount.
	/// </summary>
    float perAPRestoreMin = 8;
	
	void Awake() {
		for (int i = 0; i < Items.Length; i++) {
			if (Items[i] != null) {
				// Item flags start at 10 so they do not collide with the ability flags 0 to 2 that
				// ReflashSelectionInfo and FunctionButtonClick switch on. Flag 15, the sixth item,
				// is the random effect.
				Items[i].flag = i + 10;
				Items[i].ObserverSelection(Selected);
			}
		}
		// Items[0] starts as the current selection; its use is toggled only by a tap.
		curSelection = Items[0];

		if (StartButton) {
			EventDelegate.Add(StartButton.onClick, StartClick);
		}

        if (CoinLabel)
        {
            // Moving coin changes are animated by the tween when one is present; otherwise the
            // label is set directly.
            CoinEffect = CoinLabel.GetComponent<TweenNumberUI_UInt>();
            if (CoinEffect)
            {
                CoinEffect.enabled = false;
            }
        }
    }
	
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable() {
        // 是否已通关,弹出通关结果
        int complete = PlayerPrefs.GetInt(PlayingResultConst.HasCachedResult);
        QuickIdLabel.text = "ID: " + GameManager.Instance.PlayerQuickID;
        // A result that was cached and shown as finished brings up the level-complete screen when
        // the menu opens.
        if (complete == 1)
        {
            UnitySingleton<UIManager>.Instance.ShowUI(UIType.LevelComplete);
        }

        HasGotDailyReward();
		
		GotoPage1();
		
		EXPChange(null);
		GameManager.Instance.WatchingValue("Exp", EXPChange);
		GameManager.Instance.WatchingValue("Level", EXPChange);
		if (ActionPoint) {
			// The watchers added here are removed in OnDisable. The energy watcher is only added
			// when ActionPoint is set, but it is always removed.
			GameManager.Instance.WatchingValue("Ap", APChange);
			APChange(GameManager.Instance.Ap);
		}
		
		if (ActionEffect) {
			ActionEffect.gameObject.SetActive(false);
			// The finished callback is added on every enable, and it is never removed in
			// OnDisable.
			EventDelegate.Add(ActionEffect.onFinished, ActionPointEffectFinished);
		}

        // coin changed
        if (CoinLabel)
        {
            CoinLabel.Value = UnitySingleton<GameManager>.Instance.Money;
            if (CoinEffect)
            {
                CoinEffect.enabled = false;
                // When the screen opens, the tween starts and ends on the current money, so no
                // count-up plays from an old value.
                CoinEffect.from = CoinEffect.to = CoinLabel.Value;
            }
        }

		GameManager.Instance.WatchingValue("GoldCoin", CoinChange);
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	void OnDisable() {
		GameManager.Instance.StopWatchingValue("GoldCoin", CoinChange);
		GameManager.Instance.StopWatchingValue("Ap", APChange);
		GameManager.Instance.StopWatchingValue("Exp", EXPChange);
		GameManager.Instance.StopWatchingValue("Level", EXPChange);
	}

    /// <summary>
    /// Update
    /// </summary>
    void Update()
    {
        // The ranking page is hidden every frame, so it cannot stay open.
        if (PageOther_Ranking.activeSelf)
        {
            PageOther_Ranking.SetActive(false);
        }

        // next rank reset timer
        if (NextRankResetTimeLabel)
        {
            // Once the reset time has passed, the countdown stays at zero until the page refreshes.
            TimeSpan ts = nextRankResetTime - UnitySingleton<GameManager>.Instance.ServerNowTime;
            if (ts < TimeSpan.Zero) ts = TimeSpan.Zero;
            NextRankResetTimeLabel.text = string.Format(DataTableManager.GetString(RANK_RESET_REST_TIME), ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
        }

        // caculate and show action point recover count down
        if (ActionPointRecoverTimeLabel)
        {
            if (ActionPoint)
            {
                if (GameManager.Instance.APRestoreTime > GameManager.Instance.ServerNowTime)
                {
                    TimeSpan ts = GameManager.Instance.APRestoreTime - UnitySingleton<GameManager>.Instance.ServerNowTime;
                    int minute = 0;

                    // Minutes are reduced modulo perAPRestoreMin, so the countdown shows the time
                    // until the next point rather than until full. With 20 minutes left it shows
                    // 20 % 8 = 4 minutes.
                    minute = (int)(ts.Minutes % perAPRestoreMin);
                    ActionPointRecoverTimeLabel.text = string.Format(DataTableManager.GetString(AP_RECOVER_REST_TIME), minute, ts.Seconds);

                    // Energy shown is derived from the time left until full: five points each take
                    // perAPRestoreMin minutes, 40 minutes in all. With 20 minutes left, (40 - 20)
                    // / 8 = 2.5, which truncates to 2 full points.
                    ActionPoint.Value = (int)((perAPRestoreMin * 5 - (float)ts.TotalSeconds / 60F) / perAPRestoreMin);
                    // While a level is being entered, one point is already spent, so the display
                    // drops by one before the server value changes.
                    if (UnitySingleton<ServerRequest>.Instance.IsEnteringLevel)
                    {
                        ActionPoint.Value--;
                    }
                    if (ActionPointLabel)
                    {
                        ActionPointLabel.text = string.Empty;
                    }
                }
                else
                {
                    ActionPoint.Value = 5;
                    if (UnitySingleton<ServerRequest>.Instance.IsEnteringLevel)
                    {
                        if (GameManager.Instance.Ap > 5)
                        {
                            if (ActionPointLabel)
                            {
                                // Points above the five sprites are shown as a "+N" label, with
                                // one taken off for the level being entered. The format's second
                                // and third sections are empty, so zero and negative values print
                                // nothing.
                                ActionPointLabel.text = string.Format("{0:+0;'';''}", GameManager.Instance.Ap - 5 - 1);
                            }
                        }
                        else
                        {
                            ActionPoint.Value--;
                            if (ActionPointLabel)
                            {
                                ActionPointLabel.text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        if (ActionPointLabel)
                        {
                            // The same "+N" overflow label, with no pending spend. If Ap is 7 it
                            // shows "+2", and at 5 or less it shows nothing.
                            ActionPointLabel.text = string.Format("{0:+0;'';''}", GameManager.Instance.Ap - 5);
                        }
                    }

                    ActionPointRecoverTimeLabel.text = string.Empty;
                }
            }
            else
            {
                ActionPointRecoverTimeLabel.text = string.Empty;
            }
        }
    }

	/// <summary>
	/// starts the click.
	/// </summary>
	void StartClick() {
		if (UnitySingleton<ServerRequest>.Instance.IsEnteringLevel) {
			return;
		}
        if (UnitySingleton<SceneManager>.Instance.CurrentLoadSceneState != SceneManager.LoadSceneState.Normal)
        {
            return;
        }
        if (ActionPoint && StartButton && ActionEffect) {
            int currentAp = 0;
            try {
				if (GameManager.Instance.APRestoreTime > GameManager.Instance.ServerNowTime) {
					TimeSpan ts = GameManager.Instance.APRestoreTime - GameManager.Instance.ServerNowTime;
                    // This must match the formula in Update, so the sprite that flies off is the
                    // last one currently lit. If the call throws, currentAp stays 0, and the
                    // effect then starts from GetSprite(-1).
                    currentAp = (int)((perAPRestoreMin * 5 - (float)ts.TotalSeconds / 60F) / perAPRestoreMin);
                } else {
                    currentAp = 5;
                }
            } catch {
            }
            // The effect does not restart while it is already flying, so rapid taps do not stack
            // animations or take more than one sprite.
            if (!(ActionEffect.enabled && ActionEffect.gameObject.activeInHierarchy)) {
                UISprite sp = ActionPoint.GetSprite(currentAp - 1);
                Vector3 fromPos = Vector3.zero;
                Vector3 toPos = Vector3.zero;
                if (sp) {
                    fromPos = sp.transform.position;
                }
                toPos = StartButton.transform.position;

                // The object is activated before the positions are converted, and both world
                // points are mapped into the parent's local space, because TweenPosition animates
                // localPosition.
                ActionEffect.gameObject.SetActive(true);
                if (ActionEffect.transform.parent != null) {
                    fromPos = ActionEffect.transform.parent.InverseTransformPoint(fromPos);
                    toPos = ActionEffect.transform.parent.InverseTransformPoint(toPos);
                }
                // Takes the sprite away at once, ahead of the server update to Ap. APChange sets
                // the real value later.
                ActionPoint.Value = currentAp - 1;
                ActionEffect.from = fromPos;
                ActionEffect.to = toPos;
                HelpTools.ReplayTween(ActionEffect);
            }
        }
	}

    /// <summary>
    /// Actions the point effect finished.
    /// </summary>
    void ActionPointEffectFinished() {
        if (ActionEffect) {
            ActionEffect.gameObject.SetActive(false);
        }
    }
	
	/// <summary>
	/// Raises the action point change event.
	/// </summary>
	/// <param name="ap">Ap.</param>
	void APChange(object ap) {
		try {
			int value = Convert.ToInt32(ap);
			if (ActionPoint) {
				ActionPoint.Value = value;
			}
		} catch {}
	}

	/// <summary>
	/// Raises the coin change event.
	/// </summary>
	/// <param name="coin">Money.</param>
	void CoinChange(object coin) {
		SetCoinLabelValue(Convert.ToUInt32(coin));
	}

    /// <summary>
    /// Refreshs the rank page.
    /// </summary>
	public void RefreshRankPage() 
    {
        StartCoroutine(RefreshRankPageAsync(GameManager.Instance.GetRankData()));
    }

    /// <summary>
    /// Refreshs the rank page.
    /// </summary>
    /// <returns>The rank page.</returns>
    /// <param name="rankData">Rank data.</param>
    IEnumerator RefreshRankPageAsync(List<RankData> rankData) {
        // The displayer pool only grows, up to displayLimit, by cloning the first entry. The
        // invite button is moved to the end of the grid after the clones.
        if (rankData.Count >= FriendDisplayer.Length) 
        {
            Array.Resize(ref FriendDisplayer, Mathf.Min(rankData.Count, displayLimit));

			if (FriendDisplayer[0] != null) {
	            for (int i = 1; i < FriendDisplayer.Length; i++) {
	                if (FriendDisplayer[i] == null) {
	                    FriendDisplayer[i] = Instantiate(FriendDisplayer[0]) as FriendRankDisplayer;
	                    FriendDisplayer[i].transform.parent = FriendDisplayer[0].transform.parent;
	                    FriendDisplayer[i].transform.localScale = FriendDisplayer[0].transform.localScale;
	                    RankingGrid.AddChild(FriendDisplayer[i].transform);
	                }
	                // One clone is made per frame, to spread the cost of instantiating over
	                // several frames.
	                yield return null;
	            }

                // The invite button is turned off and on again, which makes NGUI refresh it under
                // its new parent.
                InviteButton.gameObject.SetActive(false);
                InviteButton.gameObject.SetActive(true);
                InviteButton.transform.parent = FriendDisplayer[0].transform.parent;
                RankingGrid.AddChild(InviteButton.transform);

	            if (RankingGrid) {
	                RankingGrid.repositionNow = true;
	            }
			}

            if (scrollView) {
                scrollView.ResetPosition();
            }
        }
        else if (FriendDisplayer.Length == 1 && scrollView) {
            scrollView.ResetPosition();
        }

        int displayIndex = 0;
        for (int dataIndex = 0; dataIndex < rankData.Count; dataIndex++)
        {
            if (displayIndex >= displayLimit)
            {
                break;
            }
            // Pages overlap. Each page moves forward by displayLimit - columnsPerPage rows, which
            // is 45, so page 1 starts at entry 45 and its first five rows repeat the end of page
            // 0.
            int currentIdx = (displayLimit - columnsPerPage) * currentPage + dataIndex;
            if (currentIdx >= rankData.Count)
            {
                break;
            }
            if (FriendDisplayer[dataIndex] != null) {
                FriendDisplayer[dataIndex].UpdateData(rankData[currentIdx]);
                displayIndex ++;
            }
        }
    }

	/// <summary>
	/// golds the page1.
	/// </summary>
	public void GotoPage1() {
		if (Page1 != null) {
			Page1.SetActive(true);
		}
		if (Page2 != null) {
			Page2.SetActive(false);
		}
        UnitySingleton<UIManager>.Instance.HideUI(global::UIType.MailBox);
        UnitySingleton<UIManager>.Instance.HideUI(global::UIType.GameSettings);
        RefreshPage1();
    }

    /// <summary>
    /// Refreshs the page1.
    /// </summary>
    void RefreshPage1() {
        nextRankResetTime = UnitySingleton<GameManager>.Instance.RankResetTime;

        if (NewMailNotice) {
            NewMailNotice.enabled = GameManager.Instance.HasNewMail;
        }
        
        SetCoinLabelValue(GameManager.Instance.Money);
        
        scrollView = RankingGrid.GetComponent<UIScrollView>();
        springPanel = RankingGrid.GetComponent<SpringPanelExtend>();
        // The handler is removed before it is added, so repeated refreshes keep a single
        // subscription.
        springPanel.onBegin -= springBegin;
        springPanel.onBegin += springBegin;
        
        RefreshRankPage();
    }

	/// <summary>
	/// golds the page2.
	/// </summary>
	public void GotoPage2 () {
		if (Page2 != null) {
			Page2.SetActive(true);
		}
		if (Page1 != null) {
			Page1.SetActive(false);
		}
		if (PageOther != null) {
			PageOther.SetActive(false);
		}
		// Looks up the next level's ability, since the cost shown is for the upgrade. Level 30 is
		// the cap: at 30 the cost becomes "---" and the button is disabled.
		AbilityData attribute = DataTableManager.GetData(EnumDataTables.Ability, SpeedRunning.Config.GameConfig.GetMoneyAbilityID(GameManager.Instance.CoinBonusLevel + 1)) as AbilityData;
		if (AttributeLV) {
			AttributeLV.text = string.Format("LV. {0}", GameManager.Instance.CoinBonusLevel);
		}
		if (AttributeIcon) {
			AttributeIcon.spriteName = attribute.Icon;
		}
		if (AttributeCost) {
			AttributeCost.text = (GameManager.Instance.CoinBonusLevel < 30 ? attribute.Goldcast.ToString() : "---");
		}
		if (AttributeButton) {
			AttributeButton.isEnabled = GameManager.Instance.CoinBonusLevel < 30;
		}
		if (AttributeButtonLabel) {
			AttributeButtonLabel.text = GameManager.Instance.CoinBonusLevel < 30 ? DataTableManager.GetString(UPGRADE_BUTTON_LABEL) : "Max";
		}

		GameManager.Instance.CheckItemUsingSetting();

		SetCoinLabelValue(GameManager.Instance.Money - GameManager.Instance.GetTotalItemCost());

		for (int i = 0; i < Items.Length; i++) {
			if (Items[i]) {
				Items[i].Amount = GameManager.Instance.GetItemAmount(i);
				// The sixth item (index 5) is never shown as free. It is marked as selected
				// whenever it is owned, because owning it means its effect is active.
				Items[i].ShowFree = Items[i].Amount > 0 && i != 5;
				Items[i].Selected = GameManager.Instance.GetItemUsing(i) || (i == 5 && Items[i].Amount > 0);
				// Indices past the configured price list fall back to the fixed random-effect
				// prices: 600 to refresh an owned effect, 1200 to buy one. Amount is clamped to 1
				// or 0 here.
				if (i < SpeedRunning.Config.GameConfig.ItemPrice.Length)
				{
					Items[i].Price = SpeedRunning.Config.GameConfig.ItemPrice[i];
				}
				else if (i == 5)
				{
					if (Items[i].Amount > 0)
					{
						Items[i].Price = 600;
						Items[i].Amount = 1;
					}
					else
					{
						Items[i].Price = 1200;
						Items[i].Amount = 0;
					}
				}
			}
		}

		ReflashSelectionInfo(curSelection);
	}
	
	/// <summary>
	/// golds the page other.
	/// </summary>
	public void GotoPageOther() {
		if (Page2 != null) {
			Page2.SetActive(false);
		}
		if (PageOther != null) {
			PageOther.SetActive(true);
		}
	}
	
	/// <summary>
	/// Reflashs the content.
	/// </summary>
	public void ReflashContent() {
		if (Page1.activeInHierarchy) {
            RefreshPage1();
        }

		if (Page2.activeInHierarchy) {
			GotoPage2();
		}
	}
	
	/// <summary>
	/// Redraws the EXP bar and its label.
	/// </summary>
	/// <param name="obj">Object.</param>
	public void EXPChange(object obj) {
		if (EXPBar) {
			byte level = GameManager.Instance.Level;
			uint exp = GameManager.Instance.Exp;
			LVData levelData = DataTableManager.GetData(EnumDataTables.LV, level) as LVData;
			// The bar fills between the experience total of the previous level and that of this
			// level. If either row is missing or the span is zero, it shows as full.
			LVData previousLevelData = DataTableManager.GetData(EnumDataTables.LV, level - 1) as LVData;
			if (levelData != null && previousLevelData != null) {
				uint totalEXP = levelData.PlayerExp - previousLevelData.PlayerExp;
				if (totalEXP != 0) {
					// Both values are unsigned. If exp is below the previous level's total, the
					// subtraction wraps around and the bar gets a very large value.
					EXPBar.value = (exp - previousLevelData.PlayerExp) / (float)totalEXP;
				} else {
					EXPBar.value = 1f;
				}
			} else {
				EXPBar.value = 1f;
			}

			EXPLabel.text = Mathf.Floor(EXPBar.value * 100f).ToString() + "%";
		}
	}
	
	/// <summary>
	/// Selected the specified select.
	/// </summary>
	/// <param name="select">Select.</param>
	public void Selected(ItemSelection select) {
		curSelection = select;
		if (curSelection != null) {
			ReflashSelectionInfo(curSelection);
			if (SelectionBorder) {
				SelectionBorder.transform.position = curSelection.transform.position;
			}

			// Selecting an item toggles its use through GameManager, and the returned state is
			// kept. Flag 15 is bought with the function button instead of being toggled.
			if (curSelection.flag >= 10 && curSelection.flag != 15) {
				curSelection.Selected = GameManager.Instance.SetItemUsing(curSelection.flag - 10, !curSelection.Selected);
			}
		}

		// The coin display subtracts the cost of the items in use, so the player sees their
		// balance after the pending purchases.
		SetCoinLabelValue(GameManager.Instance.Money - GameManager.Instance.GetTotalItemCost());
	}
	
	/// <summary>
	/// Reflashs the selection info.
	/// </summary>
	/// <param name="select">Select.</param>
	void ReflashSelectionInfo(ItemSelection select) {
		// The labels are not updated while the screen is inactive. GotoPage2 shows the current
		// state again later.
		if (!gameObject.activeInHierarchy) {
			return;
		}
		if (select != null) {
			if (select.flag < 10) {
				AbilityData info = null;
				int abilityID = 0;
				switch(select.flag) {
				case 0://ABILITY_HP:
					abilityID = SpeedRunning.Config.GameConfig.GetHPAbilityID(select.Level + 1);
					break;
				case 1://ABILITY_SCORE:
					abilityID = SpeedRunning.Config.GameConfig.GetScoreAbilityID(select.Level + 1);
					break;
				case 2://ABILITY_MONEY:
					abilityID = SpeedRunning.Config.GameConfig.GetMoneyAbilityID(select.Level + 1);
					break;
				}
				info = DataTableManager.GetData(EnumDataTables.Ability, abilityID) as AbilityData;

                // An ID of 0 means no ability row exists for the next level, which is treated as
                // the maximum, so the panel is cleared.
                if (info.ID != 0)
                {
                    if (SelectionIcon) {
                        if (select.ItemIcon) {
                            SelectionIcon.atlas = select.ItemIcon.atlas;
                            SelectionIcon.spriteName = info.Icon;
                            Vector3 localScale = SelectionIcon.transform.localScale;
                            // MakePixelPerfect is used to size the icon to its sprite, then the
                            // earlier scale is put back.
                            SelectionIcon.MakePixelPerfect();
                            SelectionIcon.transform.localScale = localScale;
                        } else {
                            SelectionIcon.atlas = null;
                            SelectionIcon.spriteName = string.Empty;
                        }
                    }
                    if (SelectionLabel) {
                        SelectionLabel.text = DataTableManager.GetString(info.AbilityName);
                    }
                    if (SelectionLVLabel) {
                        SelectionLVLabel.text = DataTableManager.GetString(info.LVName);
                    }
                    if (SelectionInfoLabel) {
                        SelectionInfoLabel.text = DataTableManager.GetString(info.AbilityInfo);
                    }
                    if (CostCoinLabel) {
                        CostCoinLabel.text = select.Level < 30 ? info.Goldcast.ToString() : string.Empty;
                    }
                    if (CostCoinIcon) {
                        CostCoinIcon.enabled = select.Level < 30;
                    }
                }
                else
                {
                    if (SelectionIcon)
                    {
                        SelectionIcon.atlas = null;
                        SelectionIcon.spriteName = string.Empty;
                    }
                    if (SelectionLabel)
                    {
                        SelectionLabel.text = string.Empty;
                    }
                    if (SelectionLVLabel)
                    {
                        SelectionLVLabel.text = string.Empty;
                    }
                    if (SelectionInfoLabel)
                    {
                        SelectionInfoLabel.text = string.Empty;
                    }
                    if (CostCoinLabel)
                    {
                        CostCoinLabel.text = string.Empty;
                    }
                    if (CostCoinIcon)
                    {
                        CostCoinIcon.enabled = false;
                    }
                }
				if (FunctionButton) {
					FunctionButton.gameObject.SetActive(true);
					FunctionButton.isEnabled = select.Level < 30;
				}
				if (FunctionButtonLabel) {
					FunctionButtonLabel.gameObject.SetActive(true);
					FunctionButtonLabel.text = select.Level < 30 ? DataTableManager.GetString(UPGRADE_BUTTON_LABEL) : "Max";
				}
				if (RandomEffectBack) {
					RandomEffectBack.enabled = false;
				}
				if (RandomEffectLabel) {
					RandomEffectLabel.text = string.Empty;
				}
			} else {
				if (SelectionIcon) {
					if (select.ItemIcon) {
						SelectionIcon.atlas = select.ItemIcon.atlas;
						SelectionIcon.spriteName = select.ItemIcon.spriteName;
						Vector3 localScale = SelectionIcon.transform.localScale;
						SelectionIcon.MakePixelPerfect();
						SelectionIcon.transform.localScale = localScale;
					} else {
						SelectionIcon.atlas = null;
						SelectionIcon.spriteName = string.Empty;
					}
				}

                string selectionName = string.Empty;
				string selectionInfo = string.Empty;
				uint selectionPrice = 0;
				switch (select.flag) {
				case 10:
					selectionName = DataTableManager.GetString(ITEM_1_NAME);
					selectionInfo = DataTableManager.GetString(ITEM_1_INFO);
					selectionPrice = SpeedRunning.Config.GameConfig.ItemPrice[0];
					break;
				case 11:
					selectionName = DataTableManager.GetString(ITEM_2_NAME);
					selectionInfo = DataTableManager.GetString(ITEM_2_INFO);
					selectionPrice = SpeedRunning.Config.GameConfig.ItemPrice[1];
					break;
				case 12:
					selectionName = DataTableManager.GetString(ITEM_3_NAME);
					selectionInfo = DataTableManager.GetString(ITEM_3_INFO);
					selectionPrice = SpeedRunning.Config.GameConfig.ItemPrice[2];
					break;
				case 13:
					selectionName = DataTableManager.GetString(ITEM_4_NAME);
					selectionInfo = DataTableManager.GetString(ITEM_4_INFO);
					selectionPrice = SpeedRunning.Config.GameConfig.ItemPrice[3];
					break;
				case 14:
					selectionName = DataTableManager.GetString(ITEM_5_NAME);
					selectionInfo = DataTableManager.GetString(ITEM_5_INFO);
					selectionPrice = SpeedRunning.Config.GameConfig.ItemPrice[4];
					break;
				case 15:
					selectionName = DataTableManager.GetString(ITEM_6_NAME);
					if (select.Amount > 0) {
						selectionPrice = 600;
						selectionInfo = DataTableManager.GetString(ITEM_6_INFO_REFRESH);
					} else {
						selectionPrice = 1200;
						selectionInfo = DataTableManager.GetString(ITEM_6_INFO_BUY);
					}
					break;
				}
				if (SelectionLabel) {
					SelectionLabel.text = selectionName;
				}
				if (SelectionLVLabel) {
					SelectionLVLabel.text = string.Empty;
				}
				if (SelectionInfoLabel) {
					SelectionInfoLabel.text = selectionInfo;
				}
				if (CostCoinLabel) {
					// Owned items other than the random effect show "FREE" in place of their
					// price.
					CostCoinLabel.text = select.Amount > 0 && select.flag != 15 ? "FREE" : selectionPrice.ToString();
				}
				if (CostCoinIcon) {	
					CostCoinIcon.enabled = select.Amount == 0 || select.flag == 15;
				}
				if (FunctionButton) {
					FunctionButton.gameObject.SetActive(select.flag == 15);
					FunctionButton.isEnabled = true;
				}
				if (FunctionButtonLabel) {
					FunctionButtonLabel.gameObject.SetActive(select.flag == 15);
					FunctionButtonLabel.text = select.Amount > 0 ? DataTableManager.GetString(REFRASH_BUTTON_LABEL) : DataTableManager.GetString(BUY_BUTTON_LABEL);
				}
				if (RandomEffectBack) {
					RandomEffectBack.enabled = select.Amount > 0 && select.flag == 15;
				}
				if (RandomEffectLabel) {
					if (select.Amount > 0 && select.flag == 15) {
						// The amount held for item 5 encodes which effect is active. An amount of
						// N shows effect N - 1, and values outside the table leave the label
						// unchanged.
						int effectIndex = GameManager.Instance.GetItemAmount(5) - 1;
						if (effectIndex >= 0 && effectIndex < ITEM_6_EFFECT.Length) {
							RandomEffectLabel.text = DataTableManager.GetString(ITEM_6_EFFECT[effectIndex]);
						}
					} else {
						RandomEffectLabel.text = string.Empty;
					}
				}
			}
		}
    }

    /// <summary>
    /// Sets the coin label value.
    /// </summary>
    /// <param name="value">Value.</param>
    void SetCoinLabelValue(uint value) {
        if (CoinEffect)
        {
            // If a tween is already running, only its target changes, so it keeps counting from
            // where it is instead of jumping back.
            if (CoinEffect.enabled)
            {
                CoinEffect.to = value;
            }
            else
            {
                CoinEffect.to = value;
                // A fresh tween starts from the value currently shown.
                CoinEffect.from = CoinEffect.value;
                HelpTools.ReplayTween(CoinEffect);
            }
        }
        else if (CoinLabel)
        {
            CoinLabel.Value = value;
        }
    }

	/// <summary>
	/// Hases the got daily reward.
	/// </summary>
	void HasGotDailyReward() {
		if (GameManager.Instance.GotDailyReward) {
			// 显示每日领取 
			string tips = DataTableManager.GetString(DAILY_REWARD);
            SharedMsgUI.Instance.ShowMsg(string.Empty, tips, DataTableManager.GetString(StringIdConst.YesStringId), (EventDelegate.Callback)null);
            // The daily reward flag is cleared after the message is shown, so it appears only once
            // per reward.
            GameManager.Instance.InitDailyReward(false);
		}
	}
	
	/// <summary>
	/// functions the button click.
	/// </summary>
	public void FunctionButtonClick() {
		if (curSelection != null) {
			switch (curSelection.flag) 
			{
			case 0://ABILITY_HP:
			case 1://ABILITY_SCORE:
			case 2://ABILITY_MONEY:
				// The flag is passed to the server as the ability index, so flags 0 to 2 must
				// match the ability IDs the server expects.
				UnitySingleton<ServerRequest>.Instance.StrengthenAttribute((byte)curSelection.flag);
				break;
			case 15:
				UnitySingleton<ServerRequest>.Instance.BuyRandomEffectItem();
				break;
			}
		}
	}
	
	/// <summary>
	/// attributes the button click.
	/// </summary>
	public void AttributeButtonClick() {
		// The attribute button always upgrades ability 2, the money ability that GotoPage2 shows.
		UnitySingleton<ServerRequest>.Instance.StrengthenAttribute((byte)2);
	}

    /// <summary>
    /// Springs the begin.
    /// </summary>
    /// <param name="pos">Position.</param>
    void springBegin(Vector3 pos) {
		List<RankData> rankData = GameManager.Instance.GetRankData();
        // lastPage records the page before the move, so nextPage and previousPage can tell when
        // clamping left the page unchanged and skip the reload.
        lastPage = currentPage;
        // A pull below the rest position loads the previous page, and any other pull loads the
        // next one. isLoadingPage keeps overlapping loads from starting.
        if (pos.y < 0) {
            if (!isLoadingPage) {
                StartCoroutine(previousPage(rankData));
            }
        } else {
            if (!isLoadingPage) {
                StartCoroutine(nextPage(rankData));
            }
        }
    }

    /// <summary>
    /// Nexts the page.
    /// </summary>
    /// <returns>The page.</returns>
    /// <param name="rankData">Rank data.</param>
    IEnumerator nextPage(List<RankData> rankData) {
        currentPage ++;
        // The next page is only kept if it shows entries past the previous page. With 100 entries,
        // page 2 starts at 90 and shows 95 to 99; page 3 would start at 135 and is refused.
        if (currentPage * (displayLimit - columnsPerPage) + columnsPerPage >= rankData.Count) {
            currentPage --;
        }
        if (lastPage == currentPage) {
            yield break;
        }
        isLoadingPage = true;
        yield return StartCoroutine(RefreshRankPageAsync(rankData));
        // After going forward, the view resets to the top of the new page.
        scrollView.ResetPosition();
        isLoadingPage = false;
    }

    /// <summary>
    /// Previouses the page.
    /// </summary>
    /// <returns>The page.</returns>
    /// <param name="rankData">Rank data.</param>
    IEnumerator previousPage(List<RankData> rankData) {
        currentPage --;
        if (currentPage < 0) {
            currentPage = 0;
        }
        if (lastPage == currentPage) {
            yield break;
        }
        isLoadingPage = true;
        yield return StartCoroutine(RefreshRankPageAsync(rankData));
        // After going back, bounds are rebuilt and the view is dragged to the bottom, so the
        // player lands at the end of the earlier page. It is set twice: once without and once with
        // the update flag.
        scrollView.InvalidateBounds();
        scrollView.SetDragAmount(0.0f, 1.0f, false);
        scrollView.SetDragAmount(0.0f, 1.0f, true);
        isLoadingPage = false;
    }
}
