/*
 * Keeps the gold coin count in SaveSystem under "GoldCoins" and republishes each write through a
 * ReactProperty that starts from the saved value.
 */
using UnityEngine;

public class GoldCoinsVariable: BaseSingltone<GoldCoinsVariable>, IVariable<int>
{
    public string Name 
    {
        get 
        {
            return "GoldCoins";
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
            // Results below zero are stored as zero, so holding 5 and spending 8 saves 0.
            if (newValue < 0) newValue = 0;
            SaveSystem.Set<int>(this.Name, newValue);
            React.Value = newValue;
        }
    }
    public ReactProperty<int> React { get; set; }

    public GoldCoinsVariable()
    {
        React = new ReactProperty<int>();
        React.Value = Value;
    }
}
