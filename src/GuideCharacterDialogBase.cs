/*
 * Drives guide-character dialog boxes. The abstract base sets the text with language-dependent
 * line spacing, moves the container, shows or hides the whole object and replays the mouth sprite.
 * Each subclass supplies its own enter animation through an Animator that it fetches lazily.
 */
using UnityEngine;
using Jalsarix;

public abstract class GuideCharacterDialogBase : MonoBehaviour
{
    [SerializeField]
    private GameObject CharacterRoot;
    [SerializeField]
    private SequenceSprite CharacterMouthSequenceSprite;
    [SerializeField]
    private UILabel DialogUILabel;
    [SerializeField]
    private Transform Container;

    public abstract void PlayEnterAnimation();
    public abstract void PlayExitAnimation();

    private void Awake()
    {
    }

    public virtual void SetDialogText(string text)
    {
        if (DialogUILabel != null)
        {
            DialogUILabel.text = text;

            // English text gets a line spacing of -20, so its lines sit closer together; every
            // other language uses 0.
            DialogUILabel.spacingY = Logic.Localization.LocalizationManager.Instance.CurLanguage == Logic.Localization.LanguageEnum.EN? -20 : 0;
        }
    }

    
    public void SetContainerPos(Vector3 pos)
    {
        if (Container != null)
        {
            Container.position = pos;
        }
    }

    public void HideDialog()
    {
        gameObject.SetActive(false);
    }

    public void ShowDialog()
    {
        gameObject.SetActive(true);
    }

    public void PlayMouthAnim()
    {
        if (CharacterMouthSequenceSprite != null)
        {
            // Guarded so that dialogs without a mouth sprite still accept the call.
            CharacterMouthSequenceSprite.RePlayOnce();
        }
    }
}

public class GuideCharacterDialogNormal : GuideCharacterDialogBase
{
    private Animator moveAnim;
    public string AnimationStateName = string.Empty;

    public override void PlayEnterAnimation()
    {
        // The Animator is fetched once and cached; without one on this object, the enter animation
        // does nothing.
        if (this.moveAnim == null)
        {
            this.moveAnim = this.gameObject.GetComponent<Animator>();
        }

        if (this.moveAnim == null)
        {
            return;
        }

        this.moveAnim.enabled = true;
        // Plays the state named in the inspector field.
        this.moveAnim.Play(AnimationStateName);
    }

    public override void PlayExitAnimation()
    {
    }
}

public class GuideCharacterDialogCenter : GuideCharacterDialogBase
{
    private Animator enterAnimator;
    public string AnimationStateName = string.Empty;

    public override void PlayEnterAnimation()
    {
        if (this.enterAnimator == null)
        {
            this.enterAnimator = this.gameObject.GetComponent<Animator>();
        }

        if (this.enterAnimator == null)
        {
            return;
        }

        // Only enables the Animator; no state is played by name, so AnimationStateName is not read
        // here.
        this.enterAnimator.enabled = true;
    }

    public override void PlayExitAnimation()
    {
       
    }
}
