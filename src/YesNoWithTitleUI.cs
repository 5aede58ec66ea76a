/*
 * A titled message popup with three layouts: yes and no, yes only, or a close button alone. Awake
 * caches the yes and no labels and hides the object. Each ShowMsg overload shows only its layout's
 * buttons, sets the title and text, attaches the caller's callback followed by ClearAllCallback,
 * and activates the popup. ClearAllCallback empties all four buttons' lists, hides the popup and
 * calls SharedMsgUI.Instance.Closed.
 */
using UnityEngine;

public class YesNoWithTitleUI : MonoBehaviour 
{
    public UILabel TitleLabel;
    public UILabel TextLabel;
    public UIButton YesOnlyButton;
	public UIButton YesButton;
	public UIButton NoButton;
    public UIButton CloseButton;

    UILabel _yesOnlyLabel;
	UILabel _yesLabel;
	UILabel _noLabel;


    void ClearAllCallback()
    {
        YesButton.onClick.Clear();
        NoButton.onClick.Clear();
        YesOnlyButton.onClick.Clear();
        // CloseButton must be cleared as well, because the title-only layout attaches
        // ClearAllCallback to it.
        CloseButton.onClick.Clear();
        gameObject.SetActive(false);

		SharedMsgUI.Instance.Closed ();
    }

    // Use this for initialization
    void Awake()
    {
		// CloseButton's label is not cached, since no overload sets its text.
		_yesOnlyLabel = YesOnlyButton.GetComponentInChildren<UILabel> ();
        _yesLabel = YesButton.GetComponentInChildren<UILabel>();
        _noLabel = NoButton.GetComponentInChildren<UILabel>();
        gameObject.SetActive(false);
    }

    void Start()
    {
    }
	
	// Update is called once per frame
	void Update () 
    {	
	}

    public void ShowMsg(string title, string msg, string yesString, string noString, EventDelegate.Callback yesCallback, EventDelegate.Callback noCallback)
	{
		YesButton.gameObject.SetActive (true);
		NoButton.gameObject.SetActive (true);
        YesOnlyButton.gameObject.SetActive(false);
        // Hides CloseButton so one left from a title-only call does not appear beside yes and no.
        CloseButton.gameObject.SetActive(false);
        TitleLabel.text = title;
		TextLabel.text = msg;
		_yesLabel.text = yesString;
		_noLabel.text = noString;
        EventDelegate.Add(YesButton.onClick, yesCallback);
        EventDelegate.Add(NoButton.onClick, noCallback);
        EventDelegate.Add(YesButton.onClick, ClearAllCallback);
        EventDelegate.Add(NoButton.onClick, ClearAllCallback);

        gameObject.SetActive(true);
	}

    public void ShowMsg(string title, string msg, string yesString, EventDelegate.Callback yesCallback)
    {
		YesButton.gameObject.SetActive (false);
		NoButton.gameObject.SetActive (false);
        YesOnlyButton.gameObject.SetActive(true);
        CloseButton.gameObject.SetActive(false);
        TitleLabel.text = title;
        TextLabel.text = msg;
        _yesOnlyLabel.text = yesString;

		EventDelegate.Add(YesOnlyButton.onClick, yesCallback);
		EventDelegate.Add(YesOnlyButton.onClick, ClearAllCallback);

        gameObject.SetActive(true);
    }

    /// <summary>
    /// The title-only layout takes no callback, so closing runs ClearAllCallback alone.
    /// </summary>
    public void ShowMsg(string title, string msg)
    {
        YesButton.gameObject.SetActive(false);
        NoButton.gameObject.SetActive(false);
        YesOnlyButton.gameObject.SetActive(false);
        CloseButton.gameObject.SetActive(true);
        TitleLabel.text = title;
        TextLabel.text = msg;

        EventDelegate.Add(CloseButton.onClick, ClearAllCallback);

        gameObject.SetActive(true);
    }
}
