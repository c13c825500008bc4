/*
 * Holds health state as reactive properties, together with the last damage reason and sender.
 * Other classes watch these properties, and the three methods change them.
 */
using System;
using UnityEngine;

[Serializable]
public class HealthData
{
    public ReactProperty<int> MaxHealth;
    public ReactProperty<int> Health;
    public ReactProperty<int> DeathLinePosition;
    public ReactProperty<bool> IsDeath;
    public DeathReason lastDamageType;
    public Transform damageSender;

    public void ChageDeathPosition(int diff, Transform damageSender = null)
    {
        // Every death-line move records LASER as the reason, whatever the caller was.
        lastDamageType = DeathReason.LASER;
        this.damageSender = damageSender;
        DeathLinePosition.Value += diff;
    }

    public void RemoveHealth(int health, DeathReason reason)
    {
        lastDamageType = reason;
        Health.Value -= health;
    }

    public void SetDeath(DeathReason reason)
    {
        lastDamageType = reason;
        Health.Value = 0;
    }

    public HealthData()
    {
        // Health starts equal to MaxHealth (int.MaxValue). The Where predicates on Health and
        // DeathLinePosition compare against the current MaxHealth and against zero.
        MaxHealth = new ReactProperty<int>() { Value = int.MaxValue };
        Health = new ReactProperty<int>() { Value = MaxHealth.Value }.Where((x) => x <= MaxHealth.Value);
        DeathLinePosition = new ReactProperty<int>().Where((x) => x >= 0);
        IsDeath = new ReactProperty<bool>();
    }
}
