/*
 * Extends a character border with relay-character selection. Clicking the set button passes this
 * border's character ID to GameManager.SelectRelayCharacter. ReflashContent compares that ID with
 * GameManager's current relay character to toggle the icons, the button and its label. Each UI
 * field is optional, and an unassigned one is skipped.
 */
using UnityEngine;

public class RelayCharacterBorder : CharacterBorder 
{
    [SerializeField]
    private UIButton setButton = null;
    [SerializeField]
    private UILabel btnLabel = null;
    [SerializeField]
    private UISprite selectedIcon = null;
    [SerializeField]
    private UISprite normalIcon = null;

    private const int SelectingStringId = 5055;
    private const int NormalStringId = 5056;

    /// <summary>
    /// The click handler is registered only when setButton is assigned.
    /// </summary>
    public void Awake()
    {
        if (setButton)
        {
            EventDelegate.Add(setButton.onClick, SetRelayCharacter);
        }
    }

    public override void SetCharacterData(Character character)
    {
        base.SetCharacterData(character);

        // A null character ends the call after the base class has handled it, so no refresh runs.
        if (character == null)
            return;

        ReflashContent();
    }

    public void ReflashContent()
    {
        if (Character == null)
            return;

        // A matching ID shows the selected icon, hides the normal one and disables the button with
        // label string 5055; otherwise the reverse, with string 5056.
        var relayCharacter = UnitySingleton<GameManager>.Instance.CurrentRelayCharacter;

        if (selectedIcon)
            selectedIcon.enabled = Character.ID == relayCharacter.ID;

        if (normalIcon)
            normalIcon.enabled = !(Character.ID == relayCharacter.ID);

        if (setButton)
            setButton.isEnabled = !(Character.ID == relayCharacter.ID);

        if (btnLabel)
            btnLabel.text = Character.ID == relayCharacter.ID ? DataTableManager.GetString(SelectingStringId) : DataTableManager.GetString(NormalStringId);
    }

    /// <summary>
    /// Does nothing when no character is set.
    /// </summary>
    void SetRelayCharacter()
    {
        if (Character != null)
            UnitySingleton<GameManager>.Instance.SelectRelayCharacter(Character.ID);
    }
}
