/// <summary>
/// The pool of coins, orbs and other collectables.
/// </summary>
public class CollectablesManager : GameObjectPoolManager<CollectablesManager>
{
    protected override string ResourceFolder
    {
        get { return "Prefabs/Collectables/"; }
    }
}
