/// <summary>
/// Creates one T with its parameterless constructor on the first read of Instance and returns that
/// same object afterwards.
/// </summary>
public abstract class BaseSingltone<T> where T : new ()
{
    private static T Instance_;
    public static T Instance {
        get {
            if (Instance_ == null) {
                Instance_ = new T();
            }
            return Instance_;
        }
    }
}
