/*
 * Turns a press on the attached UI widget into a jump by the player of the active level.
 */
using UnityEngine;

[RequireComponent(typeof(UIEventListener))]
public class Input_Jump_Receiver : MonoBehaviour
{
	private void Start()
	{
		UIEventListener listener = GetComponent<UIEventListener>();
		listener.onPress += ReceiveOnPress;
	}

	private void ReceiveOnPress(GameObject gameObject, bool isPressed)
	{
		// Only the press-down edge jumps. Releases are ignored.
		if (isPressed && UnitySingleton<GameManager>.Instance.MainLevelControl != null)
		{
			UnitySingleton<GameManager>.Instance.MainLevelControl.PlayerJump();
		}
	}
}
