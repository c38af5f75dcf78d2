/*
 * Engine stand-in: a named, tagged object that holds components, always a Transform first. It adds and
 * looks up components, switches its active state (which wakes, enables and disables the behaviours
 * below it), sends a message to its behaviours by name and finds live objects by name or tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized]
        internal readonly List<Component> Components = new List<Component>();

        [NonSerialized]
        internal bool ActiveSelf = true;

        // True while the object is in the live scene (not a registered asset nor destroyed).
        [NonSerialized]
        internal bool IsLive;

        [NonSerialized]
        internal bool KeepOnLoad;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, true)
        {
        }

        internal GameObject(string name, bool rectTransform, bool live)
        {
            this.name = name;
            Component transform = rectTransform ? new RectTransform() : new Transform();
            transform.GameObjectField = this;
            Components.Add(transform);
            if (live)
            {
                Engine.AddHierarchy(this);
            }
        }

        /// <summary>
        /// Any string is accepted here; Unity throws a UnityException when the tag is not defined
        /// in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public Transform transform
        {
            get { return (Transform)Components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (ActiveSelf != value)
            {
                ActiveSelf = value;
                Engine.RefreshHierarchy(this);
            }
        }

        #region Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            // Unity also adds the types named by a component's RequireComponent attributes; this
            // stub reads no such attribute and instead swaps in a RectTransform for every
            // UIBehaviour.
            if (typeof(Transform).IsAssignableFrom(componentType) || typeof(UIBehaviour).IsAssignableFrom(componentType))
            {
                UseRectTransform();
                if (typeof(Transform).IsAssignableFrom(componentType))
                {
                    return transform;
                }
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.GameObjectField = this;
            Components.Add(component);
            if (IsLive)
            {
                Engine.AddComponent(component);
            }
            return component;
        }

        // UI components live on a RectTransform: swap the plain Transform for one, keeping its place.
        private void UseRectTransform()
        {
            Transform old = transform;
            if (old is RectTransform)
            {
                return;
            }
            RectTransform rect = new RectTransform();
            rect.GameObjectField = this;
            rect.localPosition = old.localPosition;
            rect.localRotation = old.localRotation;
            rect.localScale = old.localScale;
            foreach (Transform child in old.Children.ToList())
            {
                child.AttachTo(rect);
            }
            Transform parent = old.parent;
            int index = parent == null ? 0 : parent.Children.IndexOf(old);
            old.AttachTo(null);
            rect.AttachTo(parent);
            if (parent != null)
            {
                parent.Children.Remove(rect);
                parent.Children.Insert(index, rect);
            }
            Components[0] = rect;
        }

        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return Components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Descendants(false).SelectMany(o => o.Components).OfType<T>().ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform current = transform; current != null; current = current.parent)
            {
                T found = current.gameObject.activeInHierarchy ? current.gameObject.GetComponent<T>() : default(T);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        internal IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                yield return this;
                foreach (Transform child in transform.Children.ToList())
                {
                    foreach (GameObject descendant in child.gameObject.Descendants(includeInactive))
                    {
                        yield return descendant;
                    }
                }
            }
        }

        #endregion

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in Components.OfType<MonoBehaviour>().ToList())
            {
                received |= Engine.SendMessage(behaviour, methodName, value);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>
        /// Matches the exact name only; Unity's Find also takes a path with '/' separators to
        /// search down a hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>
        /// An undefined tag gives null in this stub, unlike Unity, which throws a UnityException.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.Objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }
}
