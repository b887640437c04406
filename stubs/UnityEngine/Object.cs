// Stand-in for the Unity engine (UnityEngine): the scene objects and components that the scripts
// call, and the frame loop that a host runs in Unity's place. Not the engine: nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Every object of the scene, in the order they were made; the frame loop walks it.
        /// </summary>
        public static readonly List<GameObject> All = new List<GameObject>();

        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            All.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        /// <summary>
        /// Adds the component and calls its Awake, as Unity does, private ones too.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            component.Call("Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<T> found = new List<T>();
            Collect(gameObject, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject node, bool includeInactive, List<T> found) where T : Component
        {
            if (!includeInactive && !node.activeInHierarchy)
            {
                return;
            }
            found.AddRange(node.components.OfType<T>());
            foreach (Transform child in node.transform.children)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        /// <summary>
        /// Calls a message method (Awake, Start, Update) by name, found on the type or a base.
        /// </summary>
        internal void Call(string message)
        {
            for (Type type = GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(this, null);
                    return;
                }
            }
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        public readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform newParent)
        {
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            parent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Runs the coroutine through at once: there is no clock to wait on, so a yield counts as
        /// done.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
                if (routine.Current is IEnumerator inner)
                {
                    StartCoroutine(inner);
                }
            }
        }
    }

    /// <summary>
    /// The host's side of the engine: the frame loop.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Drops the scene, as a new play session starts with none.
        /// </summary>
        public static void Reset()
        {
            GameObject.All.Clear();
        }

        /// <summary>
        /// One frame: Start once on each active behaviour that has not started, then Update on
        /// each. An exception is logged and the frame goes on, as in Unity.
        /// </summary>
        public static void Frame()
        {
            List<MonoBehaviour> behaviours = GameObject.All.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Run(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Run(behaviour, "Update");
            }
        }

        static void Run(MonoBehaviour behaviour, string message)
        {
            try
            {
                behaviour.Call(message);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
