using UnityEngine;
using UnityEngine.EventSystems;
using H.Common;

namespace H.Common
{
    /// <summary>
    /// Class for audio click button.
    /// Should be added to all custom UI buttons in order for the sound to be played on click;
    /// </summary>

    public class DorraniaButtonSoundBehaviour : MonoBehaviour, IPointerDownHandler, IPointerClickHandler
    {
        private int lastSoundId;

        /// <summary>
        /// Keeps the tap index so the click plays the matching up sound; -1 when no tap sounds
        /// exist, and then the up sound is skipped.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            lastSoundId = HCommon.Audio.PlayTapDown();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            HCommon.Audio.PlayTapUp(lastSoundId);
        }
    }
}
