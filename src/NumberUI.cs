using UnityEngine;

/// <summary>
/// Shows a number on its label.
/// </summary>
public class NumberUI : MonoBehaviour
{
    [SerializeField]
    private UILabel label;

    private int value;

    public int Value
    {
        get { return value; }
        set
        {
            this.value = value;
            label.text = value.ToString();
        }
    }
}
