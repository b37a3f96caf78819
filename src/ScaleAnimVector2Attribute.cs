/*
 * Field attribute holding two default floats, used on the scale vectors of WindowTweenModel.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Field)]
public class ScaleAnimVector2Attribute : PropertyAttribute
{
    public float x;
    public float y;

    public ScaleAnimVector2Attribute(float _x,float _y)
    {
        this.x = _x;
        this.y = _y;
    }
}
