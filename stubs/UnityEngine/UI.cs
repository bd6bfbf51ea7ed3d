// Stands in for the engine's UI and events: UnityEvent with its persistent calls (target, method,
// argument) as the inspector sets them, Text, Image, Button, InputField, Slider, pointer clicks and
// the canvas raycast filter. Nothing is drawn; a click is delivered through OnPointerClick.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        protected void InvokePersistent(params object[] dynamic)
        {
            foreach (PersistentCall c in persistentCalls.ToArray())
            {
                if (c.target == null) continue;
                object[] args = c.argument != null ? new[] { c.argument } : dynamic;
                MethodInfo m = Find(c, args) ?? Find(c, args = new object[0]);
                if (m == null) throw new MissingMethodException(c.target.GetType().Name, c.methodName);
                try { m.Invoke(c.target, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }

        static MethodInfo Find(PersistentCall c, object[] args)
        {
            return c.target.GetType().GetMethods().FirstOrDefault(m => m.Name == c.methodName && m.GetParameters().Length == args.Length
                && m.GetParameters().Select((p, i) => args[i] == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(args[i])).All(b => b));
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] UnityAction calls;
        public void AddListener(UnityAction call) { calls += call; }
        public void RemoveListener(UnityAction call) { calls -= call; }
        public void RemoveAllListeners() { calls = null; }
        public void Invoke() { InvokePersistent(); calls?.Invoke(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] UnityAction<T0> calls;
        public void AddListener(UnityAction<T0> call) { calls += call; }
        public void RemoveListener(UnityAction<T0> call) { calls -= call; }
        public void RemoveAllListeners() { calls = null; }
        public void Invoke(T0 arg0) { InvokePersistent(new object[] { arg0 }); calls?.Invoke(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData { }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public Material material { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>
        /// This stub ignores eventData, so any click invokes onClick; the engine's Button answers
        /// only the left pointer button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
        /// <summary>
        /// Empty in this stub: the field gets no focus and no typing starts, while the engine's
        /// call focuses the field for input.
        /// </summary>
        public void ActivateInputField() { }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        float m_Value;
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
