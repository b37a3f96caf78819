using UnityEngine;

/// <summary>
/// Builds the cash upgrade list and slides its table in from the left or out to the left.
/// </summary>
public class UpgradePanelView
{
    UITable _UIGrid;
    UIScrollView uiScrollview;

    GameObject childPrefab;

    TweenPosition moveTween;
    Vector3 enterPos = Vector3.zero;
    Vector3 outPos = Vector3.zero;

    public UpgradePanelView(UITable uiGrid, UIScrollView uiScrollview, GameObject childPrefab)
    {
        _UIGrid = uiGrid;
        this.uiScrollview = uiScrollview;
        this.childPrefab = childPrefab;
        moveTween = uiGrid.GetComponent<TweenPosition>();
        // The table's position when the panel is made is where it shows; it leaves 1080 units to
        // the left, the side away from the angel list.
        enterPos = uiGrid.transform.localPosition;
        outPos = new Vector3(-1080, enterPos.y, 0);
    }

    /// <summary>
    /// Rebuilds every item from the manager's list. With animation the list scrolls back to the
    /// top and slides in; without, it keeps its scroll offset inside the new bounds.
    /// </summary>
    public void ShowUpgradePanel(bool withAnim = true)
    {
        NGUITools.DestroyChildren(_UIGrid.transform);
        foreach (var upgrade in Singleton<InstanceManager>.Instance.ProductUpgradeManager.GetShowUpgradeViewList())
        {
            GameObject go = NGUITools.AddChild(_UIGrid.gameObject, childPrefab);
            go.name = upgrade.id.ToString();
            go.GetComponent<UpgradeItemView>().Init(upgrade);
        }
        _UIGrid.Reposition();
        if (withAnim)
        {
            uiScrollview.ResetPosition();
            PlayMoveTween(outPos, enterPos);
        }
        else
        {
            uiScrollview.RestrictWithinBounds(true);
        }
    }

    public void HideUpgradePanel()
    {
        PlayMoveTween(enterPos, outPos);
    }

    /// <summary>
    /// Without a TweenPosition on the table, show and hide do not move it.
    /// </summary>
    void PlayMoveTween(Vector3 from, Vector3 to)
    {
        if (moveTween == null)
        {
            return;
        }
        moveTween.ResetToBeginning();
        moveTween.from = from;
        moveTween.to = to;
        moveTween.PlayForward();
    }
}
