/*
 * Holds one daily special offer as plain serializable fields. The constructor copies a DailyOffer
 * from the remote config field by field, renaming its snake_case fields, and marks the offer as
 * not yet bought.
 */
using System;

[Serializable]
public class DailyBuyModel
{
    public string productID;
    public int rate;                //金币倍率

    public int diamond;                //钻石
    public int instantCashDay;     //天数

    public int incomeBoostRate;   //倍率
    public int sunglasses;         //眼镜天数
    public int twtBird;            //天数
    public string price;

    public int diamondBonus;           //五天赠送的钻石
    public int cashBonus;              //五天赠送的cashExpress

    public bool isBuy;
    public long buyTime;
    /// <summary>
    /// Neither constructor sets activeTime, so it stays 0 until other code assigns it.
    /// </summary>
    public long activeTime; //转到主界面才开始计时的时间

    //新的属性
    public string discount;
    public string primePrice;

    //OrderID是唯一的，在定制化时，需要用该id来生成不同的商品id
    public int OrderID;

    public DailyBuyModel()
    {
    }

    /// <summary>
    /// Copies every offer field from remoteModel; a null remoteModel throws NullReferenceException
    /// on the first read.
    /// </summary>
    public DailyBuyModel(DailyOffer remoteModel)
    {
        productID = remoteModel.product_id;
        rate = remoteModel.rate_value;
        diamond = remoteModel.diamond;
        instantCashDay = remoteModel.instant_cash;
        incomeBoostRate = remoteModel.income_boost;
        sunglasses = remoteModel.sunglasses;
        twtBird = remoteModel.twt_bird;
        price = remoteModel.price;
        diamondBonus = remoteModel.reward_diamonds;
        cashBonus = remoteModel.reward_cash;
        discount = remoteModel.discount;
        primePrice = remoteModel.prime_price;
        OrderID = remoteModel.order_id;

        //每日特价购买肯定为false
        isBuy = false;
        buyTime = 0;
    }
}
