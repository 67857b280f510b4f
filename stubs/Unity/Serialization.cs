// Stand-in for the Unity engine (UnityEngine): what Unity's serializer does to components, namely
// default values for serialized fields (AddComponent) and copies of serialized fields (Instantiate).
// Plain replacement that lets the game's scripts run without Unity; it renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

// Unity's serializer follows the [Serializable] / [NonSerialized] marks that .NET calls obsolete.
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    internal static class Serialization
    {
        private const int MaxDepth = 10;
        private static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        // Serialized fields: public or [SerializeField], not static, readonly, const or [NonSerialized],
        // of a kind Unity serializes; inherited ones included.
        internal static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list;
            if (fieldCache.TryGetValue(type, out list))
            {
                return list;
            }
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0)
                    {
                        continue;
                    }
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                    {
                        continue;
                    }
                    if (IsSerializable(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            fieldCache[type] = list;
            return list;
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsElement(t.GetGenericArguments()[0]);
            }
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly)
            {
                return true;
            }
            return IsSerializableClass(t) || (t.IsValueType && IsMarkedSerializable(t) && t.Assembly != typeof(object).Assembly);
        }

        private static bool IsElement(Type t)
        {
            return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializable(t);
        }

        // A [Serializable] class of the game (not an engine Object, not a system type).
        private static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && IsMarkedSerializable(t)
                && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly;
        }

        private static bool IsMarkedSerializable(Type t)
        {
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        private static object Create(Type t)
        {
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(t, true);
            }
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        // Fills null serialized fields as Unity's serializer does: "" for strings, empty lists and
        // arrays, new instances of [Serializable] classes; engine object references stay null.
        internal static void FillDefaults(object target)
        {
            FillDefaults(target, 0);
        }

        private static void FillDefaults(object target, int depth)
        {
            if (depth > MaxDepth)
            {
                return;
            }
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(target);
                if (value == null)
                {
                    if (t == typeof(string))
                    {
                        value = "";
                    }
                    else if (t.IsArray)
                    {
                        value = Array.CreateInstance(t.GetElementType(), 0);
                    }
                    else if (t.IsGenericType)
                    {
                        value = Activator.CreateInstance(t);
                    }
                    else if (IsSerializableClass(t) && depth < MaxDepth)
                    {
                        value = Create(t);
                    }
                    f.SetValue(target, value);
                }
                if (value != null && IsSerializableClass(value.GetType()))
                {
                    FillDefaults(value, depth + 1);
                }
            }
        }

        // Copies the serialized fields of source into target; references to engine objects found in
        // map are replaced by their clones, lists, arrays and [Serializable] classes are copied deeply.
        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            CopyFields(source, target, map, 0);
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
            {
                f.SetValue(target, Copy(f.GetValue(source), map, depth));
            }
        }

        private static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            Object engineObject = value as Object;
            if (!ReferenceEquals(engineObject, null))
            {
                Object clone;
                return map.TryGetValue(engineObject, out clone) ? clone : engineObject;
            }
            Type t = value.GetType();
            // A struct is returned as it is, so engine object references and lists held in a
            // [Serializable] struct are neither remapped through map nor copied: the clone shares
            // them with the source. Unity copies a struct's serialized fields one by one during
            // Instantiate and remaps those references.
            if (t.IsValueType || t == typeof(string))
            {
                return value;
            }
            if (t.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(Copy(source.GetValue(i), map, depth), i);
                }
                return copy;
            }
            if (value is IList)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    copy.Add(Copy(item, map, depth));
                }
                return copy;
            }
            if (depth >= MaxDepth)
            {
                return null;
            }
            object result = Create(t);
            CopyFields(value, result, map, depth + 1);
            return result;
        }
    }
}
