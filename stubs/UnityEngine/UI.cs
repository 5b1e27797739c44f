/*
 * Stands in for Unity's events and UI: UnityAction/UnityEvent (runtime and inspector-style
 * persistent listeners), Graphic, Text, Image, RawImage, Selectable, Button, InputField,
 * CanvasGroup, VerticalLayoutGroup, EventTrigger and PointerEventData.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        private sealed class PersistentCall
        {
            public Object target;
            public string methodName;
            public object[] args;
        }

        private List<PersistentCall> persistent = new List<PersistentCall>();

        /// <summary>A listener as the inspector sets it: a method of target, called by name.</summary>
        public void AddPersistentListener(Object target, string methodName, params object[] args)
        {
            persistent.Add(new PersistentCall { target = target, methodName = methodName, args = args ?? new object[0] });
        }

        protected void InvokePersistent()
        {
            foreach (var call in persistent.ToArray())
            {
                if (!call.target) continue;
                MethodInfo method = null;
                for (Type t = call.target.GetType(); t != null && method == null; t = t.BaseType)
                {
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // A method is matched by name and parameter count only, taking the first
                        // found in the most derived type. Unity resolves a persistent call by its
                        // exact argument types.
                        if (m.Name == call.methodName && m.GetParameters().Length == call.args.Length)
                        {
                            method = m;
                            break;
                        }
                    }
                }
                if (method == null) throw new MissingMethodException(call.target.GetType().Name, call.methodName);
                try
                {
                    method.Invoke(call.target, call.args);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
                }
            }
        }

        /// <summary>For Instantiate: a new event with the persistent listeners remapped into the copy.</summary>
        internal UnityEventBase CopyFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var call in persistent)
            {
                var args = new object[call.args.Length];
                for (int i = 0; i < args.Length; i++)
                    args[i] = call.args[i] is Object o && map.TryGetValue(o, out var a) ? a : call.args[i];
                var target = call.target != null && map.TryGetValue(call.target, out var t) ? t : call.target;
                copy.persistent.Add(new PersistentCall { target = target, methodName = call.methodName, args = args });
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void Invoke()
        {
            InvokePersistent();
            foreach (var call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
        public float spacing;
        public RectOffset padding = new RectOffset();
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;

        /// <summary>
        /// Unity's constructor takes the EventSystem, but this one takes nothing.
        /// </summary>
        public PointerEventData()
        {
        }
    }

    public class EventTrigger : MonoBehaviour
    {
        /// <summary>
        /// These bodies are empty. Unity's EventTrigger runs the entries registered in its triggers
        /// list for each event, and this one has no such list.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
        }
    }
}
