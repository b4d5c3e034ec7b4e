// Stand-in for Unity (UnityEngine): plain value types, physics, rendering and animation pieces,
// and attributes, with only the members that src/ calls. Nothing is drawn.
using System;

namespace UnityEngine {
    public struct Vector3 {
        public float x, y, z;

        public Vector3(float pX, float pY, float pZ) {
            x = pX;
            y = pY;
            z = pZ;
        }

        public static Vector3 zero => new Vector3 ( );
        public float magnitude => (float)Math.Sqrt ( x * x + y * y + z * z );

        public void Normalize() {
            float _length = magnitude;
            this = _length > 1e-5f ? this * ( 1f / _length ) : zero;
        }

        public static float Distance(Vector3 pA, Vector3 pB) {
            return ( pA - pB ).magnitude;
        }

        public static Vector3 operator +(Vector3 pA, Vector3 pB) => new Vector3 ( pA.x + pB.x, pA.y + pB.y, pA.z + pB.z );
        public static Vector3 operator -(Vector3 pA, Vector3 pB) => new Vector3 ( pA.x - pB.x, pA.y - pB.y, pA.z - pB.z );
        public static Vector3 operator *(Vector3 pA, float pScale) => new Vector3 ( pA.x * pScale, pA.y * pScale, pA.z * pScale );
        public static bool operator ==(Vector3 pA, Vector3 pB) => pA.x == pB.x && pA.y == pB.y && pA.z == pB.z;
        public static bool operator !=(Vector3 pA, Vector3 pB) => !( pA == pB );
        public override bool Equals(object pOther) => pOther is Vector3 _other && this == _other;
        public override int GetHashCode() => (x, y, z).GetHashCode ( );
        public override string ToString() => FormattableString.Invariant ( $"({x:F2}, {y:F2}, {z:F2})" );
    }

    public static class Mathf {
        public static float Max(float pA, float pB) => Math.Max ( pA, pB );
        public static float Min(float pA, float pB) => Math.Min ( pA, pB );
    }

    public static class Random {
        private static readonly System.Random _random = new System.Random ( );

        /// <summary>From pMin up to, not including, pMax.</summary>
        public static int Range(int pMin, int pMax) => _random.Next ( pMin, pMax );
    }

    public static class Debug {
        public static void LogWarning(object pMessage) => Console.WriteLine ( "Warning: " + pMessage );
        public static void LogError(object pMessage) => Console.WriteLine ( "Error: " + pMessage );
    }

    public static class Physics {
        public static Vector3 gravity = new Vector3 ( 0f, -9.81f, 0f );
    }

    /// <summary>A sphere of the radius around its object's position.</summary>
    public class Collider : Component {
        public bool enabled = true;
        public bool isTrigger;
        public float radius = 0.5f;
    }

    /// <summary>
    /// Unlike Unity's CharacterController, whose Move returns collision flags and stops at
    /// colliders, slopes and step height, this Move returns nothing and only adds the motion and
    /// clamps y.
    /// </summary>
    public class CharacterController : Collider {
        /// <summary>Moves by pMotion, never below the ground plane y = 0.</summary>
        public void Move(Vector3 pMotion) {
            Vector3 _position = transform.position + pMotion;
            _position.y = Math.Max ( _position.y, 0f );
            transform.position = _position;
        }
    }

    public class Rigidbody : Component {
    }

    public class Renderer : Component {
        public bool enabled = true;
        public Material material;
    }

    public class Material : Object {
    }

    public class Camera : Behaviour {
    }

    public class Light : Behaviour {
    }

    public enum PlayMode {
        StopAll
    }

    /// <summary>Keeps the name of the clip now playing.</summary>
    public class Animation : Behaviour {
        public string playing { get; private set; }

        /// <summary>
        /// Unity's Play returns a bool that is false for a clip the component lacks; this stub
        /// returns nothing, records any name and ignores pMode.
        /// </summary>
        public void Play(string pClip, PlayMode pMode) {
            playing = pClip;
        }
    }

    public class ScriptableObject : Object {
    }

    [AttributeUsage ( AttributeTargets.Field )]
    public class SerializeField : Attribute {
    }

    public abstract class PropertyAttribute : Attribute {
    }

    [AttributeUsage ( AttributeTargets.Class, AllowMultiple = true )]
    public class RequireComponent : Attribute {
        public RequireComponent(Type pType) {
        }
    }
}
