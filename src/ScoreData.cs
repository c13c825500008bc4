/// <summary>
/// Five reactive int counters for the score and the collected items; GameInstaller binds one
/// instance into its containers.
/// </summary>
public class ScoreData
{
    public ReactProperty<int> Score = new ReactProperty<int>();
    public ReactProperty<int> Combo = new ReactProperty<int>();
    public ReactProperty<int> CollectedLife = new ReactProperty<int>();
    public ReactProperty<int> CollectedBomb = new ReactProperty<int>();
    public ReactProperty<int> CollectedStars = new ReactProperty<int>();
}
