using UnityEngine;
using Jalsarix;

/// <summary>
/// The main screen. Its children carry the top bar (MainTopView, MainTopStars), the activity column
/// (MainActivityFactory) and the bottom bar (MainBottomView), which run by themselves; the window
/// itself makes one business row per product of the current map, under Products/Scroll View/Table.
/// </summary>
public class MainView : PinWindowBase
{
    private const string PRODUCTS = "Products";
    private const string PRODUCT_TABLE = "Scroll View/Table";

    [SerializeField]
    private GameObject _ProductItemPrefab;

    protected override void InitWindow(BaseWindowContextData baseWindowContextData)
    {
        StartCoroutine(InitProducts());
    }

    /// <summary>
    /// The rows come a frame after the window, once the bottom bar listens for the poultry farm's
    /// lock state (82) that its row sends.
    /// </summary>
    private System.Collections.IEnumerator InitProducts()
    {
        yield return null;
        Transform table = allObjects[PRODUCTS].transform.Find(PRODUCT_TABLE);
        foreach (RuntimeProductData productData in Singleton<InstanceManager>.Instance.ProductManager.ProductDatas)
        {
            GameObject item = NGUITools.AddChild(table.gameObject, _ProductItemPrefab);
            // Rows are named after their product id, in table order.
            item.name = productData.DataConfig.id;
            item.GetComponent<ProductItemView>().Init(productData);
        }
        table.GetComponent<UITable>().Reposition();
    }

    protected override void OnDestroyWindow()
    {
    }
}
