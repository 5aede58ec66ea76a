using UnityEngine;

/// <summary>
/// Carries which game value a widget shows, for the IGameValueSourcePorcess that refreshes it.
/// </summary>
public class GameValuePurposeDataHolder : MonoBehaviour
{
    public GameValueType Purpose;
}
