/*
 * Tweens the transform's local position between from and to, caching the transform in Initialize.
 */
using UnityEngine;

namespace ELSARIA
{
    public class UWTweenPosition : UWTweenBase {

        public Vector3 from = Vector3.zero;
        public Vector3 to = Vector3.one;

        Transform t;

        protected override void Initialize()
        {
            t = transform;
        }

        protected override void Apply(float ratio)
        {
            t.localPosition = Easing.Apply(from, to, ratio, easeType);
        }
    }
}
