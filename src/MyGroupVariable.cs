/*
 * Keeps a group number in SaveSystem under "MyGroupVariable" and copies each write into a
 * ReactProperty.
 */
using UnityEngine;

public class MyGroupVariable: BaseSingltone<MyGroupVariable>, IVariable<int>
{
    public string Name 
    {
        get 
        {
            return "MyGroupVariable";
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

    public MyGroupVariable()
    {
        React = new ReactProperty<int>();
        // A stored 0 means no group has been set yet. A new one is drawn with Tools.GetGroup(4)
        // plus one and saved through the setter, which needs React to exist already.
        // PlayerController skips the gap animation for groups 2 and 4.
        if (Value == 0) 
        {
            int group = Tools.GetGroup(4) + 1;
            Value = group;
        }
        React.Value = Value;
    }
}
