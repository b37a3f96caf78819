/*
 * On Start, pops its GameObject in by scaling from zero to full size while fading alpha from 0 to
 * 1, reusing existing tween components or adding them.
 */
using UnityEngine;

namespace ThirdParty.TweenAnim
{
    public class BoomAnimation : MonoBehaviour
    {
        [SerializeField]
        private float _duration = 0.3f;

        void Start()
        {
            var scaler = GetComponent<TweenScale>();
            if (null == scaler)
            {
                scaler = gameObject.AddComponent<TweenScale>();
            }
            // Overshoot curve: scale reaches 1.2 at 80% of the time, then settles to 1; with the
            // default 0.3 s the peak comes at 0.24 s.
            var curce = new AnimationCurve(
                new Keyframe(0f, 0f, 0f,1f), 
                new Keyframe(0.8f, 1.2f,0f,0f), 
                new Keyframe(1f, 1f,0f,0f)
                );
            scaler.from = Vector3.zero;
            scaler.to = Vector3.one;
            scaler.duration = _duration;
            scaler.animationCurve = curce;
            scaler.PlayForward();

            var alpha = GetComponent<TweenAlpha>();
            if (null == alpha)
            {
                alpha = gameObject.AddComponent<TweenAlpha>();
            }
            alpha.from = 0f;
            alpha.to = 1f;
            alpha.duration = _duration;
            alpha.PlayForward();
        }
    }
}
