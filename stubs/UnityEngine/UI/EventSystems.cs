// Stand-in for Unity's UnityEngine.EventSystems (not the real engine): pointer events, raycast results, EventSystem.current.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }

    public class PointerEventData
    {
        /// <summary>
        /// The event system argument is dropped, while Unity's event data keeps it for its input
        /// module and selection.
        /// </summary>
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    // Enabled raycasters register themselves, as in Unity's RaycasterManager.
    public abstract class BaseRaycaster : UIBehaviour
    {
        private static readonly List<BaseRaycaster> s_Raycasters = new List<BaseRaycaster>();

        internal static List<BaseRaycaster> raycasters
        {
            get { s_Raycasters.RemoveAll(r => r == null); return s_Raycasters; }
        }

        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

        private void OnEnable()
        {
            if (!s_Raycasters.Contains(this))
            {
                s_Raycasters.Add(this);
            }
        }

        private void OnDisable()
        {
            s_Raycasters.Remove(this);
        }
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        public static EventSystem current
        {
            get
            {
                s_Systems.RemoveAll(s => s == null);
                return s_Systems.Count > 0 ? s_Systems[0] : null;
            }
        }

        // True when any active raycaster hits a Graphic at Input.mousePosition.
        public bool IsPointerOverGameObject()
        {
            // Unity answers from the current input module's last processed pointer data and
            // returns false when there is no input module. This stub raycasts afresh at
            // Input.mousePosition on each call.
            var data = new PointerEventData(this) { position = Input.mousePosition };
            var hits = new List<RaycastResult>();
            foreach (var r in BaseRaycaster.raycasters.ToArray())
            {
                if (r.IsActive())
                {
                    r.Raycast(data, hits);
                }
            }
            return hits.Count > 0;
        }

        private void OnEnable()
        {
            if (!s_Systems.Contains(this))
            {
                s_Systems.Add(this);
            }
        }

        private void OnDisable()
        {
            s_Systems.Remove(this);
        }
    }
}
