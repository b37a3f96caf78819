using UnityEngine;

/// <summary>
/// The battery on the double cash button: its fill shows the share of a day of boost still left.
/// </summary>
public class BatteryController : MonoBehaviour
{
    [SerializeField]
    private UISprite _Fill;

    public void SetPercent(float percent)
    {
        _Fill.fillAmount = percent;
    }
}
