/*
 * Event payload with the ad format, network and ad id. Clone copies every field, including the
 * change type, into an instance obtained from ChangeDispatcher<AdChange>.GetChange.
 */
using ru.melvanor.change_dispathcher;

public class AdChange : ChangeObject
{
    public AdType adType;
    public AdNetworkType adNetwork;
    public string adId;

    protected override void executeClear()
    {
        adType = null;
    }

    public AdChange Clone()
    {
        var clone = ChangeDispatcher<AdChange>.GetChange();
        clone.adId = adId;
        clone.adNetwork = adNetwork;
        clone.adType = adType;
        clone.type = type;

        return clone;
    }
}
