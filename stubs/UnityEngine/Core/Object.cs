/*
 * Engine stand-in: the base of every engine object. It gives each object an id and a name, treats a
 * destroyed object as null in the bool test and in == / !=, clones objects and GameObject hierarchies
 * (Instantiate), destroys them at the end of the frame (Destroy) or at once (DestroyImmediate), keeps
 * them across scene loads (DontDestroyOnLoad) and finds live objects by type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Object also has GetInstanceID, which this stub lacks; here the id is reachable only
    /// through GetHashCode.
    /// </summary>
    public class Object
    {
        private static int NextInstanceId;

        [NonSerialized]
        private int InstanceId = ++NextInstanceId;

        [NonSerialized]
        internal bool Destroyed;

        [NonSerialized]
        private string ObjectName = "";

        public virtual string name
        {
            get { return ObjectName; }
            set { ObjectName = value; }
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return InstanceId;
        }

        internal static bool IsAlive(Object obj)
        {
            return (object)obj != null && !obj.Destroyed;
        }

        public static implicit operator bool(Object obj)
        {
            return IsAlive(obj);
        }

        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == (object)b)
            {
                return true;
            }
            return (object)a == null ? !IsAlive(b) : (object)b == null ? !IsAlive(a) : false;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        #region Instantiate

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            if (root != null)
            {
                return (T)CloneHierarchy(root, original);
            }
            ConstructorInfo copyConstructor = original.GetType().GetConstructor(new[] { original.GetType() });
            // An object outside any hierarchy that has no copy constructor is copied member by
            // member, so its arrays, lists and other reference fields are shared with the
            // original, while Unity's Instantiate gives the clone its own copies of serialized
            // data.
            Object clone = copyConstructor != null ? (Object)copyConstructor.Invoke(new object[] { original }) : (Object)original.MemberwiseClone();
            clone.InstanceId = ++NextInstanceId;
            clone.Destroyed = false;
            clone.name = original.name + "(Clone)";
            return (T)clone;
        }

        // Clones the hierarchy of root and returns the clone of wanted (root or one of its components).
        private static Object CloneHierarchy(GameObject root, Object wanted)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject cloneRoot = CloneObject(root, null, map);
            cloneRoot.name = root.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToList())
            {
                if (pair.Key is Component component)
                {
                    CopyFields(component, (Component)pair.Value, map);
                }
            }
            cloneRoot.transform.localPosition = root.transform.position;
            cloneRoot.transform.localRotation = root.transform.rotation;
            Engine.AddHierarchy(cloneRoot);
            return (Object)map[wanted];
        }

        private static GameObject CloneObject(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            GameObject clone = new GameObject(original.name, original.transform is RectTransform, false);
            clone.ActiveSelf = original.ActiveSelf;
            clone.tag = original.tag;
            map[original] = clone;
            map[original.transform] = clone.transform;
            clone.transform.AttachTo(parent);
            foreach (Component component in original.Components.Skip(1))
            {
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.GameObjectField = clone;
                clone.Components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in original.transform.Children)
            {
                CloneObject(child.gameObject, clone.transform, map);
            }
            return clone;
        }

        // Copies the serialized fields (every field for the engine's own types), remapping references.
        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type type = source.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(field))
                    {
                        field.SetValue(target, CopyValue(field.GetValue(source), map));
                    }
                }
            }
        }

        internal static bool IsSerialized(FieldInfo field)
        {
            if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly)
            {
                return false;
            }
            return field.IsPublic || field.IsDefined(typeof(SerializeField), false) || field.DeclaringType.Assembly == typeof(Object).Assembly;
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out object mapped) ? mapped : obj;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return copy;
            }
            // A reference to a class without [Serializable] is shared with the clone here, while
            // Unity does not copy such a field.
            return value;
        }

        #endregion

        #region Destroy

        public static void Destroy(Object obj)
        {
            Engine.DestroyLater(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject ?? (target as Component)?.gameObject;
            if (gameObject != null)
            {
                // For a child object this stub marks its root, so the whole hierarchy is kept,
                // while Unity accepts only root objects and logs a warning for a child.
                gameObject.transform.Root.gameObject.KeepOnLoad = true;
            }
        }

        #endregion

        #region Find

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.Components.Prepend<Object>(o))
                .OfType<T>().ToArray();
        }

        #endregion
    }
}
