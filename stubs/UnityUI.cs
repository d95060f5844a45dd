// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.U2D,
// UnityEngine.Events): buttons, images and the sprite atlas as plain state, and an event system
// that hands the pointer's presses to the object under it.
using System.Collections.Generic;
using System.Linq;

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

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    /// <summary>
    /// The host clicks a button by invoking onClick.
    /// </summary>
    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public Material material;
    }

    public class GraphicRaycaster : Behaviour
    {
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        readonly Sprite[] sprites;

        public SpriteAtlas(params Sprite[] sprites)
        {
            this.sprites = sprites;
        }

        public Sprite GetSprite(string name)
        {
            return sprites.FirstOrDefault(sprite => sprite.name == name);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }

    /// <summary>
    /// Each frame hands the pointer's press and release to the handlers on the object under the
    /// pointer. There is no raycast on this host: the host names that object in pointerTarget.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        public GameObject pointerTarget;

        void Awake()
        {
            current = this;
        }

        void Update()
        {
            var data = new PointerEventData();
            if (Input.GetMouseButtonDown(0) && IsPointerOverGameObject())
            {
                foreach (IPointerDownHandler handler in pointerTarget.GetComponents<IPointerDownHandler>())
                {
                    handler.OnPointerDown(data);
                }
            }
            if (Input.GetMouseButtonUp(0) && IsPointerOverGameObject())
            {
                foreach (IPointerUpHandler handler in pointerTarget.GetComponents<IPointerUpHandler>())
                {
                    handler.OnPointerUp(data);
                }
            }
        }

        public bool IsPointerOverGameObject()
        {
            return pointerTarget != null && pointerTarget.activeInHierarchy;
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return IsPointerOverGameObject();
        }
    }
}
