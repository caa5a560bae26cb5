/*
 * Animates a character that runs in place and hops or spins when the Player.Jump and Player.Spin
 * topics arrive. Each frame, a vertical velocity and an offset above basePosition are integrated
 * under scaled 2D gravity. The transform is placed at basePosition plus that offset, and the
 * Animator plays the cosplay-prefixed clip that fits the current motion.
 */
using System.Collections;
using System.Collections.Generic;
using Kuchen;
using UnityEngine;

namespace GalmeNo {
    [RequireComponent(typeof(Animator))]
    public class GachaPlayerController : MonoBehaviour {
        public float gravityScale;

        /// <summary>
        /// Taken from the transform in Start; x and z stay fixed there, and only y moves.
        /// </summary>
        [HideInInspector]
        public Vector3 basePosition = Vector3.zero;

        public string cosplayName;

        private float movementY;
        private float velocityY;

        private Animator animator;
        private Dictionary<string, string> animationName;

        private bool isSpinning;

        private const string JumpTopic = "Player.Jump";
        private const string SpinTopic = "Player.Spin";

        private float gravityY
        {
            get
            {
                return Physics2D.gravity.y * gravityScale;
            }
        }

        void Start() {
            InitializePhysics2D();
            InitializeAnimation();

            this.Subscribe<float>(JumpTopic, Jump);
            this.SubscribeAndStartCoroutine<float>(SpinTopic, Spin);
        }

        void Update() {
            UpdatePhysics2D();
            UpdateAnimation();
        }

        private void Jump(float velocity) {
            // Adds one frame of gravity to the launch velocity. A jump that arrives in mid-air
            // replaces the current velocity.
            velocityY = velocity + gravityY * Time.deltaTime;
        }

        private IEnumerator Spin(float seconds)
        {
            isSpinning = true;
            yield return new WaitForSeconds(seconds);
            isSpinning = false;
        }

        private void InitializePhysics2D() {
            velocityY = 0.0f;
            movementY = 0.0f;
            basePosition = this.transform.position;
        }

        private void UpdatePhysics2D() {
            // Skipped while resting on the base. Once the offset drops below zero, both values
            // reset, so the character lands exactly on basePosition.
            if (velocityY != 0 || movementY != 0)
            {
                velocityY += gravityY * Time.deltaTime;
                movementY += velocityY * Time.deltaTime;

                if (movementY < 0)
                {
                    velocityY = 0.0f;
                    movementY = 0.0f;
                }
            }

            var position = basePosition;
            position.y += movementY;
            this.transform.position = position;
        }

        private void InitializeAnimation() {
            animator = GetComponent<Animator>();
            // Maps keys to clip names; a cosplayName of "abc" gives "abc@run", "abc@jump" and so
            // on.
            animationName = new Dictionary<string, string>()
            {
                { "@run", string.Format("{0}@run", cosplayName) },
                { "@jump", string.Format("{0}@jump", cosplayName) },
                { "@fall", string.Format("{0}@fall", cosplayName) },
                { "@spin", string.Format("{0}@spin", cosplayName) }
            };
        }

        private void UpdateAnimation() {
            string animationId = isSpinning ? "@spin" : "@run";
            // Any height above the base overrides run and spin: rising plays jump, otherwise fall.
            if (movementY > 0)
            {
                if (velocityY > 0)
                {
                    animationId = "@jump";
                }
                else
                {
                    animationId = "@fall";
                }
            }

            // Returns when that clip is already playing, so it isn't restarted from time zero
            // every frame.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName(animationName[animationId])) {
                return;
            }
            animator.PlayInFixedTime(animationName[animationId], 0, 0.0f);
        }
    }
} // namespace CrayonShinchanRun
