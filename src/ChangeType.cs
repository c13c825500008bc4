/*
 * A key that ChangeDispatcher uses to look up its listener lists, so a lookup depends on
 * StringEnum's equality and hashing.
 */
using ru.melvanor.utils;

namespace ru.melvanor.change_dispathcher
{
    public class ChangeType : StringEnum
    {
        public ChangeType(string val) : base(val) { }
    }
}
