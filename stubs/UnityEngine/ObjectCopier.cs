// Stand-in for the engine (see README.md): the field copy behind Instantiate. Like the engine, it copies
// a script's serialized fields (public or [SerializeField]); references to objects inside the copied tree
// are pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class ObjectCopier
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Component NewComponent(Type type)
        {
            return (Component)Activator.CreateInstance(type);
        }

        static bool IsEngineType(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !typeof(UnityEventBase).IsAssignableFrom(t)) return false;
            // Any [Serializable] class or struct passes here, Dictionary and HashSet included, and
            // arrays of arrays pass the array test above, so Instantiate copies such fields;
            // Unity's serializer skips dictionaries, hash sets and jagged arrays.
            return t.IsSerializable || IsEngineType(t) && t.IsValueType;
        }

        /// <summary>
        /// As the engine's serializer leaves a new script: serialized strings empty, arrays and lists empty,
        /// serializable classes (events too) made, rather than null.
        /// </summary>
        internal static void InitSerializedFields(object target, int depth = 0)
        {
            if (depth > 5) return;
            for (Type t = target.GetType(); t != null && !IsEngineType(t) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!IsSerialized(f) || f.GetValue(target) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(target, string.Empty);
                    else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (!ft.IsValueType && !typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object value = Activator.CreateInstance(ft);
                        f.SetValue(target, value);
                        if (!(value is IList) && !(value is UnityEventBase)) InitSerializedFields(value, depth + 1);
                    }
                }
            }
        }

        /// <summary>Copies the component's fields onto its copy, pointing in-tree references at the copies.</summary>
        internal static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
            {
                bool engineType = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsLiteral || f.IsInitOnly && !engineType) continue;
                    if (!engineType && !IsSerialized(f)) continue;
                    object value = f.GetValue(src);
                    if (engineType && f.IsInitOnly)
                    {
                        CopyInto(value, f.GetValue(dst), map);
                        continue;
                    }
                    f.SetValue(dst, Copy(value, map));
                }
            }
            if (src is Behaviour b) ((Behaviour)dst).SetEnabledSilently(b.enabled);
            if (src is Transform st)
            {
                Transform dt = (Transform)dst;
                dt.localPosition = st.localPosition;
                dt.localRotation = st.localRotation;
                dt.localScale = st.localScale;
            }
        }

        static void CopyInto(object src, object dst, Dictionary<Object, Object> map)
        {
            if (src is IDictionary sd && dst is IDictionary dd)
            {
                dd.Clear();
                foreach (DictionaryEntry e in sd) dd[e.Key] = Copy(e.Value, map);
            }
            else if (src is IList sl && dst is IList dl && !(dst is Array))
            {
                dl.Clear();
                foreach (object o in sl) dl.Add(Copy(o, map));
            }
        }

        internal static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map != null && map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return value;
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map), i);
                    return arr;
                case UnityEventBase ev:
                    UnityEventBase evCopy = (UnityEventBase)Activator.CreateInstance(ev.GetType());
                    evCopy.CopyCallsFrom(ev, target => target is Object t && map != null && map.TryGetValue(t, out Object m) ? m : target);
                    return evCopy;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum) return value;
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object o in list) copy.Add(Copy(o, map));
                return copy;
            }
            if (value is IDictionary dict)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dict) copy[e.Key] = Copy(e.Value, map);
                return copy;
            }
            if (type.IsValueType && IsEngineType(type)) return value;
            if (!type.IsSerializable && !type.IsValueType) return value;
            object result = type.IsValueType ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsLiteral) continue;
                    f.SetValue(result, Copy(f.GetValue(value), map));
                }
            }
            return result;
        }

        /// <summary>Instantiate of a non-scene object (a ScriptableObject): a field-by-field copy.</summary>
        internal static Object CloneAsset(Object original)
        {
            // No constructor or field initializer runs for the copy, and every field, private and
            // unserialized ones too, is copied; Unity's Instantiate of a ScriptableObject copies
            // only serialized fields.
            Object copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
            for (Type t = original.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!f.IsLiteral) f.SetValue(copy, Copy(f.GetValue(original), null));
                }
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }
}
