// Stand-in for the game engine's serialization (UnityEngine): Instantiate's deep copy of a game
// object hierarchy, and JsonUtility. Both take the fields the engine serializes: public or
// [SerializeField], not [NonSerialized]; the stand-in's own components copy all their fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static bool IsEngineType(Type type) => type.Assembly == typeof(Object).Assembly;

        /// <summary>The fields the engine serializes, from the type down to (not into) the engine's base classes.</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (!f.IsNotSerialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || IsEngineType(t)))
                        yield return f;
        }

        internal static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var pairs = new List<(Component from, Component to)>();
            var root = CloneObjects(source, map, pairs);
            foreach (var (from, to) in pairs)
                CopyFields(from, to, map);
            return root;
        }

        static GameObject CloneObjects(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name) { layer = source.layer };
            copy.active = source.active;
            map[source] = copy;
            if (source.transform is RectTransform)
                copy.AddComponent<RectTransform>();
            // Only position, rotation, scale and, for a RectTransform, sizeDelta are carried over.
            // Unity's Instantiate copies every transform property, such as a RectTransform's
            // anchors and pivot.
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform rt)
                ((RectTransform)copy.transform).sizeDelta = rt.sizeDelta;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var to = copy.AddComponent(c.GetType());
                if (c is Behaviour b)
                    ((Behaviour)to).isEnabled = b.isEnabled;
                map[c] = to;
                pairs.Add((c, to));
            }
            foreach (Transform child in source.transform)
                CloneObjects(child.gameObject, map, pairs).transform.SetParentRaw(copy.transform);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
                f.SetValue(to, Remap(f.GetValue(from), map));
        }

        /// <summary>
        /// Copies a field's value: references to objects inside the copied hierarchy point at their
        /// copies, arrays, lists and plain serializable classes are copied, assets are shared.
        /// </summary>
        static object Remap(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var copy) ? copy : o;
                case string _:
                    return value;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++)
                        newArray.SetValue(Remap(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                        newList.Add(Remap(item, map));
                    return newList;
            }
            var type = value.GetType();
            // An object whose class is not marked [Serializable] is shared with the source here.
            // Unity's Instantiate does not serialize such a field, so the clone keeps whatever its
            // own construction set.
            if (type.IsPrimitive || type.IsEnum || !type.IsSerializable || IsEngineType(type))
                return value;
            var clone = type.IsValueType ? value : Activator.CreateInstance(type, true);
            CopyFields(value, clone, map);
            return clone;
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)Read(JsonDocument.Parse(json).RootElement, typeof(T));

        public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
            Fill(objectToOverwrite, JsonDocument.Parse(json).RootElement);

        static void Fill(object target, JsonElement json)
        {
            foreach (var f in Cloner.SerializedFields(target.GetType()))
                if (json.TryGetProperty(f.Name, out var value))
                    f.SetValue(target, Read(value, f.FieldType));
        }

        static object Read(JsonElement json, Type type)
        {
            if (json.ValueKind == JsonValueKind.Null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string))
                return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
            if (type.IsEnum)
                return Enum.ToObject(type, json.GetInt64());
            if (type == typeof(bool))
                return json.ValueKind == JsonValueKind.True || json.ValueKind == JsonValueKind.Number && json.GetDouble() != 0;
            if (type.IsPrimitive)
                return Convert.ChangeType(json.GetDouble(), type, CultureInfo.InvariantCulture);
            // An engine-object field gets a blank placeholder named by the JSON string. Unity's
            // JsonUtility does not look up assets by name.
            if (typeof(Object).IsAssignableFrom(type))
                return Resources.Placeholder(type, json.GetString());
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = json.EnumerateArray().Select(e => Read(e, elementType)).ToList();
                var list = type.IsArray ? (IList)Array.CreateInstance(elementType, items.Count) : (IList)Activator.CreateInstance(type);
                for (var i = 0; i < items.Count; i++)
                    if (type.IsArray)
                        list[i] = items[i];
                    else
                        list.Add(items[i]);
                return list;
            }
            var target = Activator.CreateInstance(type, true);
            Fill(target, json);
            return target;
        }
    }
}
