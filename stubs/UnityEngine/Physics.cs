// Stand-in for the Unity engine's values, a little physics and rendering: Vector3, Color, Mathf,
// Rigidbody (torque in acceleration mode), Renderer, Material, Shader, SpriteRenderer and BoxCollider.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public enum ForceMode { Acceleration = 5 }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity = 7;
        public Vector3 angularVelocity;

        /// <summary>In acceleration mode the torque changes the spin by torque × Δt, whatever the mass.</summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            // Unlike Unity, which applies a relative torque in the body's local axes at the next
            // physics step, this stub ignores the mode and adds torque × Time.deltaTime to
            // angularVelocity at once in world axes, capped at maxAngularVelocity.
            var spin = angularVelocity + torque * Time.deltaTime;
            angularVelocity = spin.magnitude > maxAngularVelocity ? spin * (maxAngularVelocity / spin.magnitude) : spin;
        }
    }

    public static class Shader
    {
        internal static readonly List<string> names = new List<string>();

        public static int PropertyToID(string name)
        {
            if (!names.Contains(name)) names.Add(name);
            return names.IndexOf(name);
        }
    }

    public class Material
    {
        internal string owner;
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public void SetFloat(int nameID, float value)
        {
            if (floats.TryGetValue(nameID, out var old) && old == value) return;
            floats[nameID] = value;
            // Unity prints nothing here; this stub prints each changed value and skips a value
            // equal to the stored one.
            Engine.Print($"{owner} material {Shader.names[nameID]} = {value:0.###}");
        }
    }

    public class Renderer : Component
    {
        Material m_material;
        public Material material => m_material ??= new Material { owner = name };
    }

    public class SpriteRenderer : Renderer
    {
        Color m_color = Color.white;

        public Color color
        {
            get => m_color;
            set { m_color = value; Engine.Print($"{name} color = {value}"); }
        }
    }

    public class BoxCollider : Component
    {
        bool m_enabled = true;

        public bool enabled
        {
            get => m_enabled;
            set { m_enabled = value; Engine.Print($"{name} collider enabled = {value}"); }
        }
    }
}
