/*
 * Turns a stored DailyBuyModel into the smaller set of values a daily-offer view reads. Convert
 * copies the product id, price, discount and original price, and maps rate to multipyCount and
 * diamond to diamondCount. InnerItemModel wraps one reward line with a count, a type and sprite
 * data exposed through read-only properties.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Jalsarix;
using PT.Widgets;

public class DailyBuyViewModel
{
    public string productID;
    public string price;

    public string discount;
    public string primePrice;

    public int multipyCount;
    public int diamondCount;

    public List<InnerItemModel> innerItems;

    public int instantCashDayCount;

    public int incomeBoostRate;

    public bool hasSunglasses;
    public bool hasTwtBird;


    public DailyBuyViewModel()
    {
    }

    /// <summary>
    /// Fields Convert does not copy keep their defaults: innerItems stays null, instantCashDayCount
    /// and incomeBoostRate stay 0, and both has-flags stay false.
    /// </summary>
    public static DailyBuyViewModel Convert(DailyBuyModel dailyOffer)
    {
        DailyBuyViewModel viewModel = new DailyBuyViewModel();
        viewModel.productID = dailyOffer.productID;
        viewModel.price = dailyOffer.price;
        viewModel.multipyCount = dailyOffer.rate;
        viewModel.diamondCount = dailyOffer.diamond;

        viewModel.discount = dailyOffer.discount;
        viewModel.primePrice = dailyOffer.primePrice;

        return viewModel;
    }

    public class InnerItemModel
    {
        int count;
        int type;

        UIAtlas atlas;
        string spriteName;
        int spriteWidth;
        int spriteHeight;

        public InnerItemModel()
        {
        }

        public string Describe
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Only a day value of exactly 1 gets the singular form, so 1 gives "Skip 1 day" while 0 or
        /// 3 give "Skip 0 days" and "Skip 3 days".
        /// </summary>
        string GetDesTimeStr(int day)
        {
            string str = string.Empty;

            if (day == 1)
            {
                str = string.Format("Skip {0} day", day);
            }
            else
            {
                str = string.Format("Skip {0} days", day);
            }

            return str;
        }

        /// <summary>
        /// Count and Type are plain read-write wrappers over the private fields with no range
        /// checks.
        /// </summary>
        public int Count
        {
            get
            {
                return count;
            }

            set
            {
                count = value;
            }
        }

        public int Type
        {
            get
            {
                return type;
            }

            set
            {
                type = value;
            }
        }

        public UIAtlas Atlas
        {
            get
            {
                return atlas;
            }
        }

        public string SpriteName
        {
            get
            {
                return spriteName;
            }
        }

        public int SpriteWidth
        {
            get
            {
                return spriteWidth;
            }
        }

        public int SpriteHeight
        {
            get
            {
                return spriteHeight;
            }
        }
    }
}
