/*
 * Scrolls a background shader by writing its "_Offset" property from this object's height every
 * frame.
 */
using H.Games.Ski2D.Gameplay.Map;
using UnityEngine;

namespace H.Games.Ski2D.Gameplay.Extras
{
    public class BackgroundPainter : MonoBehaviour
    {
        const float SPEED_FACTOR = 0.0115f;

        private Material backgroundMaterial;

        private void Awake()
        {
            backgroundMaterial = GetComponent<MeshRenderer>().sharedMaterial;
        }

        private void Update()
        {
            UpdateOffset();
        }

        private void UpdateOffset()
        {
            // Example: y -200 gives 2.3. The % operator keeps the sign, so values stay between
            // -100 and 100. Writing to sharedMaterial affects every renderer that uses it.
            backgroundMaterial.SetFloat("_Offset", -transform.position.y * SPEED_FACTOR % 100);
        }
    }
}
