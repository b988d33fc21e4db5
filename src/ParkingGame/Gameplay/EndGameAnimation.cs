using System;
using System.Collections;
using UnityEngine;

namespace ParkingGame.Gameplay
{
    /// <summary>
    /// The end-of-game animation that GameManager plays after GameFinished; it lasts duration
    /// seconds of game time and then raises AnimationFinished.
    /// </summary>
    public class EndGameAnimation : MonoBehaviour
    {
        public float duration = 2f;

        public event Action AnimationFinished;

        public void Play()
        {
            StopAllCoroutines();
            StartCoroutine(Animate());
        }

        public void Stop()
        {
            StopAllCoroutines();
        }

        private IEnumerator Animate()
        {
            yield return new WaitForSeconds(duration);
            OnAnimationFinished();
        }

        private void OnAnimationFinished()
        {
            if (AnimationFinished != null)
            {
                AnimationFinished();
            }
        }
    }
}
