/// <summary>
/// Adds every change of SoftCoinsVariable to the SoftCoinsAllVariable total, e.g. a change from 10
/// to 15 adds 5; drops subtract.
/// </summary>
public class SoftCoinsAllHandle {

    private int oldValue;

    public SoftCoinsAllHandle() {
        oldValue = SoftCoinsAllVariable.Instance.Value;
        SoftCoinsVariable.Instance.React.OnChange += value => {
            var dif = value - oldValue;
            SoftCoinsAllVariable.Instance.Value += dif;
            oldValue = value;
        };
    }
}
