/*
 * Sets the required Animator's speed to a random value from speedRange after each random interval
 * from stepsDurationRange. The speed stays unchanged until the first interval ends. The coroutine
 * loops until the object is disabled or destroyed.
 */
using H.Games.Ski2D.Auxiliaries;
using System.Collections;
using UnityEngine;

namespace H.Games.Ski2D.Gameplay.Extras
{
    [RequireComponent(typeof(Animator))]
    public class AnimatorSpeedRandomizer : MonoBehaviour
    {
        [SerializeField]
        private MinMaxRange stepsDurationRange;
        [SerializeField]
        private MinMaxRange speedRange;
        
        private void Start()
        {
            StartCoroutine(SpeedChangeProcess());
        }

        private IEnumerator SpeedChangeProcess()
        {
            Animator animator = GetComponent<Animator>();

            while (true)
            {
                yield return new WaitForSeconds(stepsDurationRange.GetRandom());
                animator.speed = speedRange.GetRandom();
            }
        }
    }
}
