/*
 * Keeps the best score under "Record"; PlayerController raises it on death with Mathf.Max. Each
 * write is copied into a ReactProperty that starts from the save.
 */
using UnityEngine;

public class RecordVariable: BaseSingltone<RecordVariable>, IVariable<int>
{
    public string Name 
    {
        get 
        {
            return "Record";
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
            SaveSystem.Set<int>(this.Name, value);
            React.Value = value;
        }
    }
    public ReactProperty<int> React { get; set; }

    public RecordVariable()
    {
        React = new ReactProperty<int>();
        React.Value = Value;
    }
}
