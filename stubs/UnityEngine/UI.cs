// Stand-in for the Unity engine: UI, events, drag events and the Android bridge.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        private float fill = 1;

        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}

namespace UnityEngine
{
    // The Android side: calling a Java method only logs which one was asked for.
    public class AndroidJavaObject : IDisposable
    {
        private readonly string javaName;

        public AndroidJavaObject(string javaName)
        {
            this.javaName = javaName;
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("Android: " + javaName + "." + methodName + "()");
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            // This returns an object that only carries a joined name such as "….currentActivity",
            // where Unity reads the Java static field.
            return (T)new AndroidJavaObject(javaName + "." + fieldName);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
