// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): the widgets
// keep the values the scripts set; nothing is drawn. A click is onClick.Invoke().
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Button : UIBehaviour
    {
        public UnityEvent onClick = new UnityEvent();

        /// <summary>A copied button gets its own empty onClick.</summary>
        internal override void OnCloned()
        {
            base.OnCloned();
            onClick = new UnityEvent();
        }
    }

    public class Text : UIBehaviour
    {
        public string text = "";
    }

    public class Image : UIBehaviour
    {
        public Sprite sprite, overrideSprite;
        float fill = 1;

        /// <summary>Kept in 0..1, as Unity does.</summary>
        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp(value, 0, 1); }
        }

        /// <summary>No layout in the stand-in: the size follows the sprite by itself.</summary>
        public void SetNativeSize()
        {
        }
    }

    public class InputField : UIBehaviour
    {
        public string text = "";
    }

    public class Slider : UIBehaviour
    {
        public float value;
    }
}
