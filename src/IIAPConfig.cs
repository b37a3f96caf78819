/*
 * Abstract IAP configuration listing subscription ids and mapping consumable product ids to string
 * values.
 */
using System.Collections.Generic;

public abstract class IIAPConfig
{
    public abstract List<string> SubscriptionItems { get; }
    public abstract Dictionary<string, string> ConsumableItems { get; }
    public IIAPConfig(string iapConfig)
    {
    }

}
