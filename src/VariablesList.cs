/// <summary>
/// Saved boolean settings, each shared through BaseSingltone. Value reads and writes SaveSystem
/// under Name. The setter also pushes the value into React so subscribers hear of it, and the
/// constructor seeds React with the saved value.
/// </summary>
public class AutoRewardlVariable : BaseSingltone<AutoRewardlVariable>, IVariable<bool>
{
    public string Name => "AutoRewardlVariable";

    public bool Value
    {
        // Reads go to SaveSystem every time; React is not consulted.
        get { return SaveSystem.Get<bool>(Name); }
        set {
            SaveSystem.Set<bool>(Name, value);
            React.Value = value;
        }
    }

    public ReactProperty<bool> React { get; set; }

    public AutoRewardlVariable()
    {
        React = new ReactProperty<bool>();
        React.Value = Value;
    }
}

public class CheatVariable : BaseSingltone<CheatVariable>, IVariable<bool>
{
    public string Name => "CheatVariable";

    public bool Value {
        get { return SaveSystem.Get<bool>(Name); }
        set {
            SaveSystem.Set<bool>(Name, value);
            React.Value = value;
        }
    }

    public ReactProperty<bool> React { get; set; }

    public CheatVariable() {
        React = new ReactProperty<bool>();
        React.Value = Value;
    }
}
