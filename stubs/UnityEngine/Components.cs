// Stand-in for the Unity engine's built-in components, which are not rebuilt: plain physics with no
// contact detection (the host reports contacts), an Animator that keeps the values it is given, an
// AudioSource whose blank clip lasts a second, and the assets and inspector attributes the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1, drag;
        public bool useGravity = true, isKinematic, freezeRotation;
        public Vector3 velocity;
        Vector3 force;

        public void AddForce(Vector3 f) => force += f;

        internal void Simulate(float dt)
        {
            if (!isKinematic)
            {
                velocity += force / mass * dt;
                if (useGravity) velocity += new Vector3(0, -9.81f, 0) * dt;
                velocity *= 1 / (1 + drag * dt);
                transform.position += velocity * dt;
            }
            force = Vector3.zero;
        }
    }

    public class Collider : Behaviour { }

    public class Collision
    {
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public static void IgnoreCollision(Collider a, Collider b)
        {
            Engine.ignored.Add((a, b));
            Engine.ignored.Add((b, a));
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        /// <summary>The last trigger set and the last value of each parameter, for the host to show.</summary>
        public string lastTrigger;
        public Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetTrigger(string name) => lastTrigger = name;
        public void SetInteger(string name, int value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetBool(string name, bool value) => values[name] = value;
        internal override void Cloned() => values = new Dictionary<string, object>(values);
    }

    public class AudioSource : Behaviour
    {
        float playedAt = float.NegativeInfinity;
        public bool isPlaying => enabled && Time.time < playedAt + 1;
        public void Play() => playedAt = Time.time;
    }

    public class Camera : Behaviour { }

    public class TextMesh : Component
    {
        public string text;
        public Color color;
    }

    public class Material : Object
    {
        public readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Material(string name) => this.name = name;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
    }

    public class Texture2D : Object { }

    public class Sprite : Object { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class HideInInspector : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
