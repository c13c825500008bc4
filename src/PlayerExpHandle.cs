/// <summary>
/// A player counts as easy while the saved DeathInLevelMax value is at most 1.
/// </summary>
public class PlayerExpHandle 
{
    public static bool IsEasyPlayer() {
        return SaveSystem.Get<int>(VariableName.DeathInLevelMax.value) <= 1;
    }
}
