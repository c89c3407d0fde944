// Stand-in for the Unity engine (not the engine): objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        internal bool destroyPending;

        public virtual string name { get; set; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => id;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => World.Clone(original, position, rotation, null);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent) => World.Clone(original, position, rotation, parent);
        public static void Destroy(Object obj) => World.Destroy(obj);
        public static T FindObjectOfType<T>() where T : Object => World.FindObjectOfType<T>();
    }

    public sealed class GameObject : Object
    {
        string tagName = "Untagged";
        internal bool active = true;
        internal readonly bool isAsset;
        internal readonly List<Component> components = new List<Component>();
        public int layer;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = World.assetDepth > 0;
            transform = new Transform();
            World.Attach(this, transform);
            World.Register(this);
        }

        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws for a tag not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get => tagName; set { World.Retag(this, tagName, value); tagName = value; } }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => World.SetActive(this, value);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)World.AddComponent(this, typeof(T));

        /// <summary>Depth first, this object first, active objects only.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            foreach (var c in components.OfType<T>()) return c;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>
        /// Only the whole name is matched in this stub, unlike Unity, which also reads a name
        /// containing slashes as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => World.objects.FirstOrDefault(o => !o.destroyed && o.name == name && o.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => World.Tagged(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => World.Tagged(tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, started;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public bool CompareTag(string t) => owner.tag == t;
    }

    public class Behaviour : Component
    {
        internal bool on = true;
        public bool enabled { get => on; set => World.SetEnabled(this, value); }
        internal bool isActiveAndEnabled => on && owner.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Calls the named method of this script after the given seconds of game time.</summary>
        public void Invoke(string methodName, float time) => World.Schedule(this, methodName, time);
    }

    /// <summary>Position, rotation about z and scale, each kept relative to the parent.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        static long changes;
        Vector3 localPositionValue, localScaleValue = Vector3.one;
        float localAngleValue;
        /// <summary>Raised on every change, so that a cached world value can tell it is stale.</summary>
        long version;

        public Vector3 localPosition { get => localPositionValue; set { localPositionValue = value; version = ++changes; } }
        public Vector3 localScale { get => localScaleValue; set { localScaleValue = value; version = ++changes; } }
        internal float localAngle { get => localAngleValue; set { localAngleValue = value; version = ++changes; } }
        /// <summary>The latest change to this transform or any parent above it.</summary>
        internal long stamp => parentT == null ? version : Math.Max(version, parentT.stamp);

        internal float angle => parentT == null ? localAngle : parentT.angle + localAngle;
        internal Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(0, 0, angle);
            set => localAngle = value.EulerZ - (parentT == null ? 0 : parentT.angle);
        }

        /// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get => parentT;
            set
            {
                Vector3 worldPosition = position, worldScale = lossyScale;
                float worldAngle = angle;
                parentT?.children.Remove(this);
                parentT = value;
                value?.children.Add(this);
                version = ++changes;
                position = worldPosition;
                localAngle = worldAngle - (value == null ? 0 : value.angle);
                localScale = value == null ? worldScale : Vector3.Scale(worldScale, Vector3.Inverse(value.lossyScale));
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Enumeration walks a copy of the child list in this stub, so children added or removed
        /// during a loop do not affect it, unlike Unity, whose enumerator walks the live children
        /// by index.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        /// <summary>Moves along the object's own rotated axes.</summary>
        public void Translate(Vector3 translation)
        {
            Vector2 turned = Vector2.Rotate(translation, angle);
            position += new Vector3(turned.x, turned.y, translation.z);
        }

        internal Vector3 TransformPoint(Vector3 local)
        {
            Vector3 scaled = Vector3.Scale(local, lossyScale);
            Vector2 turned = Vector2.Rotate(scaled, angle);
            return position + new Vector3(turned.x, turned.y, scaled.z);
        }

        internal Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 offset = world - position;
            Vector2 turned = Vector2.Rotate(offset, -angle);
            return Vector3.Scale(new Vector3(turned.x, turned.y, offset.z), Vector3.Inverse(lossyScale));
        }
    }
}
