// Stand-in for the Unity engine: UnityEngine.EventSystems. There is no pointer: EngineHost.Click
// sends the click to the handlers (on the object or its nearest parent that has one) as Unity's
// input module does.
using System;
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

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IDropHandler : IEventSystemHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        /// <summary>
        /// In this stub the system enabled last becomes current, while Unity keeps a list and
        /// reports the first one enabled.
        /// </summary>
        protected override void OnEnable()
        {
            current = this;
        }

        /// <summary>
        /// Here no system is current after this one is disabled, while Unity falls back to another
        /// enabled system if one remains.
        /// </summary>
        protected override void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
    }

    public class StandaloneInputModule : BaseInputModule
    {
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped in this stub, while Unity's BaseEventData keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    /// <summary>
    /// Only four of Unity's pointer fields exist here; button, delta, clickCount and the rest are
    /// absent.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public Vector2 position { get; set; }
        public Camera pressEventCamera { get; set; }
    }

    /// <summary>Sends an event to the handlers on an object, as Unity's ExecuteEvents does.</summary>
    internal static class PointerDispatch
    {
        private static bool ShouldSend(Component c)
        {
            Behaviour b = c as Behaviour;
            return b == null || b.isActiveAndEnabled;
        }

        private static bool CanHandle<T>(GameObject go) where T : IEventSystemHandler
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is T && ShouldSend(c))
                {
                    return true;
                }
            }
            return false;
        }

        public static void Execute<T>(GameObject target, Action<T> functor) where T : IEventSystemHandler
        {
            foreach (Component c in target.GetComponents<Component>())
            {
                if (c is T && ShouldSend(c))
                {
                    try
                    {
                        functor((T)(object)c);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        EngineHost.NoteException(e);
                    }
                }
            }
        }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
            {
                if (CanHandle<T>(t.gameObject))
                {
                    return t.gameObject;
                }
            }
            return null;
        }
    }
}
