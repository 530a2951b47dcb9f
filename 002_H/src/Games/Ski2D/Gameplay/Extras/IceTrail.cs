/*
 * Resets the object's world rotation to identity every frame, so the trail ignores its parent's
 * turning.
 */
using UnityEngine;

namespace H.Games.Ski2D.Gameplay.Extras
{
    public class IceTrail : MonoBehaviour
    {
        private Transform trailTransform;

        private void Awake()
        {
            trailTransform = transform;
        }

        private void Update()
        {
            trailTransform.rotation = Quaternion.identity;
        }
    }
}
