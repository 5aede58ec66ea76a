using UnityEngine;

/// <summary>
/// A full-screen event notice; it closes itself when tapped.
/// </summary>
public class EventUI : MonoBehaviour
{
    void OnClick()
    {
        gameObject.SetActive(false);
    }
}
