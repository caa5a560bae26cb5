/*
 * Makes a character act on its own. In an endless loop it waits a random time between
 * minWaitSeconds and maxWaitSeconds. It then publishes either a jump with velocity 27.5 or a spin
 * lasting 2.5 seconds, which GachaPlayerController receives.
 */
using System.Collections;
using Kuchen;
using UnityEngine;

namespace GalmeNo {
    public class RandomActionPublisher : MonoBehaviour {
        const string JumpTopic = "Player.Jump";
        const float JumpVelocity = 27.5f;

        const string SpinTopic = "Player.Spin";
        const float SpinSeconds = 2.5f;

        public float minWaitSeconds;
        public float maxWaitSeconds = 1.0f;

        private void Start() {
            StartCoroutine(Execution());
        }

        private IEnumerator Execution() {
            float waitSeconds = 0.0f;
            while (true)
            {
                waitSeconds = Random.Range(minWaitSeconds, maxWaitSeconds);
                yield return new WaitForSeconds(waitSeconds);
                // A true result from Util.TrueOrFalse(0.7f) publishes a jump; otherwise a spin.
                if (Util.TrueOrFalse(0.7f)) {
                    this.Publish(JumpTopic, JumpVelocity);
                } else {
                    this.Publish(SpinTopic, SpinSeconds);
                }
            }
        }
    }
} // namespace CrayonShinchanRun
