// Stand-in for Unity's UI components and events: images, texts, sliders, buttons and scroll
// views, without layout or drawing; the player loop prints what they show and clicks buttons.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToList()) call();
        }

        // A copy for a cloned object, with each listener pointed by map at the clone's own target.
        internal UnityEvent Clone(Func<Delegate, Delegate> map)
        {
            var copy = (UnityEvent)MemberwiseClone();
            copy.listeners = listeners.Select(l => (UnityAction)map(l)).ToList();
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class Slider : MonoBehaviour
    {
        public float value { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content { get; set; }
    }
}
