/// <summary>
/// Kinds of reward shown by TaskRewardView; the values are TaskManager's TYPE_ constants.
/// </summary>
public enum RewardType
{
    INCOME = TaskManager.TYPE_GOLD,               //收益
    EXPRESS = TaskManager.TYPE_CASH_EXPRESS,      //快递
    PROP = TaskManager.TYPE_INSTANT_MONEY,        //道具
    GILD = TaskManager.TYPE_GILD_CURRENY,         //金箔
    ACHIEVEMENT = TaskManager.TYPE_BOX_ACHIEMENT, //成就
    EQUIPMENT = TaskManager.TYPE_SUIT,            //装备礼包
    MAP_STAR = TaskManager.TYPE_MAPSTAR,          //地图星星
}
