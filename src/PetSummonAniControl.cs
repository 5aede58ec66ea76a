/*
 * Turns the summon animation object on or off, and restarts its sky background by switching it off
 * and on again.
 */
using UnityEngine;

public class PetSummonAniControl : MonoBehaviour
{
    [SerializeField]
    private GameObject skyBG;
    public Animator animator;

    public void SetActive(bool active)
    {

        gameObject.SetActive(active);
    }

    public void RefreshBG()
    {
        skyBG.SetActive(false);
        skyBG.SetActive(true);
    }
}
