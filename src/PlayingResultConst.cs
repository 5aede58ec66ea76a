using UnityEngine;

public static class PlayingResultConst
{
    //Play result cached
    public const string HasCachedResult = "player-cachedresult";

    //Collects the score that a player has throughout the game
    public const string Score = "player-score";

    //Collects the array of coins taken in game
    public const string CollectedCoins = "player-gainedexp";

    //Collects the exp. that a player has gained throughout the game
    public const string GainedExp = "player-collectedcoins";

    //Collects the array of using special abilities
    public const string UseBoost = "player-useboost";

    //Collects the array of using relay game
    public const string UseRelay = "player-userelay";
}
