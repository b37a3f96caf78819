/*
 * Asset holding named animation curves; AnimCurveUtil loads it and returns the first curve whose
 * name matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AnimCurveItem
{
	public string animCurveName;
	public AnimationCurve curve;
}

[CreateAssetMenu(menuName = "Anim/AnimCurveConfig")]
public class AnimCurveConfig : ScriptableObject
{
	[SerializeField]
	public List<AnimCurveItem> anims;


}
