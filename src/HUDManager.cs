using UnityEngine;

/// <summary>
/// Shows the damage numbers over the screen, from the effect pool.
/// </summary>
public static class HUDManager
{
    /// <summary>
    /// By style: 0 plain, 1 an element the enemy is weak to, 2 one it resists.
    /// </summary>
    private static readonly string[] EffectNames = { "HUDNumber", "HUDNumberStrong", "HUDNumberWeak" };

    public static void ShowValue(int style, int value, Vector3 screenPosition)
    {
        if (style < 0 || style >= EffectNames.Length || !GameObjectPoolManager<EffectManager>.Instance)
        {
            return;
        }
        GameObject go = GameObjectPoolManager<EffectManager>.Instance.GetGameObject(EffectNames[style]);
        if (!go)
        {
            return;
        }
        NumberDisplayEffect effect = go.GetComponent<NumberDisplayEffect>() ?? go.AddComponent<NumberDisplayEffect>();
        effect.RegisterOnDisableEvent(Recycle);
        Camera uiCamera = UICamera.mainCamera;
        effect.Show(value, uiCamera ? uiCamera.ScreenToWorldPoint(screenPosition) : screenPosition);
    }

    private static void Recycle(NumberDisplayEffect effect)
    {
        GameObjectPoolManager<EffectManager>.Instance.RecycleGameObject(effect.gameObject);
    }
}
