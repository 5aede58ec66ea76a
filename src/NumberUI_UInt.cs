using UnityEngine;

/// <summary>
/// Shows an unsigned number, such as the coins, on its label.
/// </summary>
public class NumberUI_UInt : MonoBehaviour
{
    [SerializeField]
    private UILabel label;

    private uint value;

    public uint Value
    {
        get { return value; }
        set
        {
            this.value = value;
            label.text = value.ToString();
        }
    }
}
