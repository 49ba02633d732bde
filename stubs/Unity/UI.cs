// Stand-in for Unity's UI (UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems): a plain
// replacement with the members the game calls, not the engine. Canvases are screen overlays: a UI
// object's position is its place on the screen, in pixels.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        /// <summary>
        /// Only the show listing reads alpha. It neither fades the children's graphics nor stops
        /// raycasts, unlike Unity's CanvasGroup, which does both.
        /// </summary>
        public float alpha = 1;
    }

    public class CanvasRenderer : Component
    {
        private float alpha = 1;

        public void SetAlpha(float alpha) => this.alpha = alpha;
        public float GetAlpha() => alpha;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
        public SpriteState spriteState;
    }

    public class Slider : Behaviour
    {
        private float sliderValue;
        public float minValue = 0;
        public float maxValue = 1;

        public float value
        {
            get => sliderValue;
            // Setting the value only clamps it to the current range. No onValueChanged event
            // exists or fires, and a later change to minValue or maxValue does not re-clamp it,
            // unlike Unity's Slider.
            set => sliderValue = Mathf.Clamp(value, minValue, maxValue);
        }
    }

    public class GraphicRaycaster : Behaviour
    {
        // the active graphics of this canvas under the point, topmost first
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            List<Graphic> graphics = new List<Graphic>();
            Collect(transform, graphics);
            for (int i = graphics.Count - 1; i >= 0; i--)
            {
                if (graphics[i].rectTransform.Contains(eventData.position))
                {
                    resultAppendList.Add(new RaycastResult { gameObject = graphics[i].gameObject });
                }
            }
        }

        private static void Collect(Transform t, List<Graphic> graphics)
        {
            if (!t.gameObject.activeSelf)
            {
                return;
            }
            Graphic graphic = t.GetComponent<Graphic>();
            if (graphic && graphic.enabled && graphic.raycastTarget && graphic.rectTransform)
            {
                graphics.Add(graphic);
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Collect(t.GetChild(i), graphics);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    // sends pointer enter and exit, and clicks, to the UI object under the pointer
    public class EventSystem
    {
        public static EventSystem current { get; internal set; } = new EventSystem();

        public GameObject currentSelectedGameObject;
        private List<GameObject> hovered = new List<GameObject>();

        internal void Process()
        {
            PointerEventData data = new PointerEventData(this) { position = Input.mousePosition };
            GameObject top = null;
            foreach (GameObject go in Player.FindAllLive(go => go.transform.parent == null))
            {
                // a later canvas is drawn over an earlier one
                UI.GraphicRaycaster raycaster = go.GetComponent<UI.GraphicRaycaster>();
                List<RaycastResult> results = new List<RaycastResult>();
                if (raycaster && raycaster.enabled)
                {
                    raycaster.Raycast(data, results);
                }
                top = results.Count > 0 ? results[0].gameObject : top;
            }
            List<GameObject> under = new List<GameObject>();
            UI.Button button = null;
            for (Transform t = top ? top.transform : null; t != null; t = t.parent)
            {
                under.Add(t.gameObject);
                button = button ? button : t.GetComponent<UI.Button>();
            }
            foreach (GameObject go in hovered.FindAll(go => go && !under.Contains(go)))
            {
                Send<IPointerExitHandler>(go, handler => handler.OnPointerExit(data));
            }
            foreach (GameObject go in under.FindAll(go => !hovered.Contains(go)))
            {
                Send<IPointerEnterHandler>(go, handler => handler.OnPointerEnter(data));
            }
            hovered = under;
            // Fires whenever the left button is released over a button, wherever the press began.
            // Unity needs both the press and the release on the same object.
            if (Input.mouseUp[0] && button && button.enabled && button.interactable)
            {
                currentSelectedGameObject = button.gameObject;
                Player.Guard(button.onClick.Invoke);
            }
        }

        private static void Send<T>(GameObject go, Action<T> message)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is T handler && (!(c is Behaviour b) || b.enabled))
                {
                    Player.Guard(() => message(handler));
                }
            }
        }
    }
}
