// Part of the plain stand-in of the Unity engine, written from the game's callers: UI components and events.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>
    /// Listeners added by code, and the one call a view's file may set: the public method of that
    /// name on the target's components.
    /// </summary>
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public GameObject target;
        public string method;

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }

        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToArray()) a();
            if (target)
            {
                foreach (Component c in target.components.ToArray())
                {
                    System.Reflection.MethodInfo m = c.GetType().GetMethod(method, System.Type.EmptyTypes);
                    if (m != null) m.Invoke(c, null);
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public bool resizeTextForBestFit;
        public int resizeTextMaxSize = 40;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Material material;
    }
}
