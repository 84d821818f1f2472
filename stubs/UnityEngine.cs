// Stand-in for the Unity engine, which cannot run here: only the members that Display2D_3D calls.
// Nothing is drawn; the host (example/ or a test) holds the keys and reads the positions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public class Transform
    {
        public Vector3 position { get; set; }
    }

    public class Object
    {
        public string name;

        // A clone is a new GameObject with its own Transform at position, named as Unity names clones.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)");
            clone.transform.position = position;
            return clone;
        }
    }

    public class GameObject : Object
    {
        public Transform transform { get; } = new Transform();

        public GameObject(string name) { this.name = name; }
    }

    public class Camera : Object
    {
        public Transform transform { get; } = new Transform();
    }

    public class MonoBehaviour : Object { }

    public enum KeyCode { T }

    public static class Input
    {
        // The Unity names of the keys that the host holds down this frame, such as "t" and "escape".
        public static readonly HashSet<string> Held = new HashSet<string>();

        public static bool GetKey(string name) => Held.Contains(name);

        public static bool GetKey(KeyCode key) => GetKey(key.ToString().ToLowerInvariant());
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }
}
