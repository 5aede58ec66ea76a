/*
 * A message popup that shows either yes and no buttons or a single yes button, reusing the same
 * buttons on every call. Awake caches the button labels and hides the object. Each ShowMsg
 * overload sets the text, adds the caller's callback and then ClearAllCallback to the visible
 * buttons, and shows the popup. A click runs the caller's callback first and then
 * ClearAllCallback, which empties every button's list, hides the popup and calls
 * SharedMsgUI.Instance.Closed.
 */
using UnityEngine;

public class YesNoUI : MonoBehaviour 
{
    public UILabel TextLabel;
    public UIButton YesOnlyButton;
	public UIButton YesButton;
	public UIButton NoButton;

    UILabel _yesOnlyLabel;
	UILabel _yesLabel;
	UILabel _noLabel;


    /// <summary>
    /// Clearing all three lists, including those of hidden buttons, keeps callbacks from piling up
    /// across repeated ShowMsg calls.
    /// </summary>
    void ClearAllCallback()
    {
        YesButton.onClick.Clear();
        NoButton.onClick.Clear();
        YesOnlyButton.onClick.Clear();
        gameObject.SetActive(false);

		SharedMsgUI.Instance.Closed ();
    }

    // Use this for initialization
    void Awake()
    {
		// Caches each button's child label because ShowMsg writes the button text into these
		// fields.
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

	/// <summary>
	/// Both buttons get ClearAllCallback, so either choice closes the popup after its own callback
	/// runs.
	/// </summary>
	public void ShowMsg(string msg, string yesString, string noString, EventDelegate.Callback yesCallback, EventDelegate.Callback noCallback)
	{
		YesButton.gameObject.SetActive (true);
		NoButton.gameObject.SetActive (true);
		YesOnlyButton.gameObject.SetActive (false);
		TextLabel.text = msg;
		_yesLabel.text = yesString;
		_noLabel.text = noString;
        EventDelegate.Add(YesButton.onClick, yesCallback);
        EventDelegate.Add(NoButton.onClick, noCallback);
        EventDelegate.Add(YesButton.onClick, ClearAllCallback);
        EventDelegate.Add(NoButton.onClick, ClearAllCallback);

        gameObject.SetActive(true);
	}

    public void ShowMsg(string msg, string yesString, EventDelegate.Callback yesCallback)
    {
		YesButton.gameObject.SetActive (false);
		NoButton.gameObject.SetActive (false);
		YesOnlyButton.gameObject.SetActive (true);
        TextLabel.text = msg;
        _yesOnlyLabel.text = yesString;

		EventDelegate.Add(YesOnlyButton.onClick, yesCallback);
		EventDelegate.Add(YesOnlyButton.onClick, ClearAllCallback);

        gameObject.SetActive(true);
    }
}
