// Stand-in for the Unity engine: Time, Input, Physics, Screen, GUI and the attributes the scripts in
// src/ use. Input and time come from the host (see Host.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { E, I, UpArrow, DownArrow }

    // A key the host pressed is down for the next frame only; axes and buttons keep their value.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0;
        public static bool GetButton(string name) => GetAxis(name) != 0;
    }

    public static class Physics
    {
        public static Vector3 gravity => new Vector3(0, -9.81f, 0);

        // Hits the box of any collider within reach, leaving out boxes that hold the origin.
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            Vector3 d = direction.normalized;
            float[] o = { origin.x, origin.y, origin.z }, v = { d.x, d.y, d.z };
            foreach (Collider c in Host.Colliders())
            {
                Bounds b = c.bounds;
                float[] lo = { b.center.x - b.extents.x, b.center.y - b.extents.y, b.center.z - b.extents.z };
                float[] hi = { b.center.x + b.extents.x, b.center.y + b.extents.y, b.center.z + b.extents.z };
                float near = 0, far = maxDistance;
                bool inside = true;
                for (int i = 0; i < 3; i++)
                {
                    inside &= o[i] > lo[i] && o[i] < hi[i];
                    if (v[i] == 0)
                    {
                        if (o[i] < lo[i] || o[i] > hi[i]) far = -1;
                        continue;
                    }
                    float t1 = (lo[i] - o[i]) / v[i], t2 = (hi[i] - o[i]) / v[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (!inside && near <= far) return true;
            }
            return false;
        }
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    // What OnGUI draws is kept for the frame (Host.Drawn).
    public static class GUI
    {
        public static GUISkin skin;
        public static Color color = Color.white;

        public static void Box(Rect position, string text) => Host.drawn.Add((text, color));
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginVertical() { }
        public static void EndVertical() { }
        public static void Box(string text) => GUI.Box(default, text);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
