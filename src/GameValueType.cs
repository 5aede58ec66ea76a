using UnityEngine;

public enum GameValueType
{
    /// <summary>
    /// Empty is 0 and means no value.
    /// </summary>
    Empty = 0,
    HighScore = 1,

    CurrentScore = 2,
    CoinValue = 3,
    CollectedCoin = 4,
    CurrentEnergy = 5,

    CurrentCharacter = 6,
    CurrentCharacterName = 7,
    LevelProgress = 8,
    LV = 9,
    EXP = 10,
    Jewel = 11,
    ActionPoint = 12,

    /// <summary>
    /// Must stay last, as it gives the number of value types.
    /// </summary>
    NextValue, //This keyword is for indexing the max values of the parameters that we need.
};
