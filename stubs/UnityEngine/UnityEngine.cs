// A plain stand-in for the Unity engine's UnityEngine assembly, which can't be had here: only the members
// the game's scripts call, and the few a host needs to build a scene in code and run its frames.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }

    public class Sprite : Object { }

    public class GameObject : Object
    {
        internal static List<GameObject> loaded = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            loaded.Add(this);
        }

        public static GameObject Find(string name) => loaded.Find(go => go.name == name);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
                if (component is T found)
                    return found;
            return default;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (found == null)
                    found = child.GetComponentInChildren<T>();
            return found;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localEulerAngles { get; set; }

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent) => parent.children.Add(this);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
    }

    public static class Time
    {
        /// <summary>Seconds since start; the host advances it before each frame.</summary>
        public static float realtimeSinceStartup { get; set; }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public enum KeyCode { A, D, E, Q, R, S, W, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5 }

    public static class Input
    {
        /// <summary>The keys pressed in this frame; the host sets them before each frame.</summary>
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Application
    {
        /// <summary>Tells the host that a script asked to end the program.</summary>
        public static bool quitRequested { get; private set; }

        public static void Quit() => quitRequested = true;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; } = "";
    }

    public class Image : Component
    {
        public Sprite sprite { get; set; }
    }

    public class Button : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Host side: the code that builds each scene's objects, by build index.</summary>
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static int? toLoad;

        public static void LoadScene(int sceneBuildIndex) => toLoad = sceneBuildIndex;

        /// <summary>
        /// Host side: runs every script's Update, then loads the scene asked for, if any, in place of
        /// the current objects: all its scripts' Awake, then all their Start.
        /// </summary>
        public static void RunFrame()
        {
            Call("Update");
            if (toLoad is int index)
            {
                toLoad = null;
                GameObject.loaded.Clear();
                scenes[index]();
                Call("Awake");
                Call("Start");
            }
        }

        static void Call(string method)
        {
            foreach (GameObject go in GameObject.loaded.ToArray())
                foreach (Component script in go.components)
                    if (script is MonoBehaviour)
                        script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
        }
    }
}
