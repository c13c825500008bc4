/*
 * Names the two ad networks; AdManager uses these string values as JSON section keys.
 */
using ru.melvanor.utils;

public class AdNetworkType : StringEnum {

    public AdNetworkType(string val) : base(val) { }

    public static AdNetworkType ADMOB = new AdNetworkType("AdMob");
    public static AdNetworkType APPODEAL = new AdNetworkType("Appodeal");
}
