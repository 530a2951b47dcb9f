/*
 * Gives its required Rigidbody2D one random push at start. The force is applied in the body's
 * local axes, with x and y drawn from separate ranges, and a random angular velocity is set
 * directly.
 */
using H.Games.Ski2D.Auxiliaries;
using UnityEngine;

namespace H.Games.Ski2D.Gameplay.Physics
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class ForceAdder : MonoBehaviour
    {
        [SerializeField]    // This to cange values in the inspector
        private MinMaxRange xRange;
        [SerializeField]
        private MinMaxRange yRange;
        [SerializeField]
        private MinMaxRange angularRange;

        private void Start()
        {
            Rigidbody2D rigidbody = GetComponent<Rigidbody2D>();
            rigidbody.AddRelativeForce(new Vector2(xRange.GetRandom(), yRange.GetRandom()));

            rigidbody.angularVelocity = angularRange.GetRandom();
        }

    }
}
