// Stand-in for the Unity engine API (UnityEngine.EventSystems): handler interfaces, PointerEventData, UIBehaviour and an
// EventSystem whose stand-in-only Click(GameObject) plays a pointer press and release on an object (there is no raycasting).
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }

        protected virtual void OnEnable() { }

        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        /// <summary>
        /// Stand-in: a press and release on <paramref name="target"/>. Each of OnPointerDown and
        /// OnPointerClick goes, as Unity's ExecuteEvents.ExecuteHierarchy does, to the handlers on the nearest object
        /// from the target up its parents that has any, active and enabled ones only. Button handles the click by
        /// invoking its onClick. False when the target is missing or inactive.
        /// </summary>
        public static bool Click(GameObject target)
        {
            if (target == null || !target.activeInHierarchy) return false;
            var data = new PointerEventData(null);
            Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
            return true;
        }

        private static void Send<T>(GameObject target, System.Action<T> call) where T : IEventSystemHandler
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.GetComponents<Behaviour>().Where(b => b is T && b.isActiveAndEnabled).Cast<T>().ToList();
                if (handlers.Count == 0) continue;
                handlers.ForEach(call);
                return;
            }
        }
    }
}
