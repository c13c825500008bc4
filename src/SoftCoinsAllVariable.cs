/*
 * Keeps a soft-coin total in SaveSystem under "SoftCoinsAllVariable" and copies each write into a
 * ReactProperty that starts from the saved value.
 */
using UnityEngine;

public class SoftCoinsAllVariable: BaseSingltone<SoftCoinsAllVariable>, IVariable<int>
{
    public string Name 
    {
        get 
        {
            return "SoftCoinsAllVariable";
        }
    }
    public int Value 
    {
        get 
        {
            return SaveSystem.Get<int>(this.Name);
        }
        set  
        {
            int newValue = value;
            // Values below zero are stored as 0; writing -4 saves 0.
            if (newValue < 0) newValue = 0;
            SaveSystem.Set<int>(this.Name, newValue);
            React.Value = newValue;
        }
    }
    public ReactProperty<int> React { get; set; }

    public SoftCoinsAllVariable()
    {
        React = new ReactProperty<int>();
        React.Value = Value;
    }
}
