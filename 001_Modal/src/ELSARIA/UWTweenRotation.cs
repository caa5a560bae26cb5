/*
 * Tweens local rotation by easing Euler angles between from and to, then converting the result to
 * a rotation each frame.
 */
using UnityEngine;

namespace ELSARIA
{
    public class UWTweenRotation : UWTweenBase
    {
        public Vector3 from;
        public Vector3 to;

        Transform t;

        protected override void Initialize()
        {
            t = transform;
        }

        protected override void Apply(float ratio)
        {
            Vector3 eulerAngles = Easing.Apply(from, to, ratio, easeType);
            t.localRotation = Quaternion.Euler(eulerAngles);
        }
    }
}
