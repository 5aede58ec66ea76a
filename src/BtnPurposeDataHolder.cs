using UnityEngine;

/// <summary>
/// Carries what a button is for: its click runs the command ButtonCmdFactory builds for Purpose,
/// while UIButton.current is the button.
/// </summary>
[RequireComponent(typeof(UIButton))]
public class BtnPurposeDataHolder : MonoBehaviour
{
    public BtnPurposeType Purpose;

    void Awake()
    {
        EventDelegate.Add(GetComponent<UIButton>().onClick, Click);
    }

    private void Click()
    {
        ButtonCmdFactory.CreateBtnCmd(Purpose).Do();
    }
}
