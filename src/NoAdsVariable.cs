/*
 * Keeps the ads-disabled flag in SaveSystem under "ADSDisable" and republishes each write through
 * a ReactProperty that starts from the saved value.
 */
using UnityEngine;

public class NoAdsVariable: BaseSingltone<NoAdsVariable>, IVariable<bool>
{
    public string Name 
    {
        get 
        {
            return "ADSDisable";
        }
    }
    public bool Value 
    {
        get 
        {
            return SaveSystem.Get<bool>(this.Name);;
        }
        set  
        {
            SaveSystem.Set<bool>(this.Name, value);
            React.Value = value;
        }
    }
    public ReactProperty<bool> React { get; set; }

    public NoAdsVariable()
    {
        React = new ReactProperty<bool>();
        React.Value = Value;
    }
}
