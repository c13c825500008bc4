/*
 * Wraps a string so that ToString returns it, and lists by reflection the instances a type
 * declares in its static fields, so that such fields act as a set of named string values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ru.melvanor.utils
{
    public class StringEnum
    {
        public readonly string value;

        public StringEnum(string value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return value;
        }

        /// <summary>
        /// The public static instances that the type declares.
        /// </summary>
        public static List<StringEnum> GetAll(Type type)
        {
            // Only fields declared on the type itself are read, not inherited ones. A field typed
            // as a subclass also counts, and a field that still holds null gives a null entry.
            return type.GetFields(BindingFlags.Public | BindingFlags.Static)
                       .Where(x => typeof(StringEnum).IsAssignableFrom(x.FieldType))
                       .Select(x => (StringEnum)x.GetValue(null))
                       .ToList();
        }
    }
}
