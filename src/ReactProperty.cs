using System;

public class ReactProperty<T>
{
    T value;
    Func<T, bool> predicate;
    Action<T> onChange = (a) => { };

    /// <summary>
    /// A new handler is called at once with the current value, then on every accepted set.
    /// </summary>
    public event Action<T> OnChange
    {
        add
        {
            onChange += value;
            value(this.value);
        }
        remove
        {
            onChange -= value;
        }
    }

    public T Value
    {
        get
        {
            return value;
        }
        set
        {
            if (predicate != null && !predicate(value))
            {
                return;
            }
            this.value = value;
            onChange(value);
        }
    }

    /// <summary>
    /// Sets that fail the predicate are ignored.
    /// </summary>
    public ReactProperty<T> Where(Func<T, bool> predicate)
    {
        this.predicate = predicate;
        return this;
    }
}
