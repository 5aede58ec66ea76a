using UnityEngine;

/// <summary>
/// A bar of several sprites showing Value out of MaxValue, such as an enemy's HP.
/// </summary>
public class MultiSpriteProgressBar : MonoBehaviour
{
    [SerializeField]
    private UIProgressBar bar;

    private float maxValue = 1f;
    private float value;

    public float MaxValue
    {
        get { return maxValue; }
        set
        {
            maxValue = value;
            Reflash();
        }
    }

    public float Value
    {
        get { return value; }
        set
        {
            this.value = value;
            Reflash();
        }
    }

    private void Reflash()
    {
        bar.value = maxValue > 0f ? value / maxValue : 0f;
    }
}
