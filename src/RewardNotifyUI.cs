/*
 * Reward popup. Show activates it, chooses the icon view by type, plays a sound, sets the texts
 * and wires the buttons. ClearAllCallback removes the button handlers and deactivates the popup,
 * which lets RewardNotifyManager show its next queued message.
 */
using UnityEngine;

public class RewardNotifyUI : MonoBehaviour
{
    private const string REWARD_SOUND_EFFECT = "Sound/sr_Gashapon_2";
    [SerializeField]
    private MultiStateSprite icon_frame;

    public UILabel TitleLabel;
    public UILabel TextLabel;

    public UI2DSprite Icon2DSprite;
    public UISprite IconSprite;

    public UIButton YesOnlyButton;
    public UIButton CloseButton;

    public enum IconType
    {
        Gift,
        Treasure
    }

    /// <summary>
    /// The handlers are cleared so that the next Show's callbacks do not pile up on top of these.
    /// </summary>
    private void ClearAllCallback()
    {
        YesOnlyButton.onClick.Clear();
        CloseButton.onClick.Clear();

        gameObject.SetActive(false);
        YesOnlyButton.gameObject.SetActive(false);
        CloseButton.gameObject.SetActive(false);
    }
    
    // Use this for initialization
    private void Awake()
    {
    }

    // Use this for initialization
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {

    }


    public void Show(string title, IconType iconType, int treasureRare, string iconName, string msg,
        EventDelegate.Callback yesCallback)
    {
        gameObject.SetActive(true);

        YesOnlyButton.gameObject.SetActive(true);
        // Only the Yes button is shown. The close handler is wired but stays unreachable while its
        // button is inactive.
        CloseButton.gameObject.SetActive(false);

        // Both icon views are hidden first so that only the one matching the icon type ends up
        // visible.
        Icon2DSprite.gameObject.SetActive(false);
        IconSprite.gameObject.SetActive(false);

        switch (iconType)
        {
            case IconType.Gift:
                // Gift icons are loaded by name as a 2D sprite and sized to their native pixels.
                // The rarity frame is left as it was.
                Icon2DSprite.sprite2D = SpriteResourceLoader.GetGiftIcon2DSprite(iconName);
                Icon2DSprite.MakePixelPerfect();
                Icon2DSprite.gameObject.SetActive(true);
                break;
            case IconType.Treasure:
                IconSprite.spriteName = iconName;
                IconSprite.gameObject.SetActive(true);
                // Treasure icons use an atlas sprite name and set the frame state from the rarity.
                icon_frame.SetState(treasureRare);
                break;
        }

        AudioController.PlaySE(ResourceCenter.Load(REWARD_SOUND_EFFECT) as AudioClip);

        TitleLabel.text = title;
        TextLabel.text = msg;

        // The caller's callback is added before ClearAllCallback, so it runs first and then the
        // popup closes.
        EventDelegate.Add(YesOnlyButton.onClick, yesCallback);
        EventDelegate.Add(YesOnlyButton.onClick, ClearAllCallback);
        EventDelegate.Add(CloseButton.onClick, ClearAllCallback);
    }
}
