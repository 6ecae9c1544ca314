// Stand-in for the Unity engine, which this machine can't run: the objects of a scene and their
// lifecycle (Awake, OnEnable, Start, OnDisable, OnDestroy), as the game's scripts rely on them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        internal bool destroyed;

        /// <summary>
        /// A destroyed object compares equal to null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object obj) => obj != null;

        public override bool Equals(object other) => base.Equals(other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Returns only the name; Unity's ToString adds the type in parentheses after it.
        /// </summary>
        public override string ToString() => name;

        /// <summary>
        /// A GameObject goes at the end of the frame, after its OnDisable and OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // A component is marked destroyed at once, with no OnDisable or OnDestroy and still in
            // its object's component list; Unity destroys it after the current Update loop and
            // calls OnDisable and OnDestroy on a script.
            if (obj is GameObject go)
                go.pendingDestroy = true;
            else if (obj is not null)
                obj.destroyed = true;
        }
    }

    public sealed class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        internal bool pendingDestroy;

        public GameObject(string name)
        {
            this.name = name;
            EngineHost.objects.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// Objects here have no parents, so this is activeSelf.
        /// </summary>
        public bool activeInHierarchy => activeSelf && !destroyed;

        internal IEnumerable<MonoBehaviour> Behaviours => components.OfType<MonoBehaviour>().ToList();

        /// <summary>
        /// HOST: how the scene is built. Awake and OnEnable run at once on an active object, or when
        /// the scene has loaded.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            if (component is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            if (activeSelf && !EngineHost.Loading && component is MonoBehaviour mb)
                mb.Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (EngineHost.Loading) return;
            if (value)
                Activate();
            else
                Deactivate();
        }

        /// <summary>
        /// Calls the method on every script of this object, private or not, as an animation event does.
        /// </summary>
        public void SendMessage(string methodName)
        {
            List<MonoBehaviour> receivers = Behaviours.Where(b => b.Find(methodName) != null).ToList();
            // A message with no receiver throws here, while Unity's SendMessage, which requires a
            // receiver by default, logs an error and goes on.
            if (receivers.Count == 0)
                throw new MissingMethodException(name, methodName);
            foreach (MonoBehaviour mb in receivers)
                mb.Call(methodName);
        }

        internal void Activate()
        {
            foreach (MonoBehaviour mb in Behaviours)
                if (activeSelf) mb.Wake();
        }

        private void Deactivate()
        {
            foreach (MonoBehaviour mb in Behaviours)
            {
                if (!mb.awoken) continue;
                if (mb.enabled) mb.Call("OnDisable");
                mb.StopAllCoroutines();
            }
        }

        internal void DestroyNow()
        {
            if (activeSelf) Deactivate();
            foreach (Component component in components)
            {
                if (component is MonoBehaviour mb && mb.awoken) mb.Call("OnDestroy");
                component.destroyed = true;
            }
            destroyed = true;
            EngineHost.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.activeSelf)
                    mb.Call(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class MonoBehaviour : Behaviour
    {
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal bool awoken;
        internal bool started;
        private readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal bool Running => awoken && enabled && gameObject.activeSelf && !destroyed;

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (enabled && gameObject.activeSelf) Call("OnEnable");
        }

        internal MethodInfo Find(string method)
        {
            if (!methods.TryGetValue((GetType(), method), out MethodInfo info))
                methods[(GetType(), method)] = info = GetType().GetMethod(method, AnyInstance, null, Type.EmptyTypes, null);
            return info;
        }

        internal void Call(string method)
        {
            try
            {
                Find(method)?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                // An exception from Awake, OnEnable or any other called method reaches the caller
                // with its original stack, whereas Unity logs such exceptions and keeps running
                // the frame.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>
        /// Runs after delay seconds of game time, even if the object has been switched off meanwhile.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            // A missing method throws here when it is scheduled; Unity logs an error when the
            // delay ends instead.
            if (Find(methodName) == null)
                throw new MissingMethodException(GetType().Name, methodName);
            EngineHost.Schedule(this, time, () => Call(methodName));
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeSelf)
            {
                Debug.LogError("Coroutine couldn't be started because " + name + " is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            coroutine?.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToList())
                coroutine.Stop();
        }

        internal void Forget(Coroutine coroutine) => coroutines.Remove(coroutine);
    }
}
