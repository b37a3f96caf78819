/*
 * Daily task counting only 11u notifications whose param[0] matches needProductId, adding
 * param[1], with a description that names that product.
 */
using System.Collections.Generic;
using Jalsarix;

public class ProductExpandTask : DailyTaskBase
{
    protected override void Init()
    {
		int npid = 1;
        // TryParse sets npid to 0 on failure, so a non-numeric id fails the range check and
        // describe stays unset; "3" uses productConfigs[2].
        int.TryParse(curConfig.needProductId, out npid);
        IList<ProductDataConfig> productConfigs = InstanceManager.Instance.CSVModelManager.ProductDataConfigs;
        if (npid >= 1 && npid <= productConfigs.Count) {
            describe = string.Format (curConfig.des, productConfigs[npid - 1].name, curConfig.needNumber);
        }
           
    }

    protected override List<uint> AddNotify()
    {
        notifyList.Add(11u);
        return notifyList;
    }

    protected override void HandleNoti(Notification notification)
    {
        if(notification.name == 11u &&
           notification.param[0].ToString() == this.curConfig.needProductId
        )
        {
            curProgress +=(int)notification.param[1];
        }
    }
}
