/*
 * Engine stand-in: JSON for serializable objects. It reads the public and [SerializeField]
 * instance fields (not [NonSerialized] ones) of an object and of its [Serializable] nested classes
 * and structs: numbers, bools, strings, enums (as numbers), arrays and lists. Engine object
 * references are left out. A field missing from the JSON keeps its value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// This stub only reads JSON; Unity's JsonUtility also writes it with ToJson, which is not
    /// here.
    /// </summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            object obj = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                ReadObject(document.RootElement, objectToOverwrite);
            }
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            List<Type> types = new List<Type>();
            for (Type current = type; current != null && current != typeof(object); current = current.BaseType)
            {
                types.Insert(0, current);
            }
            return types.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => Object.IsSerialized(f) && IsSerializable(f.FieldType));
        }

        private static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && !type.GetElementType().IsArray && IsSerializable(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(type.GetGenericArguments()[0]);
            }
            return !typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && !type.IsGenericType
                && (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly
                    || type.IsValueType && type.Assembly == typeof(Object).Assembly);
        }

        #region Writing

        private static void ReadObject(JsonElement element, object obj)
        {
            if (element.ValueKind != JsonValueKind.Object)
            {
                return;
            }
            foreach (FieldInfo field in Fields(obj.GetType()))
            {
                if (element.TryGetProperty(field.Name, out JsonElement value) && value.ValueKind != JsonValueKind.Null)
                {
                    field.SetValue(obj, ReadValue(value, field.FieldType, field.GetValue(obj)));
                }
            }
        }

        private static object ReadValue(JsonElement element, Type type, object existing)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.String:
                    return type == typeof(string) ? element.GetString() : existing;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return type == typeof(bool) ? element.GetBoolean() : existing;
                case JsonValueKind.Number:
                    long number = 0;
                    if (type.IsEnum)
                    {
                        return Enum.ToObject(type, element.TryGetInt64(out number) ? number : (long)element.GetDouble());
                    }
                    if (!type.IsPrimitive || type == typeof(bool))
                    {
                        return existing;
                    }
                    bool integral = type != typeof(float) && type != typeof(double) && element.TryGetInt64(out number);
                    return integral ? Convert.ChangeType(number, type) : Convert.ChangeType(element.GetDouble(), type);
                case JsonValueKind.Array:
                    Type elementType = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
                    if (elementType == null)
                    {
                        return existing;
                    }
                    List<object> items = element.EnumerateArray().Select(e => ReadValue(e, elementType, elementType.IsValueType ? Activator.CreateInstance(elementType) : null)).ToList();
                    if (type.IsArray)
                    {
                        Array array = Array.CreateInstance(elementType, items.Count);
                        for (int i = 0; i < items.Count; i++)
                        {
                            array.SetValue(items[i], i);
                        }
                        return array;
                    }
                    IList list = (IList)Activator.CreateInstance(type);
                    items.ForEach(item => list.Add(item));
                    return list;
                case JsonValueKind.Object:
                    object target = existing ?? Activator.CreateInstance(type, true);
                    ReadObject(element, target);
                    return target;
                default:
                    return existing;
            }
        }

        #endregion
    }
}
