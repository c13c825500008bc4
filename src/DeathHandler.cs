/*
 * Drives the bound HealthData's IsDeath flag from Health changes: it turns true once health is
 * zero or below, and false when health rises above zero again.
 */
using UnityEngine;

public class DeathHandler
{
    public HealthData healthData;

    public DeathHandler ()
    {
        healthData = Toolbox.Instance.GetBind<HealthData>();
        healthData.Health.OnChange += (int value) => 
        {
            if (value <= 0 && !healthData.IsDeath.Value)
                healthData.IsDeath.Value = true;
            else if (value > 0 && healthData.IsDeath.Value)
                healthData.IsDeath.Value = false;
        };
    }
}
