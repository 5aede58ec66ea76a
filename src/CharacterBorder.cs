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

    public Character Character { get; private set; }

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
