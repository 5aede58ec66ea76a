using UnityEngine;

/// <summary>
/// The tutorial's dialogue box, its guide arrow and its skip button. While the skip button is
/// enabled, a click on it moves the tutorial to its next step.
/// </summary>
public class TutorialDialogueUI : MonoBehaviour
{
    [SerializeField]
    private UILabel dialogueLabel;
    [SerializeField]
    private UISprite dialogueBox;
    [SerializeField]
    private UISprite guideArrow;
    [SerializeField]
    private UIButton skipButton;

    void Awake()
    {
        EventDelegate.Add(skipButton.onClick, Skip);
    }

    private void Skip()
    {
        DisableSkipButton();
        UnitySingleton<TutorialManager>.Instance.NextStep();
    }

    public void HideAllSprite()
    {
        dialogueBox.gameObject.SetActive(false);
        dialogueLabel.gameObject.SetActive(false);
        guideArrow.gameObject.SetActive(false);
    }

    public void SetDialogueText(string text)
    {
        dialogueBox.gameObject.SetActive(true);
        dialogueLabel.gameObject.SetActive(true);
        dialogueLabel.text = text;
    }

    public void DisableSkipButton()
    {
        skipButton.isEnabled = false;
    }

    public void EnableSkipButton()
    {
        skipButton.isEnabled = true;
    }

    /// <summary>
    /// Shows the arrow at (x, y) on the screen layer, mirrored along the flipped axes.
    /// </summary>
    public void ShowGuideArrow(bool flipX, bool flipY, float x, float y)
    {
        guideArrow.gameObject.SetActive(true);
        guideArrow.transform.localPosition = new Vector3(x, y, 0f);
        guideArrow.transform.localScale = new Vector3(flipX ? -1f : 1f, flipY ? -1f : 1f, 1f);
    }
}
