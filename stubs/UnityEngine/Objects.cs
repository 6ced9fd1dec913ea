// Stand-in for the Unity engine (UnityEngine): objects, components and transforms.
// Only the members the game's scripts call, plus what the example host needs to build scenes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        internal bool _Destroyed;

        /// <summary>Keeps a root object when the next scene loads.</summary>
        public static void DontDestroyOnLoad(GameObject target)
        {
            target._Kept = true;
        }

        /// <summary>Removes a component from its object.</summary>
        public static void Destroy(Component target)
        {
            // Removal is immediate here, unlike Unity, which delays destruction until after the
            // current Update loop.
            target._Destroyed = true;
            target.gameObject._Components.Remove(target);
        }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a._Destroyed;
            bool bNull = (object)b == null || b._Destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && this == null;

        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> _Components = new List<Component>();
        internal bool _Kept;
        private bool _ActiveSelf = true;

        public string tag = "Untagged";
        public int layer;

        public Transform transform { get; }

        /// <summary>Adds the object to the loaded scene; a RectTransform among the types replaces its Transform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            _Components.Add(transform);
            Engine.Objects.Add(this);
            foreach (var type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
            }
        }

        public bool activeSelf => _ActiveSelf;

        public bool activeInHierarchy => _ActiveSelf && !_Destroyed
            && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            // Deactivating calls no OnDisable here, unlike Unity.
            _ActiveSelf = value;
            if (!wasActive && activeInHierarchy) Engine.Activate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            _Components.Add(component);
            if (activeInHierarchy) Engine.Awaken(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var c in _Components)
            {
                if (c is T found) return found;
            }
            return default;
        }

        public T[] GetComponents<T>() => _Components.OfType<T>().ToArray();

        /// <summary>Calls the named method, whatever its access, on each script of this object.</summary>
        public void SendMessage(string methodName)
        {
            foreach (var c in _Components.ToArray())
            {
                if (c is Behaviour) Engine.Send(c, methodName);
            }
        }

        /// <summary>
        /// Returns only the matches; Unity throws for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.Objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool _Awoken;
        internal bool _Started;

        /// <summary>
        /// There is no enabled flag here; in Unity this is also false for a disabled component.
        /// </summary>
        public bool isActiveAndEnabled => !_Destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        private Transform _Parent;
        private readonly List<Transform> _Children = new List<Transform>();

        public Vector3 localPosition;

        /// <summary>Setting the parent keeps localPosition, so the child moves with its new parent.</summary>
        public Transform parent
        {
            get => _Parent;
            // Unity's parent setter keeps the world position instead, changing localPosition.
            set
            {
                _Parent?._Children.Remove(this);
                _Parent = value;
                value?._Children.Add(this);
            }
        }

        /// <summary>
        /// Parent position plus localPosition only; Unity also applies the parents' rotation and
        /// scale.
        /// </summary>
        public Vector3 position
        {
            get => _Parent == null ? localPosition : _Parent.position + localPosition;
            set => localPosition = _Parent == null ? value : value - _Parent.position;
        }

        public int childCount => _Children.Count;

        public Transform GetChild(int index) => _Children[index];

        /// <summary>Finds a descendant by child names, "A/B".</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (var part in path.Split('/'))
            {
                current = current._Children.Find(c => c.gameObject.name == part);
                if (current == null) return null;
            }
            return current;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }
}
