/*
 * Starts two endless yoyo tweens, each moving a cube by (-2, 2, 0) relative over 1 s, one through
 * DOMove and one through the generic DOTween.To getter and setter.
 */
using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour {

    public Transform cubeA, cubeB;

    void Start()
    {
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
        cubeA.DOMove(new Vector3(-2, 2, 0), 1)
        .SetRelative()
        .SetLoops(-1, LoopType.Yoyo);


        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1)
        .SetRelative()
		.SetLoops(-1, LoopType.Yoyo);
    }
}
