/// <summary>
/// A feature placed at a position (GameConst.SHOW_*_POSITION) appears once that many businesses of
/// the current map are unlocked.
/// </summary>
public static class FeaturePosition
{
    public static bool Reached(int position)
    {
        int unlocked = 0;
        foreach (RuntimeProductData data in Singleton<InstanceManager>.Instance.ProductManager.ProductDatas)
        {
            if (!data.SaveData.locked)
            {
                unlocked++;
            }
        }
        return unlocked >= position;
    }
}
