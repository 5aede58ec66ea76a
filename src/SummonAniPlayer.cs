/*
 * SetSummonResult starts a coroutine that shows the summon animation, fires the trigger named by
 * the egg type, waits two seconds, hides the animation and passes the result, unchanged, to the
 * callback.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the egg's summon animation, then hands the draw's result on to the callback.
/// </summary>
public class SummonAniPlayer : UnitySingleton<SummonAniPlayer>
{
    private const float AnimationSeconds = 2f;

    [SerializeField]
    private PetSummonAniControl aniControl;

    void Start()
    {
        aniControl.SetActive(false);
    }

    public void SetSummonResult(string eggType, object result, Action<object> callback)
    {
        StartCoroutine(Play(eggType, result, callback));
    }

    private IEnumerator Play(string eggType, object result, Action<object> callback)
    {
        aniControl.SetActive(true);
        aniControl.RefreshBG();
        aniControl.animator.SetTrigger(eggType);
        // Real time is used, so the wait still ends when Time.timeScale is zero.
        float end = Time.realtimeSinceStartup + AnimationSeconds;
        while (Time.realtimeSinceStartup < end)
        {
            yield return null;
        }
        aniControl.SetActive(false);
        callback(result);
    }
}
