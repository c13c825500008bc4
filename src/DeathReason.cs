/// <summary>
/// The two causes of death: LASER and FALL.
/// </summary>
public enum DeathReason
{
    LASER,
    FALL
}
