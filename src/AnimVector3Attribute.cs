/*
 * Field attribute carrying three default floats, applied to the rotation and position vectors of
 * WindowTweenModel.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Field)]
public class AnimVector3Attribute : PropertyAttribute {
    float x;
    float y;
    float z;

    public AnimVector3Attribute(float _x,float _y,float _z)
    {
        this.x = _x;
        this.y = _y;
        this.z = _z;
    }
}
