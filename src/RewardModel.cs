//奖励类，store reward
using System;
using Jalsarix.Network;

public class RewardModel
{
    //类型
    //0为金币
    //1为钻石
    //2为转盘
    //3为底部道具
    //4为减弱一个格子
    //7增加阅读器
    //9为 设定充能器时间为0
    //10为 增加第一种宝盒
    //11为 增加第二种宝盒
    //13为了奖励0.5美金
    //14为增加打靶机时间
    //15为增加充能器时间 
    //18 为增加体力
    //20 走路电力
    //21 纯文字提示
    //24 宝箱1随机范围
    //25 宝箱2随机范围
    //26 活动弹窗索引
    //27 活动钻石
    //28 奖励action
    public int type;
    public double number;
    /// <summary>
    /// Extra data for types that need more than a number; null for plain amounts.
    /// </summary>
    public Object param;//特殊类型需要存储的信息

    public RewardModel(int _type, double _num, Object _param = null)
    {
        this.type = _type;
        this.number = _num;
        this.param = _param;
    }
}

//Dialer     //100 小陀螺
//Wear       //200 头饰
