// Stand-in for Unity's UI, events and event system (part of the engine, not rebuilt here): only
// the members that the game, the player and the tests call. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    /// <summary>
    /// Events run their persistent listeners through reflection and then their runtime listeners,
    /// each from a snapshot of its list. The controls only hold values. Buttons and triggers fire
    /// only when code invokes their events or calls their handler methods.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Persistent listeners are the ones a scene file holds (a target object, a method
    /// name and an optional argument); they are copied with the object, runtime ones are not.</summary>
    public abstract class UnityEventBase
    {
        List<(Object target, string method, object argument)> persistent = new List<(Object, string, object)>();

        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            persistent.Add((target, methodName, argument));
        }

        internal UnityEventBase CopyPersistent(Func<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.persistent = persistent.Select(p => (map(p.target), p.method, p.argument)).ToList();
            return copy;
        }

        protected void InvokePersistent(object eventArgument)
        {
            foreach (var p in persistent.ToList())
            {
                if (!p.target) continue;
                var named = p.target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == p.method).ToList();
                var method = p.argument == null ? named.FirstOrDefault(m => m.GetParameters().Length == 0) : null;
                if (method != null) method.Invoke(p.target, null);
                else named.First(m => m.GetParameters().Length == 1).Invoke(p.target, new[] { p.argument ?? eventArgument });
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (var c in calls.ToList()) c();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (var c in calls.ToList()) c(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp }

    /// <summary>
    /// Implements only the pointer down and up handlers, so PointerEnter and PointerExit entries
    /// never fire, where Unity's EventTrigger handles every event type.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (var e in triggers.Where(e => e.eventID == id).ToList()) e.callback.Invoke(data);
        }
        public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    /// <summary>
    /// There is no click handler, so onClick fires only when code invokes it and interactable is
    /// never checked, where Unity's Button raises onClick on a pointer click or a submit.
    /// </summary>
    public class Button : Selectable
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Toggle : Selectable
    {
        public Events.UnityEvent<bool> onValueChanged = new Events.UnityEvent<bool>();
        [SerializeField] bool on;
        /// <summary>Raises onValueChanged when the value changes.</summary>
        public bool isOn
        {
            get { return on; }
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Font font;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Outline : Behaviour { }
    public class ScrollRect : Behaviour { }
    public class GridLayoutGroup : Behaviour { }
}

namespace UnityEngine.UI.Extensions
{
    public class ScrollSnap : Behaviour { }
}
