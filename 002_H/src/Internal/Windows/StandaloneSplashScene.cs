/*
 * Splash screen that loads build scene 1 additively one frame after Start. Once loading finishes
 * it plays Idle, then waits for the game to start and triggers Hide. The animation's end event
 * destroys the whole enclosing canvas.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using H.Common;

namespace H.Internal.Windows
{
	[RequireComponent(typeof(Animator))]
	public class StandaloneSplashScene : MonoBehaviour
	{
		private IEnumerator Start()
		{
			yield return null;

			var loadingOperation = SceneManager.LoadSceneAsync(1, LoadSceneMode.Additive);
			StartCoroutine(WaitForLoad(loadingOperation));
		}

		IEnumerator WaitForLoad( AsyncOperation loadingOperation )
		{
			yield return new WaitWhile( () => !loadingOperation.isDone );

			var animator = GetComponent<Animator>();
			animator.Play("Idle");

			yield return null;

			HCommon.Game.OnGameStarted += OnGameStarted;
		}

 		private void OnGameStarted()
		{
			// Unsubscribing first means the Hide trigger fires only for the first game start.
			HCommon.Game.OnGameStarted -= OnGameStarted;
			var animator = GetComponent<Animator>();
			animator.SetTrigger("Hide");
		}

		public void OnAnimationEnded()
		{
			var canvas = GetComponentInParent<Canvas>();
			Destroy(canvas.gameObject);
		}
	}
}
