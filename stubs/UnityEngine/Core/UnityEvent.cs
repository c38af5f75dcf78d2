/*
 * Engine stand-in: events with listeners added from code, called in the order they were added.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized]
        private List<UnityAction> Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            Listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            // In this stub, here and in UnityEvent<T0>, only the first matching registration is
            // removed; Unity's RemoveListener removes every registration with that target and
            // method.
            Listeners.Remove(call);
        }

        public void Invoke()
        {
            foreach (UnityAction listener in Listeners.ToArray())
            {
                listener();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized]
        private List<UnityAction<T0>> Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            Listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            Listeners.Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in Listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}
