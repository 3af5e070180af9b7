// Stand-in for Unity's Instantiate: a deep copy of a GameObject, its children and its components' serialized
// fields, with references inside the copied hierarchy pointed at the copies, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>(), original.GetType().Assembly == typeof(Object).Assembly);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject clone = Make(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component c)
                    CopyFields(c, pair.Value, map, c.GetType().Assembly == typeof(Object).Assembly);
            Transform t = clone.transform;
            if (parent != null) t.SetParent(parent, false);
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else if (parent != null && worldPositionStays)
            {
                t.position = source.transform.position;
                t.rotation = source.transform.rotation;
            }
            if (clone.live && !PlayerLoop.awakeDeferred) PlayerLoop.ActiveChanged(t, true);
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject Make(GameObject source, Dictionary<object, object> map)
        {
            bool asset = PlayerLoop.makingAsset;
            PlayerLoop.makingAsset = false;
            GameObject go;
            try { go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]); }
            finally { PlayerLoop.makingAsset = asset; }
            go.active = source.active;
            Transform from = source.transform, to = go.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            if (from is RectTransform rf && to is RectTransform rt)
            {
                rt.sizeDelta = rf.sizeDelta;
                rt.anchorMin = rf.anchorMin;
                rt.anchorMax = rf.anchorMax;
                rt.pivot = rf.pivot;
            }
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                map[c] = copy;
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledQuietly(b.enabled);
            }
            foreach (Transform child in source.transform.children)
                Make(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        /// <summary>Copies the fields that Unity serializes (all fields of the engine's own components).</summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map, bool engineType)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!engineType && !Serializable(f.FieldType)) continue;
                    f.SetValue(to, Copy(f.GetValue(from), map));
                }
        }

        /// <summary>Gives a new game component's null serialized strings, arrays, lists and [Serializable] objects
        /// their empty values, as the engine's serializer does.</summary>
        public static void Fill(Component c)
        {
            if (c.GetType().Assembly == typeof(Object).Assembly) return;
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    Type ft = f.FieldType;
                    if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(c) != null
                        || !Serializable(ft) || ft.IsValueType || typeof(Object).IsAssignableFrom(ft)) continue;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        /// <summary>
        /// Unity serializes neither arrays of arrays nor lists of lists, and needs [Serializable]
        /// on a game's own structs; this check accepts nested arrays and lists and takes every
        /// struct as serializable, so such fields are copied here.
        /// </summary>
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            return t.IsValueType || t.IsSerializable;
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(Copy(item, map));
                return copy;
            }
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return value;
            if ((!t.IsSerializable && !t.IsValueType) || t.IsGenericType) return value;
            object clone = t.IsValueType ? value : Activator.CreateInstance(t, true);
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(Fields))
                    if (!f.IsNotSerialized) f.SetValue(clone, Copy(f.GetValue(value), map));
            return clone;
        }
    }
}
