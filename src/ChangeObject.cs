/*
 * A base for pooled change payloads: clear resets the type to null and lets the subclass reset its
 * own fields in executeClear before the object goes back to ChangeDispatcher's pool.
 */
namespace ru.melvanor.change_dispathcher
{
    public abstract class ChangeObject
    {
        public ChangeType type;

        protected abstract void executeClear();

        public void clear()
        {
            type = null;
            executeClear();
        }
    }
}
