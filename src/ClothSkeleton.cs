/*
 * Character body view built from three sprites, body, head and legs, whose names come from a
 * SuitSeriesViewModel. Init must run before Start, because OnItemStart calls InitCloth, which
 * finds the child nodes and applies the stored names at native size. InitCloth then positions the
 * neck and leg bones from the ClothModel that SuitManager returns for the body sprite.
 */
using UnityEngine;
using Jalsarix;
/// <summary>
/// 骨架，角色的身体部分=骨架+头部+服装
/// </summary>
public class ClothSkeleton : PinItemViewBase
{
    private Transform _neckTrans;       // 脖子部位，影响头的位置
    private Transform _legBoneTrans;    // 脚上的骨头，影响脚的位置

    private UISprite _bodySprite;       // 身体
    private UISprite _headSprite;       // 头部
    private UISprite _legSprite;        // 脚部

    private string _bodySpriteName;
    private string _headSpriteName;
    private string _legSpriteName;

    protected override void OnItemDestroy()
    {

    }

    protected override void OnItemStart()
    {
        InitCloth();
    }

    public void Init(SuitSeriesViewModel suitSeriesViewModel)
    {
        _bodySpriteName = suitSeriesViewModel.sprite_body;
        _headSpriteName = suitSeriesViewModel.sprite_hat;
        _legSpriteName = suitSeriesViewModel.sprite_feet;
    }

    private void InitCloth()
    {
        _neckTrans = transform.Find("Body/Neck");
        _legBoneTrans = transform.Find("Body/LegBone");

        // Expects Body, Body/Neck/Head and Body/LegBone/Leg under this transform; a missing node
        // makes the GetComponent call throw.
        _bodySprite = transform.Find("Body").GetComponent<UISprite>();
        _headSprite = _neckTrans.Find("Head").GetComponent<UISprite>();
        _legSprite = _legBoneTrans.Find("Leg").GetComponent<UISprite>();

        _bodySprite.spriteName = _bodySpriteName;
        _bodySprite.MakePixelPerfect();
        _headSprite.spriteName = _headSpriteName;
        _headSprite.MakePixelPerfect();
        _legSprite.spriteName = _legSpriteName;
        _legSprite.MakePixelPerfect();

        SetSkeletonPos(Singleton<InstanceManager>.Instance.SuitManager.GetClothModelByBodyName(_bodySpriteName));
    }

    /// <summary>
    /// 设置身体骨骼位置（影响头和脚）
    /// </summary>
    public void SetSkeletonPos(ClothModel model)
    {
        // A null model leaves both bones where they already are.
        if(model == null)
        {
            return;
        }
        // Offsets are local to Body, with z fixed at 0.
        _neckTrans.localPosition = new Vector3(model.head_pos_x, model.head_pos_y, 0);
        _legBoneTrans.localPosition = new Vector3(model.leg_pos_x, model.leg_pos_y,0);
    }
}
