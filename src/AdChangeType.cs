/*
 * The five ad event kinds. AdManager subscribes to all of them through StringEnum.GetAll, while
 * AdController listens for each one separately.
 */
using ru.melvanor.change_dispathcher;

public class AdChangeType : ChangeType {

    public AdChangeType(string val) : base(val) { }

    public static AdChangeType SHOW = new AdChangeType("SHOW");
    public static AdChangeType CLICK = new AdChangeType("CLICK");
    public static AdChangeType CLOSE = new AdChangeType("CLOSE");
    public static AdChangeType ERROR = new AdChangeType("ERROR");
    public static AdChangeType REWARD = new AdChangeType("REWARD");
}
