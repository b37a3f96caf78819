/*
 * Chains DOTween tweens on target: a move to Y 2 with a rotation, then a Y scale to 0.2, while a
 * relative X move spans the whole 2 s, looping four times as a yoyo.
 */
using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour {

    public Transform target;

    void Start()
    {
        Sequence mySequence = DOTween.Sequence();

        mySequence.Append(target.DOMoveY(2, 1));
        mySequence.Join(target.DORotate(new Vector3(0, 135, 0), 1));
        mySequence.Append(target.DOScaleY(0.2f, 1));
        mySequence.Insert(0f, target.DOMoveX(4, mySequence.Duration(), false).SetRelative());

        mySequence.SetLoops(4, LoopType.Yoyo);
    }
}
