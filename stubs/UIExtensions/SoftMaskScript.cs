// Stand-in for the Unity UI Extensions library (UnityEngine.UI.Extensions SoftMaskScript): holds the mask's CutOff
// (0..1); nothing is drawn.
namespace UnityEngine.UI.Extensions
{
    public class SoftMaskScript : MonoBehaviour
    {
        public float CutOff = 0f;
    }
}
