/*
 * Plays a list of tweens set up in the inspector (alpha, scale, rotation, position), each on its
 * own target GameObject. Play adds a fresh NGUI tweener per model, snaps the target to its start
 * value, sets timing and curve, and starts it. When a tweener finishes, the optional callback
 * registered for that model's index runs and the tweener destroys itself. Init, run from the
 * context menu, resets the models to a default duration and to curves from AnimCurveUtil.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WindowTweenAnim : MonoBehaviour
{
    [SerializeField] private List<WindowTweenModel> models;

    /// <summary>
    /// Tweeners started by the latest Play; cleared at the start of each Play.
    /// </summary>
    private List<UITweener> mUiTweeners = new List<UITweener>();

    /// <summary>
    /// Callbacks keyed by model index; Play reads them but never removes them, so they fire on
    /// every play.
    /// </summary>
    private Dictionary<int, Action> callbacks = new Dictionary<int, Action>();

    [SerializeField] private int _CallbackIndex = 0;

    public void Play()
    {
        mUiTweeners.Clear();

        // A model whose animType matches none of the cases below is skipped.
        for (int i = 0; i < models.Count; i++)
        {
            Action action = null;
            callbacks.TryGetValue(i, out action);
            switch (models[i].animType)
            {
                case TweenType.Alpha:
                    // A new component is added on every play; the finish handler in SetAnim
                    // destroys it, so finished tweens do not pile up.
                    var tweenA = models[i].tweenObj.AddComponent<TweenAlpha>();
                    SetAndPlayAnim(tweenA, models[i], action);
                    break;
                case TweenType.Scale:
                    var tweenS = models[i].tweenObj.AddComponent<TweenScale>();
                    SetAndPlayAnim(tweenS, models[i], action);
                    break;
                case TweenType.Rotate:
                    var tweenR = models[i].tweenObj.AddComponent<TweenRotation>();
                    SetAndPlayAnim(tweenR, models[i], action);
                    break;
                case TweenType.Position:
                    var tweenP = models[i].tweenObj.AddComponent<TweenPosition>();
                    SetAndPlayAnim(tweenP, models[i], action);
                    break;
            }
        }
    }

    public void SetAnimaCallBakcByIndex(int index, Action callback)
    {
        // Dictionary.Add throws if that index already has a callback.
        callbacks.Add(index, callback);
    }
    
    public void SetAnimCallback(Action callback)
    {
        // Uses the serialized _CallbackIndex, so the inspector decides which model's finish
        // triggers this callback.
        callbacks.Add(_CallbackIndex, callback);
    }

    private void SetAndPlayAnim(TweenScale tween, WindowTweenModel model, Action callback = null)
    {
        // The two-component scales keep z at 1; a zero z scale would flatten the object.
        model.tweenObj.transform.localScale = new Vector3(model.scaleFrom.x, model.scaleFrom.y, 1f);
        SetAnim(tween, model, callback);
        tween.from = new Vector3(model.scaleFrom.x, model.scaleFrom.y, 1f);
        tween.to = new Vector3(model.scaleTo.x, model.scaleTo.y, 1f);
        tween.PlayForward();
    }

    private void SetAndPlayAnim(TweenAlpha tween, WindowTweenModel model, Action callback = null)
    {
        // Applying the start alpha now keeps the widget from showing its final alpha during
        // startDelay.
        var widget = model.tweenObj.GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = model.alphaFrom;
        }
        SetAnim(tween, model, callback);
        tween.from = model.alphaFrom;
        tween.to = model.alphaTo;
        tween.PlayForward();
    }

    private void SetAndPlayAnim(TweenPosition tween, WindowTweenModel model, Action callback = null)
    {
        model.tweenObj.transform.localPosition = model.positionFrom;
        SetAnim(tween, model, callback);
        tween.from = model.positionFrom;
        tween.to = model.positionTo;
        tween.PlayForward();
    }

    private void SetAndPlayAnim(TweenRotation tween, WindowTweenModel model, Action callback = null)
    {
        // Euler angles from rotateFrom set the start rotation before any delay.
        model.tweenObj.transform.localRotation = Quaternion.Euler(model.rotateFrom);
        SetAnim(tween, model, callback);
        tween.from = model.rotateFrom;
        tween.to = model.rotateTo;
        tween.PlayForward();
    }

    private void SetAnim(UITweener tween, WindowTweenModel model, Action callback = null)
    {
        tween.duration = model.duration;
        tween.delay = model.startDelay;
        tween.animationCurve = model.curve;
        // Disabled so the tweener does not run before its setup is complete; PlayForward then
        // starts it.
        tween.enabled = false;
        // The one-shot finish handler runs the callback, then removes the tweener component.
        EventDelegate.Add(tween.onFinished, () =>
        {
            if(callback != null)
                callback();
            Destroy(tween);
        }, true);
        mUiTweeners.Add(tween);

    }

    [ContextMenu("初始化设置")]
    public void Init()
    {
        // Overwrites duration with 0.3 and, for alpha and scale models, the curve and the end
        // value.
        for (int i = 0; i < models.Count; i++)
        {
            models[i].Init();
        }
    }
}


/// <summary>
/// One tween's settings; WindowTweenAnim reads only the fields that match animType.
/// </summary>
[Serializable]
public class WindowTweenModel
{
    public GameObject tweenObj;
    public TweenType animType;
    public float startDelay;
    public float duration;
    public AnimationCurve curve;
    public float alphaFrom;
    public float alphaTo = 1;
    [ScaleAnimVector2(0, 0)] public Vector2 scaleFrom = new Vector2(0, 0);
    [ScaleAnimVector2(1, 1)] public Vector2 scaleTo = new Vector2(1, 1);
    [AnimVector3(0, 0, 0)] public Vector3 rotateFrom = new Vector3(0, 0, 0);
    [AnimVector3(0, 0, 0)] public Vector3 rotateTo = new Vector3(0, 0, 0);
    [AnimVector3(0, 0, 0)] public Vector3 positionFrom = new Vector3(0, 0, 0);
    [AnimVector3(0, 0, 0)] public Vector3 positionTo = new Vector3(0, 0, 0);

    public void Init()
    {
        duration = 0.3f;
        switch (animType)
        {
            case TweenType.Alpha:
                // Alpha models get the Line curve and scale models the Bomb curve; rotation and
                // position models keep their existing curve.
                curve = Singleton<AnimCurveUtil>.Instance.GetAnimCurveByName(AnimCurveType.Line);
                alphaTo = 1f;
                break;
            case TweenType.Scale:
                curve = AnimCurveUtil.Instance.GetAnimCurveByName(AnimCurveType.Bomb);
                scaleTo = new Vector2(1, 1);
                break;
        }
    }
}
