/*
 * Shows an integer as a floating effect at a world position. Show moves and activates the object,
 * starts either the play tween or a one-second self-disable timer, and then gives the value to the
 * number tween or, if there is none, to the number label. Awake fills any reference left
 * unassigned by searching the object's children. When the object is disabled, the callback
 * registered through RegisterOnDisableEvent receives this instance, and any pending coroutines
 * stop.
 */
using UnityEngine;

using System.Collections;
using System;

public class NumberDisplayEffect : MonoBehaviour
{

    #region Data Members
    [SerializeField]
	protected NumberUI _numberUI = null;
	public NumberUI NumberUI
	{
		get { return _numberUI; }
	}

    [SerializeField]
    protected TweenNumberUI _tweenNumberUI = null;
    public TweenNumberUI TweenNumber 
    {
        get { return _tweenNumberUI; }
    }

    [SerializeField]
	protected UIPlayTween _playTween = null;
	public UIPlayTween PlayTween
	{
		get { return _playTween; }
	}
	#endregion

	#region

	private void Awake ()
	{
		// ngGUI - try to fix the problem when the plugin is added after the prefab was created
		if (_numberUI == null)
		{
			_numberUI = HelpTools.GetComponentInChildren<NumberUI> (this, true);
		}

		// ngGUI 3.3c - new Tween plugin replacing NGTween - setup the same parameters as in NGTween
		if (_playTween == null)
		{
			_playTween = HelpTools.GetComponentInChildren<UIPlayTween> (this, true);
		}
		if (_playTween != null)
		{
			// The tweened object is deactivated once the forward play finishes, so the effect goes
			// away without a timer.
			_playTween.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterForward;
		}

        if(_tweenNumberUI == null)
        {
            _tweenNumberUI = HelpTools.GetComponentInChildren<TweenNumberUI>(this, true);
        }
	}

    private void OnDisable()
    {
        if(OnDisableAction != null)
        {
            OnDisableAction(this);
        }

        StopAllCoroutines();
    }

	public void Show (int value)
    {
        // Shows the value at the object's current position.
        Show(value, gameObject.transform.position);
    }

	public void Show (int value, Vector3 worldPosition)
	{
        transform.position = worldPosition;
        gameObject.SetActive (true);

		if (PlayTween != null)
		{
			PlayTween.Play (true);
		} else
		{
			// With no play tween, the coroutine hides the object after one second. If it is hidden
			// sooner, OnDisable stops this timer, so an old timer cannot hide a later Show.
			StartCoroutine (DisableSelf ());
		}

        // The number tween takes priority. NumberUI is set directly only when no tween exists.
        if (TweenNumber != null)
        {
            TweenNumber.to = value;
        }
        else if (NumberUI != null)
        {
            NumberUI.Value = value;
        }
	}

    public void Hide()
    {
        gameObject.SetActive(false);
    }

	private IEnumerator DisableSelf ()
	{
		yield return new WaitForSeconds (1);
        gameObject.SetActive (false);
	}


    private Action<NumberDisplayEffect> OnDisableAction;

    public void RegisterOnDisableEvent(Action<NumberDisplayEffect> action)
    {
        // Removing before adding keeps the action registered once, however often this is called.
        OnDisableAction -= action;
        OnDisableAction += action;
    }

    public void UnregisterOnDisableEvent(Action<NumberDisplayEffect> action)
    {
        OnDisableAction -= action;
    }
    
    #endregion
}
