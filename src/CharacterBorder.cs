using UnityEngine;

/// <summary>
/// A row that stands for one character, on the character screen and in the relay list.
/// </summary>
public class CharacterBorder : MonoBehaviour
{
    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private UILabel levelLabel;

    /// <summary>The character a row of the character screen stands for, as the scene sets it (0: set by code).</summary>
    public ushort CharacterId;

    public Character Character { get; private set; }

    void OnEnable()
    {
        if (CharacterId != 0)
        {
            CharactersUpdate(null);
            UnitySingleton<GameManager>.Instance.WatchingValue(PlayerData.KEY_CHARACTER, CharactersUpdate);
        }
    }

    void OnDisable()
    {
        UnitySingleton<GameManager>.Instance.StopWatchingValue(PlayerData.KEY_CHARACTER, CharactersUpdate);
    }

    private void CharactersUpdate(object value)
    {
        SetCharacterData(UnitySingleton<GameManager>.Instance.GetCharacter(CharacterId) ?? new Character(CharacterId, 1));
    }

    public virtual void SetCharacterData(Character character)
    {
        Character = character;
        if (character == null)
        {
            return;
        }
        if (nameLabel)
        {
            nameLabel.text = character.HumanNAME;
        }
        if (levelLabel)
        {
            levelLabel.text = string.Format("Lv.{0}", character.Level);
        }
    }
}
