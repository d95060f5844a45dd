// Stand-in for the Unity engine's 2D physics (UnityEngine): a plain step with gravity, forces and
// torques, solid tops that bodies land on, triggers, and the buoyancy effector's flow. Colliders are
// taken as boxes around their shape.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Static
    }

    public enum ForceMode2D
    {
        Force
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        internal static void Step(float dt)
        {
            List<Collider2D> colliders = EngineHost.All<Collider2D>().Where(collider => collider.enabled).ToList();
            foreach (Rigidbody2D body in EngineHost.All<Rigidbody2D>().Where(body => body.bodyType == RigidbodyType2D.Dynamic))
            {
                body.Step(dt, colliders);
            }
        }
    }

    public class Rigidbody2D : Component
    {
        Vector2 force;
        float torque;
        List<Collider2D> touching = new List<Collider2D>();
        RigidbodyType2D type = RigidbodyType2D.Dynamic;

        /// <summary>
        /// A static body does not move: making it static stops it.
        /// </summary>
        public RigidbodyType2D bodyType
        {
            get { return type; }
            set
            {
                type = value;
                if (value == RigidbodyType2D.Static)
                {
                    velocity = Vector2.zero;
                    angularVelocity = 0;
                }
            }
        }
        public float mass = 1f;
        public float gravityScale = 1f;
        public Vector2 velocity;
        /// <summary>
        /// Degrees a second.
        /// </summary>
        public float angularVelocity;
        public bool freezeRotation;

        /// <summary>
        /// The transform's z angle, as set, not wrapped.
        /// </summary>
        public float rotation
        {
            get { return transform.euler.z; }
            set { transform.euler.z = value; }
        }

        /// <summary>
        /// Acts for the next step only.
        /// </summary>
        public void AddForce(Vector2 force)
        {
            this.force += force;
        }

        /// <summary>
        /// Acts for the next step only, against the inertia of the collider's box about its centre.
        /// </summary>
        public void AddTorque(float torque, ForceMode2D mode)
        {
            this.torque += torque;
        }

        internal void Step(float dt, List<Collider2D> colliders)
        {
            Collider2D shape = GetComponent<Collider2D>();
            Collider2D water = touching.FirstOrDefault(collider => collider.GetComponent<BuoyancyEffector2D>()?.enabled == true);
            if (water != null)
            {
                // Floats: sinks until its middle is under the surface, then drifts with the flow.
                bool under = shape.Box().center.y <= water.Box().max.y;
                velocity = new Vector2(water.GetComponent<BuoyancyEffector2D>().flowMagnitude, under ? 0 : velocity.y + Physics2D.gravity.y * gravityScale * dt);
                angularVelocity = 0;
            }
            else
            {
                velocity += (force / mass + Physics2D.gravity * gravityScale) * dt;
                Vector2 size = shape.Size;
                float inertia = mass * (size.x * size.x + size.y * size.y) / 12f;
                angularVelocity += freezeRotation ? 0 : torque * dt / inertia * Mathf.Rad2Deg;
            }
            force = Vector2.zero;
            torque = 0;

            float middleBefore = shape.Box().center.y;
            transform.position += (Vector3)(velocity * dt);
            rotation += freezeRotation ? 0 : angularVelocity * dt;

            var now = new List<Collider2D>();
            foreach (Collider2D other in colliders.Where(other => other.gameObject != gameObject))
            {
                Bounds box = shape.Box();
                Bounds otherBox = other.Box();
                if (box.max.x <= otherBox.min.x || box.min.x >= otherBox.max.x || box.max.y <= otherBox.min.y || box.min.y >= otherBox.max.y + 0.001f)
                {
                    continue;
                }
                if (other.isTrigger)
                {
                    now.Add(other);
                }
                else if (middleBefore >= otherBox.max.y)
                {
                    // Came down onto the top from above it: rests on it.
                    transform.position.y += Math.Max(0, otherBox.max.y - box.min.y);
                    velocity.y = Math.Max(0, velocity.y);
                    now.Add(other);
                }
            }
            List<Collider2D> entered = now.Except(touching).ToList();
            touching = now;
            foreach (Collider2D other in entered)
            {
                if (other.isTrigger)
                {
                    EngineHost.Send(gameObject, "OnTriggerEnter2D", other);
                }
                else
                {
                    EngineHost.Send(gameObject, "OnCollisionEnter2D", new Collision2D { collider = other });
                }
            }
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal abstract Vector2 Size { get; }

        /// <summary>
        /// The box around the collider, placed by its object's position, scale and rotation.
        /// </summary>
        internal Bounds Box()
        {
            float angle = transform.euler.z * Mathf.Deg2Rad;
            float cos = (float)Math.Cos(angle);
            float sin = (float)Math.Sin(angle);
            float x = offset.x * transform.localScale.x;
            float y = offset.y * transform.localScale.y;
            float width = Size.x * Math.Abs(transform.localScale.x);
            float height = Size.y * Math.Abs(transform.localScale.y);
            var center = new Vector3(transform.position.x + x * cos - y * sin, transform.position.y + x * sin + y * cos);
            return new Bounds(center, new Vector3(Math.Abs(cos) * width + Math.Abs(sin) * height, Math.Abs(sin) * width + Math.Abs(cos) * height));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 Size
        {
            get { return size; }
        }
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 Size
        {
            get { return size; }
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    /// <summary>
    /// On a trigger: a body inside stops turning, sinks no further than half under the surface, and
    /// drifts along x at flowMagnitude.
    /// </summary>
    public class BuoyancyEffector2D : Behaviour
    {
        public float flowMagnitude;
    }
}
