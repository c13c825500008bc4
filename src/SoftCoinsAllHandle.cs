public class SoftCoinsAllHandle {

    private int oldValue;

    public SoftCoinsAllHandle() {
        oldValue = BaseSingltone<SoftCoinsAllVariable>.Instance.Value;
        BaseSingltone<SoftCoinsVariable>.Instance.React.OnChange += value => {
            var dif = value - oldValue;
            BaseSingltone<SoftCoinsAllVariable>.Instance.Value += dif;
            oldValue = value;
        };
    }
}
