/// <summary>
/// Exposes one float chance, ReturnChance.
/// </summary>
public interface IRandom
{
    float ReturnChance { get; }
}
