/*
 * Drives one flying-currency particle effect and reports its two stages as notifications.
 * StartParticle stores the model and gives ParticlePath a target and callbacks. The first handled
 * arrival sends MANYMONEY_ADD_TOTALMONEY with the amount field matching the currency type, and
 * completion sends MANYMONEY_ADDMONEY_FINISH and then invokes OnParticleFinished with the model.
 */
using UnityEngine;

public class ManyMoneyItemView : MonoBehaviour
{
    private ManyMoneyType _currentManyMoneyType = ManyMoneyType.Money;
    private ManyMoneyViewModel _model;
    private ParticlePath _particlePath;
    
    /// <summary>
    /// Invoked after the finish notice; when it is null, no listener is called.
    /// </summary>
    public System.Action<ManyMoneyViewModel> OnParticleFinished;
    
    /// <summary>
    /// Set on the first handled arrival and never cleared, so an instance sends the arrival notice
    /// at most once, even if StartParticle runs again.
    /// </summary>
    bool hasDoParticleArriveTargetCallback = false;
    void Awake()
    {
        _particlePath = GetComponent<ParticlePath>();
        // The panels are moved one above the sort order and depth that GameUIUtils reports for
        // this object, so the effect draws on top.
        int sortOder = Jalsarix.GameUIUtils.GetItemPanelMaxSortOder(this.gameObject, true);
        int depth = Jalsarix.GameUIUtils.GetItemPanelMaxDepth(this.gameObject, true);
        Jalsarix.GameUIUtils.AdjustItemPanelSortOder(this.gameObject, sortOder + 1);
        Jalsarix.GameUIUtils.AdjustItemPanelDepth(this.gameObject, depth + 1);
    }
    
    /// <summary>
    /// 执行粒子特效
    /// </summary>
    public void StartParticle(ManyMoneyViewModel model)
    {
        _model = model;
        _currentManyMoneyType = model.moneyType;

        // The arrival callback is assigned before the path begins, so the first arrival reaches
        // this item.
        _particlePath.OnParticleArriveTarget = OnParticleArriveTarget;
        // Zero or a negative count leaves ParticlePath's own maximum in place.
        if (model.particleMaxNum > 0)
        {
            _particlePath.SetParticleMaxNum(model.particleMaxNum);
        }
        _particlePath.BeginParticlePath(model.effectTargetPos, OnParticlePlayFinished);
    }
    
    /// <summary>
    /// 粒子特效播放完毕
    /// </summary>
    private void OnParticlePlayFinished()
    {
        // CashExpress has no branch here, so it gets no finish notice but OnParticleFinished still
        // runs; Money and DropMoney both report addMoney.
        if (_currentManyMoneyType == ManyMoneyType.Money || _currentManyMoneyType == ManyMoneyType.DropMoney)
        {
            Jalsarix.NotificationManager.Instance.SendNotification(Jalsarix.NotificationName.MANYMONEY_ADDMONEY_FINISH, _currentManyMoneyType, _model.addMoney, _model.addReason);
        }else if (_currentManyMoneyType == ManyMoneyType.Diamond)
        {
            Jalsarix.NotificationManager.Instance.SendNotification(Jalsarix.NotificationName.MANYMONEY_ADDMONEY_FINISH, _currentManyMoneyType, _model.addDiamond, _model.addReason);
        }else if (_currentManyMoneyType == ManyMoneyType.Gild)
        {
            Jalsarix.NotificationManager.Instance.SendNotification(Jalsarix.NotificationName.MANYMONEY_ADDMONEY_FINISH, _currentManyMoneyType, _model.addProfit, _model.addReason);
        }

        if(OnParticleFinished != null)
        {
            OnParticleFinished(_model);
        }
    }
    
    /// <summary>
    /// 粒子特效到达目标
    /// </summary>
    private void OnParticleArriveTarget(int particleNum)
    {
        // Later arrivals return here once one has been handled.
        if (hasDoParticleArriveTargetCallback)
        {
            return;
        }
        
        // Each known type sets the flag and sends its own amount field with the reason and move
        // type; an unknown type leaves the flag unset, so later arrivals are checked again.
        if(_currentManyMoneyType == ManyMoneyType.Diamond)
        {
            hasDoParticleArriveTargetCallback = true;
            Jalsarix.NotificationManager.Instance.SendNotification(Jalsarix.NotificationName.MANYMONEY_ADD_TOTALMONEY, _currentManyMoneyType, _model.addDiamond, _model.addReason, _model.moveType);
        }else if(_currentManyMoneyType == ManyMoneyType.Money || _currentManyMoneyType == ManyMoneyType.DropMoney)
        {
            hasDoParticleArriveTargetCallback = true;
            Jalsarix.NotificationManager.Instance.SendNotification(Jalsarix.NotificationName.MANYMONEY_ADD_TOTALMONEY, _currentManyMoneyType, _model.addMoney, _model.addReason, _model.moveType);
        }else if(_currentManyMoneyType == ManyMoneyType.Gild)
        {
            hasDoParticleArriveTargetCallback = true;
            Jalsarix.NotificationManager.Instance.SendNotification(Jalsarix.NotificationName.MANYMONEY_ADD_TOTALMONEY, _currentManyMoneyType, _model.addProfit, _model.addReason, _model.moveType);
        }else if(_currentManyMoneyType == ManyMoneyType.CashExpress)
        {
            hasDoParticleArriveTargetCallback = true;
            Jalsarix.NotificationManager.Instance.SendNotification(Jalsarix.NotificationName.MANYMONEY_ADD_TOTALMONEY, _currentManyMoneyType, _model.addCashExpress, _model.addReason, _model.moveType);
        }
    }
}
