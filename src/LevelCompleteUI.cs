/*
 * Shows the end-of-level results. OnEnable reads the score, coins and experience saved in
 * PlayerPrefs and fills the value and localized caption labels. It shows a rank badge when the
 * score beats GameManager.Score and ranks from 1 to 3. Both buttons send the same three values
 * plus the boost and relay flags to the server, then hide this screen; sharing also raises a
 * static flag.
 */
using UnityEngine;
using System;

public class LevelCompleteUI : MonoBehaviour 
{
    [SerializeField]
    private UILabel FinalScore;
    [SerializeField]
    private UILabel CollectedCoins;
    [SerializeField]
    private UILabel GainedExp;
    [SerializeField]
    private UILabel RankLabel;
    [SerializeField]
    private UILabel NewRecordLabel;
    [SerializeField]
    private GameObject NewRankGo;
    [SerializeField]
    private GameObject NewRankGoParent;

    [SerializeField]
    private UILabel GameResultLabel;
    [SerializeField]
    private UILabel BonusLabel;
    [SerializeField]
    private UILabel GainedCoinsLabel;
    [SerializeField]
    private UILabel GainedExpLabel;
    [SerializeField]
    private UILabel RankPreLabel;
    [SerializeField]
    private UILabel RankPostLabel;
    [SerializeField]
    private UILabel ConfirmLabel;

    [SerializeField]
    private UILabel BragLabel;
    
    private const int GameResultStringId = 5119;
    private const int LevelBonusStringId = 5120;
    private const int GainedCoinsStringId = 5121;
    private const int GainedExpStringId = 5122;
    private const int BragStringId = 5123;

	// Use this for initialization
	void OnEnable () 
    {
        // Each key must hold a decimal unsigned integer; an empty or non-numeric string makes
        // Convert.ToUInt32 throw before any label is filled.
        scoreToSend = Convert.ToUInt32(PlayerPrefs.GetString(PlayingResultConst.Score));
        coinsToSend = Convert.ToUInt32(PlayerPrefs.GetString(PlayingResultConst.CollectedCoins));
        expToSend = Convert.ToUInt32(PlayerPrefs.GetString(PlayingResultConst.GainedExp));

        FinalScore.text = scoreToSend.ToString();
        CollectedCoins.text = coinsToSend.ToString();
        GainedExp.text = expToSend.ToString();

        GameResultLabel.text = DataTableManager.GetString(GameResultStringId);
        BonusLabel.text = DataTableManager.GetString(LevelBonusStringId);
        GainedCoinsLabel.text = DataTableManager.GetString(GainedCoinsStringId);
        GainedExpLabel.text = DataTableManager.GetString(GainedExpStringId);
        ConfirmLabel.text = DataTableManager.GetString(StringIdConst.YesStringId);
        BragLabel.text = DataTableManager.GetString(BragStringId);

        PlayerData.RankCompareStruct newRankDetail = UnitySingleton<GameManager>.Instance.CheckPlayerRank(scoreToSend);

        // The badge starts hidden. When the score does not beat GameManager.Score nothing below
        // runs, so the badge stays hidden and the rank and record widgets keep their earlier
        // state.
        NewRankGoParent.SetActive(false);
        if (scoreToSend > UnitySingleton<GameManager>.Instance.Score)
        {
            // NewRank 0 is treated as no rank; only ranks 1 to 3 reveal the badge.
            if (newRankDetail.NewRank <= 3 && newRankDetail.NewRank > 0)
            {
                NewRankGoParent.SetActive(true);
                NewRankGo.SetActive(true);
                RankLabel.text = newRankDetail.NewRank.ToString();
                NewRecordLabel.gameObject.SetActive(true);
            }
            else
            {
                NewRankGoParent.SetActive(false);
                NewRankGo.SetActive(false);
                NewRecordLabel.gameObject.SetActive(false);
                RankLabel.text = string.Empty;
            }            
        }
	}

    // Use this for initialization
    void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
    /// <summary>
    /// Set before the update request and the hide, so code running afterwards can tell sharing from
    /// a plain confirm; nothing here clears it.
    /// </summary>
    public static bool ShareButtonClicked = false; 
    public void OnComfirmClicked()
    {
        // server side request
        var boosterUse = PlayerPrefs.GetInt(PlayingResultConst.UseBoost) == 1;
        var relayUse = PlayerPrefs.GetInt(PlayingResultConst.UseRelay) == 1;
        // The flags are true only when the stored int is 1; PlayerPrefs returns 0 for an absent
        // key, which counts as unused.
        UnitySingleton<ServerRequest>.Instance.LevelCompleteUpdate(scoreToSend, coinsToSend, expToSend, boosterUse, relayUse);
        UnitySingleton<UIManager>.Instance.HideUI(UIType.LevelComplete);
    }

    public void OnShareClicked()
    {
        ShareButtonClicked = true;
        var boosterUse = PlayerPrefs.GetInt(PlayingResultConst.UseBoost) == 1;
        var relayUse = PlayerPrefs.GetInt(PlayingResultConst.UseRelay) == 1;
        UnitySingleton<ServerRequest>.Instance.LevelCompleteUpdate(scoreToSend, coinsToSend, expToSend, boosterUse, relayUse);
        UnitySingleton<UIManager>.Instance.HideUI(UIType.LevelComplete);
    }

    /// <summary>
    /// Filled in OnEnable and reused by both buttons, so the server receives the same values shown
    /// on screen.
    /// </summary>
    uint scoreToSend;
    uint coinsToSend;
    uint expToSend;
}
