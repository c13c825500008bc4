/*
 * String keys built on StringEnum; PlayerExpHandle reads DeathInLevelMax through its value as a
 * save key.
 */
using ru.melvanor.utils;

public class VariableName : StringEnum
{
    public VariableName(string val) : base(val) { }

    public static VariableName DeathInLevelMax = new VariableName("DeathInLevelMax");
    public static VariableName OldSoftCoinsValue = new VariableName("OldSoftCoinsValue");
    public static VariableName MyGroup = new VariableName("MyGroup");
}
