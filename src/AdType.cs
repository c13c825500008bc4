/*
 * Ad-format constants that AdController compares against AdChange.adType to choose which analytics
 * event to send.
 */
using ru.melvanor.utils;

public class AdType : StringEnum {

    public AdType(string val) : base(val) {

    }

    public static AdType BANNER = new AdType("BANNER");
    public static AdType INTERSTITIAL = new AdType("INTERSTITIAL");
    public static AdType REWARDED = new AdType("REWARDED");
}
