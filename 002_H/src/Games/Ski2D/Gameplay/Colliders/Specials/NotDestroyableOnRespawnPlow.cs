/*
 * Marker with no members. Overlapping an object that carries it does not remove a spawning coin.
 */
using UnityEngine;

namespace H.Games.Ski2D.Gameplay.Colliders.Specials
{
    public class NotDestroyableOnRespawnPlow : MonoBehaviour
    {

    }
}
