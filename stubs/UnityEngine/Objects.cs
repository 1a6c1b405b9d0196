// Stand-in for the Unity engine: objects, components and the hierarchy, as the engine documents them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here; a component argument fails, unlike Unity,
            // which copies the component together with its object.
            return (T)(Object)(original as GameObject).Clone();
        }

        // Detached at once, unlike the engine's end-of-frame destroy.
        public static void Destroy(Object obj)
        {
            GameObject go = (GameObject)obj;
            go.transform.SetParent(null);
            go.Unload();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).keptOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        // Live objects, for Find and for scene loads.
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal bool keptOnLoad;
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<RectTransform>();
            live.Add(this);
        }

        public Transform transform => GetComponent<Transform>();
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public static GameObject Find(string name)
        {
            return live.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            // In this stub Awake runs even when the object is inactive, unlike Unity, which waits
            // until the object is activated.
            Awake(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // Calls the method of that name, private ones too, on each component: the host's way in.
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no component has is skipped silently, where Unity's default options
            // log an error.
            foreach (Component component in components.ToArray())
                Call(component, methodName, value);
        }

        private static void Call(Component component, string methodName, object value = null)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
        }

        // A null UnityEvent field gets an instance, as the serializer gives it; then Awake runs.
        private static void Awake(Component component)
        {
            foreach (FieldInfo field in component.GetType().GetFields())
                if (field.FieldType == typeof(UnityEvent) && field.GetValue(component) == null)
                    field.SetValue(component, new UnityEvent());
            Call(component, "Awake");
        }

        internal GameObject Clone()
        {
            GameObject copy = new GameObject(name) { activeSelf = activeSelf };
            copy.components.Clear();
            foreach (Component component in components)
                copy.components.Add(component.CloneFor(copy));
            foreach (Transform child in transform)
                child.gameObject.Clone().transform.SetParent(copy.transform, false);
            foreach (Component component in copy.components)
                Awake(component);
            return copy;
        }

        internal void Unload()
        {
            live.Remove(this);
            foreach (Transform child in transform)
                child.gameObject.Unload();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component CloneFor(GameObject copy)
        {
            Component component = (Component)MemberwiseClone();
            component.gameObject = copy;
            return component;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // No real time passes here: the routine runs through at once.
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
            }
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class Transform : Component, IEnumerable
    {
        private List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;
        public Vector3 position;

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            // worldPositionStays is ignored here, unlike Unity, which keeps the world position
            // when it is true.
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string name in path.Split('/'))
                found = found?.children.FirstOrDefault(child => child.gameObject.name == name);
            return found;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        internal override Component CloneFor(GameObject copy)
        {
            Transform transform = (Transform)base.CloneFor(copy);
            transform.parent = null;
            transform.children = new List<Transform>();
            return transform;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector3 anchoredPosition3D;
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public class Sprite : Object
    {
    }

    public class Collider2D : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        public void Rebind()
        {
            // Rebind only logs a line, which the tests count. Unity resets the animator's bindings
            // instead.
            Debug.Log("Animator.Rebind on " + gameObject.name);
        }
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds)
        {
        }
    }
}
