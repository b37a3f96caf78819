/*
 * Plays a window's open and close animation on the _WindowAnimation child. If a WindowTweenAnim
 * sits on the same GameObject, opening uses it instead. Otherwise the child is pre-shrunk in Start
 * and, on the first Update, scaled up with an overshoot while it fades in. QuitAnimation reverses
 * those tweens and runs a callback when the scale tween ends, or fades this GameObject out if the
 * child has no tweens.
 */
using UnityEngine;

namespace ThirdParty.TweenAnim
{
    public class WindowAnimController : MonoBehaviour
    {
        const float WINDOW_ANIMATION_DURATION = 0.2f;
        const float WINDOW_CLOSE_DEFALUT_DURATION = 0.08f;
        
        [HideInInspector]
        public GameObject _WindowAnimation;

        public EventDelegate.Callback OnEnterAnimationEnd;

        /// <summary>
        /// Set on the first Update so EnterAnimation runs once per component; Start has already run
        /// by then, so the pre-shrink is in place.
        /// </summary>
        private bool _windowZoomIn;

        void Update()
        {
            if (!_windowZoomIn)
            {
                _windowZoomIn = true;
                EnterAnimation();
            }
        }

        void Start()
        {
            var anim = GetComponent<WindowTweenAnim>();
            if (null == anim && null != _WindowAnimation)
            {
                // Shrinks the child to 10% before the first frame so it is not seen at full size
                // before the enter tween starts.
                _WindowAnimation.transform.localScale = Vector2.one*0.1f;
            }
        }

        public void QuitAnimation(EventDelegate.Callback callback)
        {
            // Without a child the callback is never invoked.
            if (null == _WindowAnimation)
            {
                return;
            }

            bool playAnim = false;
            var alpha = _WindowAnimation.GetComponent<TweenAlpha>();

            if (alpha)
            {
                playAnim = true;
                alpha.PlayReverse();
            }

            var scale = _WindowAnimation.GetComponent<TweenScale>();
            if (scale)
            {
                playAnim = true;
                scale.PlayReverse();
                // Clearing drops earlier handlers, including OnEnterAnimationEnd, so reversing
                // does not fire the enter callback; the close callback is added as one-shot.
                scale.onFinished.Clear();
                EventDelegate.Add(scale.onFinished, callback, true);
            }
            if (!playAnim)
            {
                // Fallback fade of this GameObject itself over 0.08 s, with the callback run when
                // it ends.
                var overlayAlpha = gameObject.AddComponent<TweenAlpha>();
                overlayAlpha.from = 1f;
                overlayAlpha.to = 0;
                overlayAlpha.duration = WINDOW_CLOSE_DEFALUT_DURATION;
                EventDelegate.Add(overlayAlpha.onFinished, callback, true);
                overlayAlpha.PlayForward();
            }
        }

        void EnterAnimation()
        {
            var anim = GetComponent<WindowTweenAnim>();

            if (anim)
            {
                anim.Play();
            }
            else
            {
                if (_WindowAnimation != null)
                {

                    TweenScale scale = null;
                    if (_WindowAnimation.GetComponent<TweenScale>() == null)
                    {
                        scale = _WindowAnimation.AddComponent<TweenScale>();
                    }
                    else
                    {
                        scale = _WindowAnimation.GetComponent<TweenScale>();
                    }
                    // Peaks at scale 1.2 at 0.16 s of the 0.2 s run, then settles to 1.
                    var curce = new AnimationCurve(
                        new Keyframe(0f, 0f,0f,1f), 
                        new Keyframe(0.8f, 1.2f,0f,0f), 
                        new Keyframe(1f, 1f,0f,0f)
                    );
                    
                    var from = new Vector3(0.01f, 0.01f, 0);
                    var to = Vector3.one;
                    scale.from = from;
                    scale.to = to;
                    scale.duration = WINDOW_ANIMATION_DURATION;
                    scale.animationCurve = curce;
                    scale.AddOnFinished(OnEnterAnimationEnd);
                    scale.PlayForward();

                    // alpha
                    TweenAlpha tween = null;
                    if (_WindowAnimation.GetComponent<TweenAlpha>() == null)
                    {
                        tween = _WindowAnimation.AddComponent<TweenAlpha>();
                    }
                    else
                    {
                        tween = _WindowAnimation.GetComponent<TweenAlpha>();
                    }
                    tween.from = 0f;
                    tween.to = 1f;
                    tween.duration = WINDOW_ANIMATION_DURATION;
                    tween.PlayForward();
                }
            }
        }
    }
}
