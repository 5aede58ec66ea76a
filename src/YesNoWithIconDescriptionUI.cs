/*
 * A confirm popup for an item, showing an icon, name, description and rarity state with either yes
 * and no buttons or a single yes button. Awake caches the button labels and hides the object. Each
 * ShowMsg overload fills the content, adds the caller's callback and then ClearAllCallback to the
 * visible buttons, and shows the popup. A click runs the callback, then empties every button's
 * list and hides the popup.
 */
using UnityEngine;

public class YesNoWithIconDescriptionUI : MonoBehaviour
{
	public UILabel TitleLabel;
    public UISprite IconSprite;
    public UILabel NameLabel;
    public UILabel DescriptionLabel;
    public UIButton YesOnlyButton;
	public UIButton YesButton;
	public UIButton NoButton;
    /// <summary>
    /// Shows the rarity: each ShowMsg activates it and passes rare to SetState.
    /// </summary>
    [SerializeField]
    private MultiStateSprite icon_Lv = null;

    UILabel _yesOnlyLabel;
	UILabel _yesLabel;
	UILabel _noLabel;


    /// <summary>
    /// Clears all three lists, including those of hidden buttons, so an earlier call's callbacks do
    /// not fire on a later showing.
    /// </summary>
    void ClearAllCallback()
    {
        YesButton.onClick.Clear();
        NoButton.onClick.Clear();
        YesOnlyButton.onClick.Clear();
        gameObject.SetActive(false);
    }
    
    // Use this for initialization
    void Awake()
    {
        // Button labels are cached once here, because ShowMsg writes the yes and no text into
        // them.
        _yesOnlyLabel = YesOnlyButton.GetComponentInChildren<UILabel>();
        _yesLabel = YesButton.GetComponentInChildren<UILabel>();
        _noLabel = NoButton.GetComponentInChildren<UILabel>();
        gameObject.SetActive(false);
    }

    void Start()
    {
    }
    
    // Update is called once per frame
    void Update()
    {
    }

    public void ShowMsg(string iconSprite, int rare, string itemName, string itemInfo, string yesString, string noString, EventDelegate.Callback yesCallback, EventDelegate.Callback noCallback)
    {
        YesButton.gameObject.SetActive(true);
        NoButton.gameObject.SetActive(true);
        YesOnlyButton.gameObject.SetActive(false);
        IconSprite.spriteName = iconSprite;
        // Depth is set to 12 on every call, overriding whatever depth the sprite had in the scene.
        IconSprite.depth = 12;
        NameLabel.text = itemName;
        DescriptionLabel.text = itemInfo;
        _yesLabel.text = yesString;
        _noLabel.text = noString;

        icon_Lv.gameObject.SetActive(true);
        icon_Lv.SetState(rare);

        // The caller's callback is added before ClearAllCallback, so it runs before the lists are
        // emptied and the popup is hidden.
        EventDelegate.Add(YesButton.onClick, yesCallback);
        EventDelegate.Add(NoButton.onClick, noCallback);
        EventDelegate.Add(YesButton.onClick, ClearAllCallback);
        EventDelegate.Add(NoButton.onClick, ClearAllCallback);

        gameObject.SetActive(true);
    }

    /// <summary>
    /// The single-button layout hides YesButton and NoButton so leftovers from a two-button call do
    /// not show.
    /// </summary>
    public void ShowMsg(string iconSprite, int rare, string itemName, string itemInfo, string yesString, EventDelegate.Callback yesCallback)
    {
        YesButton.gameObject.SetActive(false);
        NoButton.gameObject.SetActive(false);
        YesOnlyButton.gameObject.SetActive(true);
        IconSprite.spriteName = iconSprite;
        IconSprite.depth = 12;
        NameLabel.text = itemName;
        DescriptionLabel.text = itemInfo;
        _yesOnlyLabel.text = yesString;

        icon_Lv.gameObject.SetActive(true);
        icon_Lv.SetState(rare);

        EventDelegate.Add(YesOnlyButton.onClick, yesCallback);
        EventDelegate.Add(YesOnlyButton.onClick, ClearAllCallback);

        gameObject.SetActive(true);
    }
}
