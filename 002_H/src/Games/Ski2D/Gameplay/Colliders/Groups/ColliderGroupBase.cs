using UnityEngine;

namespace H.Games.Ski2D.Gameplay.Colliders.Groups
{
    /// <summary>
    /// A group of the slope's objects: the objects spawned into it are its children.
    /// </summary>
    public class ColliderGroupBase : MonoBehaviour
    {
    }
}
