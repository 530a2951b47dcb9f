/*
 * Lets a ski come off a character and go back on: Awake records its parent, local pose and layer,
 * Disconnect moves it into the world as a free physics object on the Ski layer, and Connect
 * restores the recorded state.
 */
namespace H.Games.Ski2D.Gameplay.Characters.Player.Items
{
    using Auxiliaries;
    using Extensions;
    using Prefabs;
    using Tags;
    using UnityEngine;

    /// <summary>
    /// Class is using for realize ski behaviour.
    /// </summary>
    public class SkiBehaviour : MonoBehaviour
    {
        [SerializeField] private float onDisconnectRotation;
        [SerializeField] private float disconnectedForceValue;
        [SerializeField] private float forceDrag;

        private Transform connectedParent;
        private Vector3 connectedPosition;
        private Quaternion connectedRotation;
        private int connectedLayer;

        /// <summary>
        /// Runs while the ski is still attached, so the recorded state is what Connect returns to.
        /// </summary>
        private void Awake()
        {
            this.connectedParent = this.transform.parent;
            this.connectedPosition = this.transform.localPosition;
            this.connectedRotation = this.transform.localRotation;
            this.connectedLayer = this.gameObject.layer;
        }

        /// <summary>
        /// Method is using for disconnect ski from character.
        /// </summary>
        public void Disconnect()
        {
            Vector3 skiRotation = this.transform.localRotation.eulerAngles;
            skiRotation.z = this.onDisconnectRotation;
            this.transform.localRotation = Quaternion.Euler(skiRotation);

            var prefabsController = GameplayPrefabs.GetInstance();
            // Reparenting under the middle group detaches the ski, so it no longer moves with the
            // character.
            this.transform.SetParent(prefabsController.CurrentMiddleGroup.transform);

            // With no gravity the ski slides along its own up direction from this one push, slowed
            // by forceDrag and without spinning.
            var skiRigidbody = this.gameObject.AddComponent<Rigidbody2D>();
            skiRigidbody.gravityScale = 0;
            skiRigidbody.AddForce(this.transform.up * this.disconnectedForceValue);
            skiRigidbody.drag = this.forceDrag;
            skiRigidbody.freezeRotation = true;
            this.gameObject.AddComponent<BoxCollider2D>();

            this.gameObject.SetLayerInChildren(LayerMask.NameToLayer(LayersManager.layers[LayersType.Ski]));
        }

        /// <summary>
        /// Puts a disconnected ski back on the character as it was before, without its physics.
        /// </summary>
        public void Connect()
        {
            // A ski still under its recorded parent is left alone, so Connect can be called on
            // every ski whether or not it came off.
            if (this.transform.parent == this.connectedParent)
            {
                return;
            }

            this.transform.SetParent(this.connectedParent);
            this.transform.localPosition = this.connectedPosition;
            this.transform.localRotation = this.connectedRotation;
            // Unity removes destroyed components at the end of the frame, so the physics parts are
            // gone from the next frame on.
            Destroy(this.GetComponent<Rigidbody2D>());
            Destroy(this.GetComponent<BoxCollider2D>());
            this.gameObject.SetLayerInChildren(this.connectedLayer);
        }
    }
}
