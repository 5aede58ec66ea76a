using UnityEngine;

/// <summary>
/// Tells the player the account level rose; UIManager shows it as UIType.AccountLevelUp.
/// </summary>
public class AccountLVUpUI : MonoBehaviour
{
    [SerializeField]
    private UILabel levelLabel;

    void OnEnable()
    {
        levelLabel.text = UnitySingleton<GameManager>.Instance.Level.ToString();
    }

    void OnClick()
    {
        UnitySingleton<UIManager>.Instance.HideUI(UIType.AccountLevelUp);
    }
}
