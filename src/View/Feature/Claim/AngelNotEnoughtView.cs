/*
 * Shows a guide toast with the localized "Guide:1066" text over an animation. The close button
 * closes the window only once the animation has finished; before that, it speeds playback up
 * fivefold.
 */
using Logic.Localization;
using Jalsarix;
using UnityEngine;

namespace View.Feature.Claim
{
    public class AngelNotEnoughtView : PinWindowBase
    {
        [SerializeField] private GuideCharacterDialogNormal guideDialogue;
        [SerializeField] private GameObject close;
        [SerializeField] private UILabel toast;
        [SerializeField] private Animator animator;

        bool IsAnimationEnd(Animator animator)
        {
            // A normalizedTime of 1 or more means the current state on layer 0 has played through
            // at least once.
            return animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1;
        }
        
        protected override void InitWindow(BaseWindowContextData baseWindowContextData)
        {
            UIEventListener.Get(close).onClick = OnCloseClicked;
            // The speed is reset to 1 because an earlier close click may have raised it to 5.
            animator.speed = 1.0f;
            
            toast.text = MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue("Guide:1066");
        }

        protected override void OnDestroyWindow()
        {
        }

        private void OnCloseClicked(GameObject go)
        {
            if (IsAnimationEnd(animator))
            {
                GameUIUtils.OnCloseWindow(_WindowID);
            }
            else
            {
                animator.speed = 5.0f;
            }
        }
    }
}
