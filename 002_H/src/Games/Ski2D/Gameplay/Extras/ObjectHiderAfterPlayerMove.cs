/*
 * Hides an object once the living player is below it. Every frame it compares heights, and the
 * first time this object is higher it hides and disables the component, so the check stops. Hiding
 * deactivates the object when it has no Animator, or fires the Animator's "hide" trigger
 * otherwise.
 */
using H.Games.Ski2D.Gameplay.Characters.Player;
using UnityEngine;

namespace H.Games.Ski2D.Gameplay.Extras
{
    public class ObjectHiderAfterPlayerMove : MonoBehaviour, Characters.Player.IPlayerSetter
    {
        private PlayerBehaviour playerBehaviour;
        private Transform playerTransform;

        private void Start()
        {
            PlayerBehaviour player = PlayerBehaviour.GetInstance();
            SetPlayer(player);
        }

        public bool IsPlayerSet
        {
            get
            {
                // The Transform check uses Unity's destroyed-object equality, while
                // ReferenceEquals catches a true null GameObject.
                return playerTransform != null && !object.ReferenceEquals(playerTransform.gameObject, null);
            }
        }

        public void SetPlayer(PlayerBehaviour playerBehaviour)
        {
            this.playerBehaviour = playerBehaviour;
            playerTransform = playerBehaviour.transform;
        }

        private void Update()
        {
            if (!playerBehaviour.IsDead && playerTransform != null)
            {
                // Condition to hide the object
                if (transform.position.y > playerTransform.position.y)
                {
                    Hide();
                    // Disabling the component stops Update, so Hide runs only once.
                    enabled = false;
                }
            }
        }

        public void Hide()
        {
            Animator animator = GetComponent<Animator>();
            if (animator == null)
            {
                gameObject.SetActive(false);
            }
            else
            {
                animator.SetTrigger("hide");
            }
        }
    }
}
