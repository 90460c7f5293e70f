// Stand-in for the Unity engine, which is not rebuilt: its value types, maths, time and input, written from
// what the game's scripts, the start and the tests call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 right => new Vector3(1, 0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        // A critically damped spring toward the target, about smoothTime to get there:
        // offset(t) = (offset0 + (velocity0 + w offset0) t) e^(-w t) with w = 2 / smoothTime.
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            var w = 2 / Math.Max(0.0001f, smoothTime);
            var t = Time.deltaTime;
            var offset = current - target;
            var k = currentVelocity + offset * w;
            var decay = (float)Math.Exp(-w * t);
            currentVelocity = (currentVelocity - k * (w * t)) * decay;
            return target + (offset + k * t) * decay;
        }

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Vector4
    {
        public float x, y, z, w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    // It just holds the angles.
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp(float value, float min, float max) => Math.Min(max, Math.Max(min, value));
        public static float Clamp01(float value) => Clamp(value, 0, 1);
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static float Range(float min, float max) => min + (float)(random.Next(int.MaxValue) / (double)(int.MaxValue - 1)) * (max - min);
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime, time, timeSinceLevelLoad;
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        C, M, X, Escape
    }

    // Read from a state that the start and the tests set.
    public static class Input
    {
        private static Dictionary<string, float> axes = new Dictionary<string, float>();
        private static HashSet<string> held = new HashSet<string>();
        private static HashSet<string> before = new HashSet<string>(), down = new HashSet<string>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());

        // Holds axes ("Horizontal=1") and buttons or keys ("Fire1", "X") by name.
        public static void Hold(params string[] inputs)
        {
            foreach (var input in inputs.Select(i => i.Split('=')))
            {
                if (input.Length == 2) axes[input[0]] = float.Parse(input[1]); else held.Add(input[0]);
            }
        }

        // Lets go of everything, so that what is held next is a new press.
        public static void Release()
        {
            axes.Clear();
            held.Clear();
            before.Clear();
        }

        // A Down is true only in the frame in which the button or key went down.
        internal static void BeginFrame()
        {
            down = new HashSet<string>(held.Except(before));
            before = new HashSet<string>(held);
        }
    }
}
