/*
 * Keeps the sound flag in SaveSystem under "SoundVariable" and republishes each write through a
 * ReactProperty that starts from the saved value.
 */
using UnityEngine;

public class SoundVariable: BaseSingltone<SoundVariable>, IVariable<bool>
{
    public string Name 
    {
        get 
        {
            return "SoundVariable";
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

    public SoundVariable()
    {
        React = new ReactProperty<bool>();
        React.Value = Value;
    }
}
