// Stand-in for Unity's engine, not Unity itself: the value types, assets, attributes and utilities that the scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float _x, float _y, float _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        public static Vector3 operator +(Vector3 _a, Vector3 _b) => new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
        public static Vector3 operator -(Vector3 _a, Vector3 _b) => new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
        public static Vector3 operator *(Vector3 _a, float _d) => new Vector3(_a.x * _d, _a.y * _d, _a.z * _d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float _seconds) => seconds = _seconds;
    }

    public class Coroutine { }

    public static class Debug
    {
        public static void Log(object _message) => Console.WriteLine(_message);
        public static void LogWarning(object _message) => Console.WriteLine("Warning: " + _message);
        public static void LogError(object _message) => Console.WriteLine("Error: " + _message);
    }

    public static class Mathf
    {
        public static float Clamp(float _value, float _min, float _max) => Math.Clamp(_value, _min, _max);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }

    public class TextAsset : Object { }

    public class Collider2D : Component { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string _path) => assets.TryGetValue(_path, out Object asset) ? asset : null;

        // Stand-in only: the host registers an asset under a path, as Unity's Resources folder does.
        public static void Add(string _path, Object _asset) => assets[_path] = _asset;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string _header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
    }
}
