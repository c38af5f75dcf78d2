/*
 * Engine stand-in: Component (a part of a GameObject, with shortcuts to its object, transform, tag,
 * name, sibling components and messages), Behaviour (a component that can be switched on and off)
 * and MonoBehaviour (the base of the game's scripts: coroutines and delayed calls by name).
 */
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Transform, tag, component lookups and messages are forwarded to the GameObject held in
    /// GameObjectField, while coroutines and delayed calls are added to the Engine's shared
    /// Coroutines and Invokes lists under the owning script, which lets StopAllCoroutines and
    /// CancelInvoke remove that script's entries.
    /// </summary>
    public class Component : Object
    {
        [NonSerialized]
        internal GameObject GameObjectField;

        public GameObject gameObject
        {
            get { return GameObjectField; }
        }

        public Transform transform
        {
            get { return GameObjectField.transform; }
        }

        public override string name
        {
            get { return GameObjectField == null ? base.name : GameObjectField.name; }
            set
            {
                if (GameObjectField == null)
                {
                    base.name = value;
                }
                else
                {
                    GameObjectField.name = value;
                }
            }
        }

        public string tag
        {
            get { return GameObjectField.tag; }
            set { GameObjectField.tag = value; }
        }

        public T GetComponent<T>()
        {
            return GameObjectField.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return GameObjectField.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return GameObjectField.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GameObjectField.GetComponentsInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return GameObjectField.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            GameObjectField.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        private bool EnabledField = true;

        public bool enabled
        {
            get { return EnabledField; }
            set
            {
                if (EnabledField != value)
                {
                    EnabledField = value;
                    Engine.Refresh(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return EnabledField && GameObjectField != null && GameObjectField.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized]
        internal bool Awoken;

        [NonSerialized]
        internal bool Started;

        // True between the OnEnable and the OnDisable calls.
        [NonSerialized]
        internal bool Enabled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.Coroutines.RemoveAll(c => c.Owner == this);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Invokes.Add(new Engine.PendingInvoke { Owner = this, MethodName = methodName, Time = Time.time + time, Frame = Time.frameCount });
        }

        public void CancelInvoke()
        {
            Engine.Invokes.RemoveAll(i => i.Owner == this);
        }
    }
}
