/// <summary>
/// The item kinds a cell can hold; StartupAssets gives each kind a prefab and a chance.
/// </summary>
public enum ItemTypeGenerator
{
    Empty,
    Ground,
    Cristal,
    Trap,
    Bomb,
    Life,
    Time,
    Star
}
