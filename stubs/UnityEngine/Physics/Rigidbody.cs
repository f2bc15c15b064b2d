// Stand-in for Unity's UnityEngine.Rigidbody, ForceMode and RigidbodyConstraints (engine stub; not Unity's code).
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public float maxAngularVelocity = 7f;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        /// <summary>
        /// Every mode changes velocity at once. Force and Acceleration are scaled by Time.deltaTime
        /// at the moment of the call, whereas Unity gathers forces and applies them over its next
        /// fixed physics step.
        /// </summary>
        static Vector3 Change(Vector3 v, float mass, ForceMode mode)
        {
            float dt = Time.deltaTime;
            switch (mode)
            {
                case ForceMode.Force: return v * (dt / mass);
                case ForceMode.Acceleration: return v * dt;
                case ForceMode.Impulse: return v * (1f / mass);
                default: return v;
            }
        }

        /// <summary>
        /// Velocity changes here even when isKinematic is set, though Step then does not move the
        /// body. In Unity, forces have no effect on a kinematic body.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += Change(force, mass, mode); }
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }
        // The stand-in treats inertia as the mass.
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { angularVelocity += Change(torque, mass, mode); }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.TransformDirection(torque), mode); }

        // Pushes away from the explosion point (lowered by upwardsModifier), falling off linearly to zero at radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 pos = transform.position;
            float dist = (pos - explosionPosition).magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            Vector3 dir = pos - (explosionPosition - new Vector3(0f, upwardsModifier, 0f));
            dir = dir.sqrMagnitude < 1e-8f ? Vector3.up : dir.normalized;
            float k = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            AddForce(dir * (explosionForce * k), mode);
        }

        internal void Step(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            if (drag > 0f) velocity *= Mathf.Clamp01(1f - drag * dt);
            if (angularDrag > 0f) angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
            var c = constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0f;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0f;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationX) != 0) angularVelocity.x = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationY) != 0) angularVelocity.y = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) angularVelocity.z = 0f;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            if (dt <= 0f) return;
            if (velocity != Vector3.zero) transform.position += velocity * dt;
            float w = angularVelocity.magnitude;
            if (w > 1e-6f)
                transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
        }
    }
}
