/*
 * Builds a Resources path of the form Sprites/folder/name, such as Sprites/Pet/ followed by the
 * pet's texture name, and loads a Sprite through ResourceCenter. Each public method picks one
 * folder, so pets and boards can share a texture name and still get different icons.
 */
using UnityEngine;

/// <summary>
/// Loads the sprites the screens show from Resources/Sprites.
/// </summary>
public static class SpriteResourceLoader
{
    private static Sprite Load(string folder, string name)
    {
        return ResourceCenter.LoadFromResources<Sprite>("Sprites/" + folder + "/" + name);
    }

    public static Sprite CreateCharacter2DSprite(Character character)
    {
        return Load("Role", character.HumanTextureName);
    }

    public static Sprite GetPetIcon2DSprite(Skateboard skateboard)
    {
        return Load("Pet", skateboard.SkateboardTextureName);
    }

    public static Sprite GetSkateboardIcon2DSprite(Skateboard skateboard)
    {
        return Load("Skateboard", skateboard.SkateboardTextureName);
    }

    public static Sprite GetGiftIcon2DSprite(string iconName)
    {
        return Load("Gift", iconName);
    }

    public static Sprite GetFloorSprite(string spriteName)
    {
        return Load("Floor", spriteName);
    }
}
