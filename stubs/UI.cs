// Stands in for the Unity engine's UI and event system: a text prints itself when it changes, and
// the drag callbacks are called by the host.
using System;

namespace UnityEngine.UI {

    public class Text : Behaviour {
        string value;

        public string text {
            get { return value; }
            set {
                if (this.value != value) {
                    this.value = value;
                    Console.WriteLine("text " + name + ": " + value);
                }
            }
        }
    }

    public class Image : Behaviour {
        public Color color = Color.white;
    }
}

namespace UnityEngine.EventSystems {

    public class PointerEventData {
        public Vector2 position;
    }

    public class EventTrigger : MonoBehaviour {
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}
