// Stand-in for the engine (see README.md): UI components kept as plain state, and a raycaster that finds
// the UI objects under a screen point inside its canvas.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
        public int sortingOrder;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public bool preserveAspect;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 14;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [System.Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool isOnValue;

        /// <summary>Setting a new value invokes onValueChanged.</summary>
        public bool isOn
        {
            get { return isOnValue; }
            set
            {
                if (isOnValue == value) return;
                isOnValue = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class GraphicRaycaster : Behaviour
    {
        /// <summary>
        /// The active, raycast-target graphics under the point among this object's descendants, the one
        /// drawn on top (last in hierarchy order) first.
        /// </summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            // Hits follow reversed hierarchy order and carry only gameObject; Unity's raycaster
            // sorts by each graphic's depth and fills module, distance and depth in each result.
            List<RaycastResult> hits = new List<RaycastResult>();
            foreach (GameObject go in Engine.Descendants(gameObject, false))
            {
                foreach (Component c in go.components)
                {
                    if (c is Graphic g && g.enabled && g.raycastTarget && go.transform is RectTransform rt && rt.ContainsWorldPoint(eventData.position))
                    {
                        hits.Add(new RaycastResult { gameObject = go });
                        break;
                    }
                }
            }
            hits.Reverse();
            resultAppendList.AddRange(hits);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; set; }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The eventSystem argument is dropped; Unity's BaseEventData keeps it for its current
        /// input module and selected object.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = string.Empty;
        public float fontSize = 36f;
    }

    /// <summary>World-space text.</summary>
    public class TextMeshPro : TMP_Text
    {
    }

    /// <summary>UI text.</summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
