/*
 * Keeps the selected skin name in SaveSystem under the key "CurrentSkin" and copies each write
 * into a ReactProperty, so listeners see every change.
 */
using UnityEngine;

public class CurrentSkinVariable: BaseSingltone<CurrentSkinVariable>, IVariable<string>
{
    public string Name 
    {
        get 
        {
            return "CurrentSkin";
        }
    }
    public string Value 
    {
        get 
        {
            return SaveSystem.Get<string>(this.Name);
        }
        set  
        {
            SaveSystem.Set<string>(this.Name, value);
            React.Value = value;
        }
    }
    public ReactProperty<string> React { get; set; }

    public CurrentSkinVariable()
    {
        // The initializer reads Value from SaveSystem, so React starts out equal to the stored
        // skin.
        React = new ReactProperty<string> 
        {
            Value = Value
        };
    }
}
