/*
 * Manages the angel upgrade list inside the upgrade window. It rebuilds the list items from the
 * angel show list and slides the table in or out horizontally with a TweenPosition found on the
 * table. The table's starting position is the on-screen spot; the off-screen spot is at x 1080 on
 * the same y.
 */
using UnityEngine;

public class UpgradeAngelPanelView
{
    UITable _UIGrid;
    UIScrollView uiScrollview;

    GameObject childPrefab;

    TweenPosition moveTween;
    Vector3 enterPos = Vector3.zero;
    Vector3 outPos = Vector3.zero;

    public UpgradeAngelPanelView(UITable uiGrid, UIScrollView uiScrollview, GameObject childPrefab)
    {
        _UIGrid = uiGrid;
        this.uiScrollview = uiScrollview;
        this.childPrefab = childPrefab;
        // This may be null when the table has no TweenPosition; both slide methods then do
        // nothing, and the list simply appears in place.
        moveTween = uiGrid.GetComponent<TweenPosition>();
        enterPos = uiGrid.transform.localPosition;
        outPos = new Vector3(1080, enterPos.y, 0);
    }

    /// <summary>
    /// Every call destroys and recreates all items, so the list always matches the current show
    /// list. With animation, the scroll resets and the table slides in from off-screen; without it,
    /// the scroll is only clamped, which keeps the user's current position.
    /// </summary>
    public void ShowAngelPanel(bool withAnim = true)
    {
        NGUITools.DestroyChildren(_UIGrid.transform);
        ShowAngelView();
        _UIGrid.Reposition();
        if (withAnim)
        {
            uiScrollview.ResetPosition();
            PlayMoveTween(true);
        }
        else
        {
            uiScrollview.RestrictWithinBounds(true);
        }
    }

    /// <summary>
    /// Same as PlayMoveTween(false): it restarts the tween and slides from the on-screen to the
    /// off-screen position.
    /// </summary>
    public void HideAngelPanel()
    {
        if (moveTween == null)
        {
            return;
        }
        moveTween.ResetToBeginning();
        moveTween.from = enterPos;
        moveTween.to = outPos;
        moveTween.PlayForward();
    }

    void PlayMoveTween(bool enter)
    {
        if (moveTween == null)
        {
            return;
        }
        moveTween.ResetToBeginning();
        if (enter)
        {
            moveTween.from = outPos;
            moveTween.to = enterPos;
            moveTween.PlayForward();
        }
        else
        {
            moveTween.from = enterPos;
            moveTween.to = outPos;
            moveTween.PlayForward();
        }
    }

    void ShowAngelView()
    {
        var upgradeViewList =
            Singleton<InstanceManager>.Instance.ProductUpgradeManager.GetShowUpgradeAngelViewList();

        foreach (var upgrade in upgradeViewList)
        {
            GameObject go = NGUITools.AddChild(_UIGrid.gameObject, childPrefab);

            // Items are named by upgrade id and initialised through UpgradeItemView, so the child
            // prefab must carry that component.
            go.name = upgrade.id.ToString();

            go.GetComponent<UpgradeItemView>().Init(upgrade);
        }
    }
}
