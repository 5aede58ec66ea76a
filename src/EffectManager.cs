/// <summary>
/// The pool of effects, such as the numbers HUDManager shows.
/// </summary>
public class EffectManager : GameObjectPoolManager<EffectManager>
{
    protected override string ResourceFolder
    {
        get { return "Prefabs/Effect/"; }
    }
}
