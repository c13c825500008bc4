// Part of the engine stand-in: what Unity's serializer does to a component's fields, both when a
// component is made (null serialized fields filled with empty instances) and when a hierarchy is
// copied by Instantiate (serialized fields copied, references inside the copy pointed at the copies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace EngineStandIn
{
    static class Serialization
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, List<FieldInfo>> fieldsByType = new Dictionary<Type, List<FieldInfo>>();

        static List<FieldInfo> SerializedFields(Type type)
        {
            if (fieldsByType.TryGetValue(type, out var cached))
                return cached;
            var fields = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(UnityEngine.Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.GetCustomAttribute<NonSerializedAttribute>() != null)
                        continue;
                    if ((f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && IsSerializedType(f.FieldType))
                        fields.Add(f);
                }
            }
            fieldsByType[type] = fields;
            return fields;
        }

        static bool IsSerializableClass(Type type) =>
            type.IsClass && !type.IsAbstract && type != typeof(object) && !typeof(UnityEngine.Object).IsAssignableFrom(type) &&
            type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type) &&
            type.GetCustomAttribute<SerializableAttribute>() != null && type.GetConstructor(Type.EmptyTypes) != null;

        static bool IsSerializedType(Type type)
        {
            // An array or List whose elements are themselves arrays or Lists also passes here,
            // while Unity's serializer skips such nested collections.
            if (type.IsArray)
                return IsSerializedType(type.GetElementType());
            if (IsList(type))
                return IsSerializedType(type.GetGenericArguments()[0]);
            return type.IsValueType || type == typeof(string) || typeof(UnityEngine.Object).IsAssignableFrom(type) || IsSerializableClass(type);
        }

        static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);

        public static void FillDefaults(object target, int depth = 0)
        {
            if (depth > 7)
                return;
            foreach (var f in SerializedFields(target.GetType()))
            {
                var value = f.GetValue(target);
                if (value != null)
                    continue;
                // A null string field is left null here, while Unity's serializer gives it an
                // empty string.
                if (f.FieldType.IsArray)
                    f.SetValue(target, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (IsList(f.FieldType))
                    f.SetValue(target, Activator.CreateInstance(f.FieldType));
                else if (IsSerializableClass(f.FieldType))
                {
                    var inner = Activator.CreateInstance(f.FieldType);
                    FillDefaults(inner, depth + 1);
                    f.SetValue(target, inner);
                }
            }
        }

        /// <summary>Copies the serialized fields of source into copy; map sends originals to copies.</summary>
        public static void CopyFields(object source, object copy, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
        {
            foreach (var f in SerializedFields(source.GetType()))
                f.SetValue(copy, CopyValue(f.GetValue(source), map, 0));
        }

        static object CopyValue(object value, Dictionary<UnityEngine.Object, UnityEngine.Object> map, int depth)
        {
            if (value == null)
                return null;
            if (value is UnityEngine.Object o)
                return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is UnityEngine.Events.UnityEventBase unityEvent)
                return unityEvent.CopyWithListeners();
            var type = value.GetType();
            // A struct comes back as the same value, so object references inside it are not
            // pointed at the copies as Unity's Instantiate does.
            if (type.IsValueType || value is string || depth > 7)
                return value;
            if (type.IsArray)
            {
                var source = (Array)value;
                var array = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                    array.SetValue(CopyValue(source.GetValue(i), map, depth + 1), i);
                return array;
            }
            if (IsList(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                    list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            if (IsSerializableClass(type))
            {
                var copy = Activator.CreateInstance(type);
                foreach (var f in SerializedFields(type))
                    f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }
    }
}
