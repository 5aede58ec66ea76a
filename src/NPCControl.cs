using System;
using UnityEngine;

/// <summary>
/// The enemy object of a run: it takes the hits of what enters its trigger and loses HP.
/// </summary>
public class NPCControl : MonoBehaviour
{
    public NPC npcData;

    /// <summary>
    /// Hears each collider that enters the enemy, with the enemy itself.
    /// </summary>
    public Action<NPCControl, Collider2D> TriggerEnterCallBack;

    public Animator animator
    {
        get { return GetComponentInChildren<Animator>(); }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (TriggerEnterCallBack != null)
        {
            TriggerEnterCallBack(this, other);
        }
    }

    public void Damaged(int damage)
    {
        TakeDamage(damage, "Damaged");
    }

    /// <summary>
    /// A hit of the big character's attack.
    /// </summary>
    public void BigDamaged(int damage)
    {
        TakeDamage(damage, "BigDamaged");
    }

    private void TakeDamage(int damage, string trigger)
    {
        if (npcData != null)
        {
            npcData.CurrentHP = Mathf.Max(0, npcData.CurrentHP - damage);
        }
        if (animator)
        {
            animator.SetTrigger(trigger);
        }
    }
}
