/*
 * Loads the curve asset once from Resources and hands out curves by name. It also presets NGUI
 * scale and alpha tweens with the Bomb and Line curves, leaving them disabled so the caller
 * decides when they start.
 */
using UnityEngine;

public class AnimCurveType
{
    public static string Bomb = "Bomb";
    public static string Line = "Line";
    public static string Spin = "Spin";
}

public class AnimCurveUtil : Singleton<AnimCurveUtil>
{
    private const string AnimCurvesPath = "Config/AnimaCurves";
    private AnimCurveConfig _AnimCurves;

    public AnimCurveConfig AnimCurves
    {
        get
        {
            // Loaded on first access and cached; if the asset is missing, Resources.Load gives
            // null and the load is tried again on every access.
            if (_AnimCurves == null)
            {
                _AnimCurves = Resources.Load<AnimCurveConfig>(AnimCurvesPath);
            }
            return _AnimCurves;
        }
    }


    public AnimationCurve GetAnimCurveByName(string name)
    {
        foreach (var anim in AnimCurves.anims)
        {
            // Linear scan: with duplicate names the first entry wins, and an unknown name returns
            // null.
            if (anim.animCurveName == name)
            {
                return anim.curve;
            }
        }
        return null;
    }

    public void SetBombScaleAnim(TweenScale tween, float duration, float delay = 0f)
    {
        tween.duration = duration;
        tween.delay = delay;
        tween.animationCurve = GetAnimCurveByName(AnimCurveType.Bomb);
        tween.from = new Vector3(0f, 0f, 1f);
        tween.to = new Vector3(1f, 1f, 1f);
        tween.enabled = false;
    }

    public void SetLineAlphaAnim(TweenAlpha tween, float duration, float delay = 0f)
    {
        tween.duration = duration;
        tween.from = 0f;
        tween.to = 1f;
        tween.animationCurve = GetAnimCurveByName(AnimCurveType.Line);
        tween.delay = delay;
        tween.enabled = false;
    }
}
