/// <summary>
/// A named value of type T that is also reachable through a ReactProperty.
/// </summary>
public interface IVariable<T>
{
    string Name { get; }
    T Value { get; set; }
    ReactProperty<T> React { get; set; }
}
