/*
 * Keeps the vibration flag in SaveSystem under "VibroVariable" and republishes each write through
 * a ReactProperty that starts from the saved value.
 */
using UnityEngine;

public class VibroVariable: BaseSingltone<VibroVariable>, IVariable<bool>
{
    public string Name 
    {
        get 
        {
            return "VibroVariable";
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

    public VibroVariable()
    {
        React = new ReactProperty<bool>();
        React.Value = Value;
    }
}
