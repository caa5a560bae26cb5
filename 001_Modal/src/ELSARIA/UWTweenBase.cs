/*
 * Drives a subclass's Apply(ratio) from a coroutine chosen by playStyle. Start calls Initialize
 * once, waits out any startDelay, and then feeds a ratio from 0 to 1 each frame based on
 * Time.time. Once ends exactly at 1 and invokes onFinished. PingPong and Loop run without end and
 * never invoke onFinished.
 */
using System;
using System.Collections;
using UnityEngine;

namespace ELSARIA
{
    public abstract class UWTweenBase : MonoBehaviour
    {
        public enum PlayStyle
        {
            PingPong,
            Once,
            Loop
        }

        public PlayStyle playStyle = PlayStyle.Once;

        public Easing.Type easeType;

        public float duration = 1;
        public float startDelay;
        public Action onFinished;

        /// <summary>
        /// Called once before any Apply, so subclasses cache components and endpoints here.
        /// </summary>
        protected abstract void Initialize();
        protected abstract void Apply(float ratio);

        void Start()
        {
            Initialize();

            switch (playStyle)
            {
                case PlayStyle.PingPong:
                    StartCoroutine(ExecutionPingPong());
                    break;

                case PlayStyle.Loop:
                    StartCoroutine(ExecutionLoop());
                    break;

                case PlayStyle.Once:
                    StartCoroutine(ExecutionOnce());
                    break;

                default:
                    break;
            }
        }

        IEnumerator ExecutionPingPong()
        {
            if (startDelay > 0)
            {
                yield return new WaitForSeconds(startDelay);
            }

            float beginTime = Time.time;

            while (true)
            {
                // PingPong folds elapsed time back and forth: with duration 2 and 3 s elapsed it
                // gives 1, so the ratio is 0.5 on the way back.
                Apply(Mathf.PingPong(Time.time - beginTime, duration) / duration);
                yield return null;
            }
        }

        IEnumerator ExecutionLoop()
        {
            if (startDelay > 0)
            {
                yield return new WaitForSeconds(startDelay);
            }

            float beginTime = Time.time;

            while (true)
            {
                // Repeat wraps elapsed time, so the ratio climbs from 0 to 1 and then jumps back;
                // with duration 2 and 3 s elapsed the ratio is 0.5.
                Apply(Mathf.Repeat(Time.time - beginTime, duration) / duration);
                yield return null;
            }
        }

        IEnumerator ExecutionOnce()
        {
            if (startDelay > 0)
            {
                yield return new WaitForSeconds(startDelay);
            }

            float beginTime = Time.time;
            float ratio = 0;

            do
            {
                Apply(ratio);
                yield return null;

                // A ratio of 1 or more ends the loop without being applied, and the Apply(1) below
                // lands exactly on the end value instead.
                ratio = (Time.time - beginTime) / duration;
            }
            while (ratio < 1);

            Apply(1);

            if (onFinished != null)
            {
                onFinished();
            }

            yield break;
        }
    }
}
