/*
 * Fades a UI Image's alpha from the from value to the to value on the shared tween timeline,
 * keeping the image's own RGB.
 */
using UnityEngine;

namespace ELSARIA
{
    [RequireComponent(typeof(UnityEngine.UI.Image))]
    public class UWTweenAlpha : UWTweenBase
    {
        public float from;
        public float to = 1;
        Color begin = Color.clear;
        Color end = Color.white;

        UnityEngine.UI.Image image;

        /// <summary>
        /// The color is captured once here, so RGB changes made to the image later are overwritten
        /// by each Apply.
        /// </summary>
        protected override void Initialize()
        {
            image = GetComponent<UnityEngine.UI.Image>();
            begin = image.color;
            end = begin;
            begin.a = from;
            end.a = to;
        }

        protected override void Apply(float ratio)
        {
            image.color = Easing.Apply(begin, end, ratio, easeType);
        }
    }
}
