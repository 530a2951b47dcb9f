/*
 * Resume button that acts on pointer down instead of on click, never as a resume from pause.
 */
using UnityEngine.EventSystems;

namespace H.Internal.Windows
{
	public class StartButton : ResumeButton, IPointerDownHandler
	{
		public void OnPointerDown(PointerEventData eventData)
		{
			Resume(false);
		}
	}
}
