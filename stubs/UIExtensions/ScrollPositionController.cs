// Stand-in for the Unity UI Extensions library (UnityEngine.UI.Extensions ScrollPositionController): keeps the scroll
// position in data indexes; ScrollTo animates it over frames (ease out), raising OnUpdatePosition each frame, and
// ends by raising OnItemSelected. There is no dragging.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class ScrollPositionController : UIBehaviour
    {
        [Serializable] public class UpdatePositionEvent : UnityEvent<float> { }

        [Serializable] public class ItemSelectedEvent : UnityEvent<int> { }

        public UpdatePositionEvent OnUpdatePosition = new UpdatePositionEvent();
        public ItemSelectedEvent OnItemSelected = new ItemSelectedEvent();

        private int dataCount;
        private float currentPosition, startPosition, elapsed, duration;
        private int targetIndex = -1;

        public void SetDataCount(int dataCount) { this.dataCount = dataCount; }

        public void ScrollTo(int index, float duration)
        {
            targetIndex = Math.Max(0, Math.Min(index, dataCount - 1));
            startPosition = currentPosition;
            elapsed = 0f;
            this.duration = duration;
            if (duration <= 0f) Step(0f);
        }

        private void Update()
        {
            if (targetIndex >= 0) Step(Time.unscaledDeltaTime);
        }

        private void Step(float deltaTime)
        {
            elapsed += deltaTime;
            float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
            currentPosition = startPosition + (targetIndex - startPosition) * (1f - (1f - t) * (1f - t) * (1f - t));
            OnUpdatePosition.Invoke(currentPosition);
            if (t < 1f) return;
            int selected = targetIndex;
            targetIndex = -1;
            OnItemSelected.Invoke(selected);
        }
    }
}
