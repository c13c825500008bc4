/*
 * Keeps the policy flag in SaveSystem under "PolicyVariable" and republishes each write through a
 * ReactProperty that starts from the saved value.
 */
using UnityEngine;

public class PolicyVariable: BaseSingltone<PolicyVariable>, IVariable<bool>
{
    public string Name 
    {
        get 
        {
            return "PolicyVariable";
        }
    }
    public bool Value 
    {
        get 
        {
            return SaveSystem.Get<bool>(this.Name);
        }
        set  
        {
            SaveSystem.Set<bool>(this.Name, value);
            React.Value = value;
        }
    }
    public ReactProperty<bool> React { get; set; }

    public PolicyVariable()
    {
        React = new ReactProperty<bool>();
        React.Value = Value;
    }
}
