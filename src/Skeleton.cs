/*
 * Builds a character from body, head and leg sprites, placing the neck and leg bones from the
 * cloth model found by the body sprite name. SetSkeleton can shift the body so the figure is
 * positioned by its feet. SetSkeletonBaseHead shifts the body relative to the neck and an area
 * height, and hides the eye for heads listed in noEyeHead. Both methods return without changes
 * when no cloth model matches the body name, and the eye helpers do nothing when _eye is
 * unassigned.
 */
using Jalsarix;
using UnityEngine;

public class Skeleton : PinItemViewBase
{
    #region 属性
    [SerializeField] private Transform _neckTrans;

    [SerializeField] private Transform _legBoneTrans;

    [SerializeField] private UISprite _bodySprite;

    [SerializeField] private UISprite _headSprite;

    [SerializeField] private UISprite _legSprite;

    [SerializeField] private Transform _eye;
    private string _bodySpriteName;

    private string _headSpriteName;

    private string _legSpriteName;

    /// <summary>
    /// Head-name prefixes that get no separate eye; they are matched with StartsWith, so
    /// "Game_Head2" also counts.
    /// </summary>
    private string[] noEyeHead =
    {
        "Game_Head"
    };
    #endregion
    
    #region 生命周期
    protected override void OnItemDestroy()
    {

    }

    protected override void OnItemStart()
    {

    }
    #endregion
    
    public void SetSkeleton(string body,string head, string leg, bool isBaseFoot = false)
    {
        var clothModel = Singleton<InstanceManager>.Instance.SuitManager.GetClothModelByBodyName(body);
        if (clothModel == null)
        {
            return;
        }

        // Bone positions come from the cloth model, so the head and legs follow each body's
        // layout.
        _neckTrans.localPosition = new Vector3(clothModel.head_pos_x, clothModel.head_pos_y, 0);
        _legBoneTrans.localPosition = new Vector3(clothModel.leg_pos_x, clothModel.leg_pos_y, 0);

        _bodySprite.spriteName = body;
        _bodySprite.MakePixelPerfect();

        _headSprite.spriteName = head;
        _headSprite.MakePixelPerfect();

        // MakePixelPerfect sizes the sprite to its new image, so the leg height read below belongs
        // to the new leg.
        _legSprite.spriteName = leg;
        _legSprite.MakePixelPerfect();

        _bodySpriteName = body;
        _headSpriteName = head;
        _legSpriteName = leg;

        // For example, a leg bone at (0,-40) and a leg height of 30 give an offset of (0,-70),
        // which moves the body to (0,70).
        if (isBaseFoot)
        {
            var offsetY = _legBoneTrans.localPosition - new Vector3(0, _legSprite.height);
            _bodySprite.transform.localPosition = -offsetY;
        }
    }

    public void SetSkeletonBaseHead(string body, string head, string leg, float areaHeight)
    {
        var clothModel = Singleton<InstanceManager>.Instance.SuitManager.GetClothModelByBodyName(body);
        if (clothModel == null)
        {
            return;
        }

        _neckTrans.localPosition = new Vector3(clothModel.head_pos_x, clothModel.head_pos_y, 0);
        _legBoneTrans.localPosition = new Vector3(clothModel.leg_pos_x, clothModel.leg_pos_y, 0);

        _bodySprite.spriteName = body;
        _bodySprite.MakePixelPerfect();

        _headSprite.spriteName = head;
        _headSprite.MakePixelPerfect();

        _legSprite.spriteName = leg;
        _legSprite.MakePixelPerfect();

        _bodySpriteName = body;
        _headSpriteName = head;
        _legSpriteName = leg;

        // For example, a neck at (20,100) with areaHeight 50 gives an offset of (10,135), which
        // moves the body to (-10,-135).
        var offsetY = _neckTrans.localPosition - new Vector3(10f, 15f, 0) + new Vector3(0, areaHeight, 0);
        _bodySprite.transform.localPosition = -offsetY;

        var showEye = true;
        for (int i = 0, length = noEyeHead.Length; i < length; ++i)
        {
            if (head.StartsWith(noEyeHead[i]))
            {
                showEye = false;
                break;
            }
        }
        RefresEyeActive(showEye);
    }

    public void RefresEyeActive(bool active)
    {
        if (_eye == null)
        {
            return;
        }
        _eye.gameObject.SetActive(active);
    }
    
    public void RefreshEyePos(Vector3 eyeOffset)
    {
        if (_eye == null)
        {
            return;
        }
        _eye.localPosition = eyeOffset;
    }

    /// <summary>
    /// The scale is given in percent, so 150 becomes 1.5.
    /// </summary>
    private void RefreshPlayEyeScale(int xScale, int yScale)
    {
        if (_eye == null)
        {
            return;
        }
        _eye.localScale = new Vector2(xScale * 1.0f / 100.0f, yScale * 1.0f / 100.0f);
    }
}
