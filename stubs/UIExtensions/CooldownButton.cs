// Stand-in for the Unity UI Extensions library (UnityEngine.UI.Extensions CooldownButton): a press starts a cooldown
// of CooldownTimeout seconds; CooldownTimeElapsed counts up to it (a press during a cooldown is ignored).
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class CooldownButton : MonoBehaviour, IPointerDownHandler
    {
        [SerializeField] private float cooldownTimeout = 3f;
        private float elapsed;
        private bool coolingDown;

        public float CooldownTimeout { get { return cooldownTimeout; } }
        public float CooldownTimeElapsed { get { return elapsed; } }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (coolingDown) return;
            coolingDown = true;
            elapsed = 0f;
        }

        private void Update()
        {
            if (!coolingDown) return;
            elapsed = Mathf.Min(elapsed + Time.deltaTime, cooldownTimeout);
            coolingDown = elapsed < cooldownTimeout;
        }
    }
}
