// Stand-in for Unity and TextMeshPro: a scene of plain objects run by the host; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        public string name;

        /// <summary>
        /// Unlike Unity, which copies the whole hierarchy, this copies only the components on the
        /// original's own object, as shallow clones whose fields pointing at the original object or
        /// its components are moved to the copies.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Component
        {
            var o = original.gameObject;
            var copy = new GameObject(o.name + "(Clone)");
            copy.transform.parent = parent;
            var map = new Dictionary<object, object> { [o] = copy };
            foreach (var c in o.components)
                copy.components.Add((Component)(map[c] = c.MemberwiseClone()));
            foreach (var c in copy.components)
                foreach (var f in c.GetType().GetFields(Members))
                    if (f.GetValue(c) is object v && map.TryGetValue(v, out var n))
                        f.SetValue(c, n);
            foreach (var c in copy.components)
                c.Call("Awake");
            return (T)map[original];
        }

        /// <summary>
        /// Removes the object at once, where Unity destroys it after the current frame's updates.
        /// </summary>
        public static void Destroy(GameObject o) => GameObject.all.Remove(o);

        public static void DontDestroyOnLoad(Object o) { }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void Call(string method) => GetType().GetMethod(method, Members)?.Invoke(this, null);
    }

    public class MonoBehaviour : Component { }

    public class Canvas : Component { }

    public class Sprite : Object { }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 eulerAngles, localPosition;
    }

    public record struct Vector3(float x, float y, float z);

    public class GameObject : Object
    {
        public static readonly List<GameObject> all = new();
        public readonly List<Component> components = new();
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            all.Add(this);
        }

        /// <summary>
        /// Also finds inactive objects, unlike Unity, which returns only active ones.
        /// </summary>
        public static GameObject Find(string name) => all.Find(o => o.name == name);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
    }

    public static class Mathf
    {
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
    }

    public static class Time
    {
        public static float time;
    }

    public static class Random
    {
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static Action<Scene, LoadSceneMode> sceneLoaded;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
