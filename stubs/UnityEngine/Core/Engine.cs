/*
 * Engine stand-in: the player loop. It keeps the live objects and behaviours, calls the engine's
 * messages on them by name (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable,
 * OnDestroy and the rest), runs coroutines and delayed calls, and destroys objects at the end of the
 * frame. An exception thrown inside a message is logged and the frame goes on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class PendingInvoke
        {
            internal MonoBehaviour Owner;
            internal string MethodName;
            internal float Time;
            internal int Frame;
        }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> Invokes = new List<PendingInvoke>();
        private static readonly List<Object> ToDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> MessageCache = new Dictionary<(Type, string, int), MethodInfo>();

        #region Messages

        private static MethodInfo FindMessage(Type type, string name, int argumentCount)
        {
            if (!MessageCache.TryGetValue((type, name, argumentCount), out MethodInfo method))
            {
                for (Type current = type; current != null && method == null; current = current.BaseType)
                {
                    method = current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argumentCount && !m.IsGenericMethodDefinition);
                }
                MessageCache[(type, name, argumentCount)] = method;
            }
            return method;
        }

        // Calls the message on target if its type has it; returns whether it has it.
        internal static bool Call(object target, string name, params object[] arguments)
        {
            MethodInfo method = FindMessage(target.GetType(), name, arguments.Length);
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(target, arguments);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException);
            }
            return true;
        }

        internal static bool SendMessage(MonoBehaviour target, string name, object value)
        {
            return Call(target, name, value) || Call(target, name);
        }

        internal static void Broadcast(string name, params object[] arguments)
        {
            foreach (MonoBehaviour behaviour in Behaviours.ToArray())
            {
                if (!behaviour.Destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, name, arguments);
                }
            }
        }

        #endregion

        #region Life cycle

        internal static void AddHierarchy(GameObject root)
        {
            foreach (GameObject gameObject in root.Descendants(true))
            {
                gameObject.IsLive = true;
                Objects.Add(gameObject);
                Behaviours.AddRange(gameObject.Components.OfType<MonoBehaviour>());
            }
            RefreshHierarchy(root);
        }

        // Takes a hierarchy out of the live scene, as an asset that gets no messages.
        internal static void RemoveHierarchy(GameObject root)
        {
            foreach (GameObject gameObject in root.Descendants(true))
            {
                gameObject.IsLive = false;
                Objects.Remove(gameObject);
                foreach (MonoBehaviour behaviour in gameObject.Components.OfType<MonoBehaviour>())
                {
                    Forget(behaviour);
                }
            }
        }

        internal static void AddComponent(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                Behaviours.Add(behaviour);
                Refresh(behaviour);
            }
        }

        internal static void RefreshHierarchy(GameObject root)
        {
            if (root.IsLive)
            {
                foreach (Component component in root.Descendants(true).SelectMany(o => o.Components).ToList())
                {
                    Refresh(component);
                }
            }
        }

        // Brings a behaviour's messages in line with its state: Awake once active, OnEnable/OnDisable on change.
        internal static void Refresh(Component component)
        {
            if (!(component is MonoBehaviour behaviour) || behaviour.Destroyed || !behaviour.gameObject.IsLive)
            {
                return;
            }
            if (!behaviour.Awoken && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.Awoken = true;
                Call(behaviour, "Awake");
            }
            bool enable = !behaviour.Destroyed && behaviour.isActiveAndEnabled;
            if (enable != behaviour.Enabled)
            {
                behaviour.Enabled = enable;
                Call(behaviour, enable ? "OnEnable" : "OnDisable");
            }
            if (!behaviour.gameObject.activeInHierarchy)
            {
                behaviour.StopAllCoroutines();
            }
        }

        internal static void DestroyLater(Object obj)
        {
            if (Object.IsAlive(obj) && !ToDestroy.Contains(obj))
            {
                ToDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj))
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            GameObject gameObject = obj as GameObject;
            List<GameObject> objects = gameObject == null ? new List<GameObject>() : gameObject.Descendants(true).ToList();
            List<Component> components = gameObject != null ? objects.SelectMany(o => o.Components).ToList()
                : obj is Component own ? new List<Component> { own } : new List<Component>();
            if (obj is Component || gameObject != null)
            {
                foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => b.Enabled))
                {
                    behaviour.Enabled = false;
                    Call(behaviour, "OnDisable");
                }
                foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => b.Awoken && b.gameObject.IsLive))
                {
                    Call(behaviour, "OnDestroy");
                }
            }
            gameObject?.transform.AttachTo(null);
            foreach (Component component in components)
            {
                component.Destroyed = true;
                if (gameObject == null)
                {
                    component.gameObject.Components.Remove(component);
                }
                Forget(component);
            }
            foreach (GameObject destroyed in objects)
            {
                destroyed.Destroyed = true;
                destroyed.IsLive = false;
                Objects.Remove(destroyed);
            }
            obj.Destroyed = true;
        }

        private static void Forget(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                Behaviours.Remove(behaviour);
                Coroutines.RemoveAll(c => c.Owner == behaviour);
                Invokes.RemoveAll(i => i.Owner == behaviour);
            }
        }

        #endregion

        #region Frame

        /// <summary>
        /// Time.time grows by the frameTime the host passes in, not by real elapsed time as in
        /// Unity.
        /// </summary>
        internal static void RunFrame(float frameTime)
        {
            Time.frameCount++;
            Time.time += frameTime;
            SceneManager.Advance();
            MonoBehaviour[] frame = Behaviours.ToArray();
            foreach (MonoBehaviour behaviour in frame.Where(b => IsReady(b) && !b.Started))
            {
                behaviour.Started = true;
                Call(behaviour, "Start");
            }
            // FixedUpdate runs exactly once per frame here; Unity runs it zero or more times per
            // frame, as many fixed steps as the elapsed time needs.
            Time.deltaTime = Time.fixedDeltaTime;
            CallEach(frame, "FixedUpdate");
            Time.deltaTime = frameTime;
            CallEach(frame, "Update");
            RunCoroutines();
            RunInvokes();
            CallEach(frame, "LateUpdate");
            while (ToDestroy.Count > 0)
            {
                Object obj = ToDestroy[0];
                ToDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
            Input.EndFrame();
        }

        private static bool IsReady(MonoBehaviour behaviour)
        {
            return !behaviour.Destroyed && behaviour.gameObject.IsLive && behaviour.isActiveAndEnabled;
        }

        private static void CallEach(MonoBehaviour[] behaviours, string message)
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (IsReady(behaviour) && behaviour.Started)
                {
                    Call(behaviour, message);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { Owner = owner, Routine = routine };
            coroutine.Stack.Push(routine);
            Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        // Runs the coroutine up to its next wait; a yielded routine runs nested, in place.
        private static void Step(Coroutine coroutine)
        {
            while (true)
            {
                IEnumerator top = coroutine.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                    moved = false;
                    coroutine.Stack.Clear();
                }
                if (!Coroutines.Contains(coroutine))
                {
                    return;
                }
                if (!moved)
                {
                    if (coroutine.Stack.Count > 0)
                    {
                        coroutine.Stack.Pop();
                    }
                    if (coroutine.Stack.Count == 0)
                    {
                        coroutine.Done = true;
                        Coroutines.Remove(coroutine);
                        return;
                    }
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    coroutine.Stack.Push(nested);
                    continue;
                }
                coroutine.Wait = top.Current;
                coroutine.ResumeFrame = Time.frameCount + 1;
                coroutine.ResumeTime = Time.time + ((top.Current as WaitForSeconds)?.Seconds ?? 0f);
                return;
            }
        }

        private static bool IsDue(Coroutine coroutine)
        {
            if (Time.frameCount < coroutine.ResumeFrame)
            {
                return false;
            }
            switch (coroutine.Wait)
            {
                case WaitForSeconds _:
                    return Time.time >= coroutine.ResumeTime;
                case AsyncOperation operation:
                    return operation.isDone;
                case Coroutine other:
                    return other.Done || !Coroutines.Contains(other);
                default:
                    return true;
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in Coroutines.ToArray())
            {
                if (Coroutines.Contains(coroutine) && IsDue(coroutine))
                {
                    Step(coroutine);
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (PendingInvoke invoke in Invokes.ToArray())
            {
                if (Invokes.Contains(invoke) && Time.time >= invoke.Time && Time.frameCount > invoke.Frame)
                {
                    Invokes.Remove(invoke);
                    if (!Call(invoke.Owner, invoke.MethodName))
                    {
                        Debug.LogError("Trying to Invoke method: " + invoke.Owner.GetType().Name + "." + invoke.MethodName + " couldn't be called.");
                    }
                }
            }
        }

        #endregion

        // Destroys every live object and forgets all pending work.
        internal static void Reset()
        {
            foreach (GameObject root in Objects.Where(o => o.transform.parent == null).ToList())
            {
                DestroyNow(root);
            }
            Objects.Clear();
            Behaviours.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            ToDestroy.Clear();
        }
    }
}
