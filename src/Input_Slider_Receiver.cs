/*
 * Forwards both press and release of the attached UI widget, so the player slides while the widget
 * is held.
 */
using UnityEngine;

[RequireComponent(typeof(UIEventListener))]
public class Input_Slider_Receiver : MonoBehaviour
{
	private void Start()
	{
		UIEventListener listener = GetComponent<UIEventListener>();
		listener.onPress += ReceiveOnPress;
	}

	private void ReceiveOnPress(GameObject gameObject, bool isPressed)
	{
		if (UnitySingleton<GameManager>.Instance.MainLevelControl != null)
		{
			UnitySingleton<GameManager>.Instance.MainLevelControl.PlayerSlide(isPressed);
		}
	}
}
