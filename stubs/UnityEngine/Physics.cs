// Stand-in for the Unity engine, which can't be had here: the plainest box physics that lets the
// scripts in src/ run, one step of 0.02 s after each FixedUpdate.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        /// <summary>Mass 1: the force acts for one physics step.</summary>
        public void AddForce(Vector3 force) => velocity += force * Physics.step;
    }

    /// <summary>Only boxes: transform.localScale around transform.position.</summary>
    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider { }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    public class Collision
    {
        public GameObject gameObject;
        internal ContactPoint contact;

        /// <summary>
        /// The index is ignored and the one stored contact is returned, while Unity reads that
        /// contact from the collision's list of contacts.
        /// </summary>
        public ContactPoint GetContact(int index) => contact;
    }

    static class Physics
    {
        internal const float step = 0.02f;
        // Each touching (body, other) pair with its normal toward the body.
        static Dictionary<(Collider body, Collider other), Vector3> touching = new Dictionary<(Collider, Collider), Vector3>();

        internal static void Step()
        {
            var colliders = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();
            var now = new Dictionary<(Collider body, Collider other), Vector3>();
            foreach (var body in colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody>() != null))
            {
                var rb = body.GetComponent<Rigidbody>();
                rb.velocity.y -= 9.81f * step;
                body.transform.position += rb.velocity * step;
                foreach (var other in colliders.Where(c => c.gameObject != body.gameObject))
                {
                    float[] p = Axes(body.transform.position), q = Axes(other.transform.position);
                    float[] size = Axes(body.transform.localScale + other.transform.localScale), overlap = new float[3];
                    int axis = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        overlap[i] = size[i] / 2 - Math.Abs(p[i] - q[i]);
                        if (overlap[i] < overlap[axis]) axis = i;
                    }
                    if (overlap[axis] <= 0) continue;
                    if (other.isTrigger)
                    {
                        now[(body, other)] = Vector3.zero;
                        continue;
                    }
                    // Pushed out along the axis of least overlap, its velocity along that axis stopped.
                    var normal = new float[3];
                    normal[axis] = p[axis] >= q[axis] ? 1 : -1;
                    body.transform.position += Vector(normal) * overlap[axis];
                    var v = Axes(rb.velocity);
                    v[axis] = 0;
                    rb.velocity = Vector(v);
                    now[(body, other)] = Vector(normal);
                }
            }
            foreach (var pair in touching.Where(t => !now.ContainsKey(t.Key) && !t.Key.other.isTrigger))
            {
                Send(pair.Key, "OnCollisionExit", pair.Value);
            }
            foreach (var pair in now)
            {
                bool before = touching.ContainsKey(pair.Key);
                if (!pair.Key.other.isTrigger)
                {
                    Send(pair.Key, before ? "OnCollisionStay" : "OnCollisionEnter", pair.Value);
                }
                else if (!before)
                {
                    // Only OnTriggerEnter is ever sent here; Unity also sends OnTriggerStay and
                    // OnTriggerExit.
                    pair.Key.other.gameObject.SendMessage("OnTriggerEnter", pair.Key.body);
                    pair.Key.body.gameObject.SendMessage("OnTriggerEnter", pair.Key.other);
                }
            }
            touching = now;
        }

        static void Send((Collider body, Collider other) pair, string message, Vector3 normal)
        {
            pair.body.gameObject.SendMessage(message, new Collision { gameObject = pair.other.gameObject, contact = new ContactPoint { normal = normal } });
            pair.other.gameObject.SendMessage(message, new Collision { gameObject = pair.body.gameObject, contact = new ContactPoint { normal = normal * -1 } });
        }

        static float[] Axes(Vector3 v) => new[] { v.x, v.y, v.z };

        static Vector3 Vector(float[] a) => new Vector3(a[0], a[1], a[2]);
    }
}
