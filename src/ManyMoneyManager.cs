/*
 * Queues currency and reward animations for a single ManyMoneyView window. Each Show method builds
 * a ManyMoneyViewModel, enqueues it, and opens the window if it is not already open;
 * GetManyMoneyViewModel hands the models out in the order they were enqueued. ShowProfit is the
 * exception: unless enterEnqueue is set, an open window receives the model directly by
 * notification instead of through the queue. Two helpers map a diamond amount or a time in hours
 * to a particle tier. AchieveUnlockModel is a separate plain data holder with target and current
 * counts.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Jalsarix;

public class AchieveUnlockModel
{
    public string id;
    public int target_number;
    public int cur_number;
    public string name;
}

public class ManyMoneyManager : Singleton<ManyMoneyManager>
{
    /// <summary>
    /// Shared by all Show methods and created in the constructor, so it is never null after
    /// construction.
    /// </summary>
    Queue<ManyMoneyViewModel> getManyMoneyModelQueue;

    public ManyMoneyManager()
    {
        Init();
    }

    void Init()
    {
        getManyMoneyModelQueue = new Queue<ManyMoneyViewModel>();
    }

    public void ShowMoney(BigNumber addMoney, string reason = null, object par = null)
    {
        // Goes to the BigNumber overload, which always uses ParticleMin and the default position.
        ShowManyMoneyView(ManyMoneyType.Money, addMoney, reason, true, new Vector3(), ManyMoneyMoveType.MoveToMainTopView, par);
    }
    public void ShowDiamond(int addDiamond, string reason = null, object par = null)
    {
        // Goes to the int overload, so the particle tier scales with addDiamond through
        // GetparticleSysTypeByAddNum.
        ShowManyMoneyView(ManyMoneyType.Diamond, addDiamond, reason, true, new Vector3(), ManyMoneyMoveType.MoveToMainTopView, par);
    }

    public void ShowProfit(int addProfit, ManyMoneyMoveType move = ManyMoneyMoveType.MoveToExchangeView, bool showMask = false, bool enterEnqueue = false)
    {
        // ShowProfit sets no sysType, so the model keeps its default tier.
        ManyMoneyViewModel model = new ManyMoneyViewModel();
        model.moneyType = ManyMoneyType.Gild;
        model.addProfit = addProfit;
        model.useDefaultPos = false;
        model.moveType = move;
        model.showMask = showMask;
        // With enterEnqueue, the model always waits its turn in the queue.
        if (enterEnqueue)
        {
            getManyMoneyModelQueue.Enqueue(model);
            TryShowWindow();
        }
        else
        {
            // Without enterEnqueue, a closed window gets the model queued and is then opened,
            // while an open window gets it at once through notification 120u, ahead of anything
            // still queued.
            if (!GameUIUtils.IsShowWindow(WindowID.WindowID_ManyMoneyView))
            {
                getManyMoneyModelQueue.Enqueue(model);
                GameUIUtils.OnShowWindow(WindowID.WindowID_ManyMoneyView, null);
            }
            else
            {
                NotificationManager.Instance.SendNotification(120u, model);
            }
        }
    }

    public void ShowDropMoney(BigNumber addMoney, Vector3 effectOriginPos)
    {
        ManyMoneyViewModel model = new ManyMoneyViewModel();
        model.moneyType = ManyMoneyType.DropMoney;
        model.addMoney = addMoney;
        // useDefaultPos is true here, yet the start point is supplied through effectOriginPos
        // rather than a target position.
        model.useDefaultPos = true;
        model.effectOriginPos = effectOriginPos;
        model.moveType = ManyMoneyMoveType.MoveToMainTopView;
        getManyMoneyModelQueue.Enqueue(model);
        TryShowWindow();
    }

    public void ShowDiamondWithParticleNum(int addDiamond, int particleNum)
    {
        ManyMoneyViewModel model = new ManyMoneyViewModel();
        // The ParticleNum variants fix the tier at ParticleMin and pass particleNum on as
        // particleMaxNum.
        model.particleMaxNum = particleNum;
        model.moneyType = ManyMoneyType.Diamond;
        model.addDiamond = addDiamond;
        model.useDefaultPos = true;
        model.moveType = ManyMoneyMoveType.MoveToMainTopView;
        model.sysType = ParticleSysType.ParticleMin;
        getManyMoneyModelQueue.Enqueue(model);
        TryShowWindow();
    }

    public void ShowCashExpressWithParticleNum(int addCashExpress, int particleNum, Vector2 effectTargetPos)
    {
        ManyMoneyViewModel model = new ManyMoneyViewModel();
        model.particleMaxNum = particleNum;
        model.moneyType = ManyMoneyType.CashExpress;
        model.addCashExpress = addCashExpress;
        model.useDefaultPos = false;
        model.effectTargetPos = effectTargetPos;
        model.moveType = ManyMoneyMoveType.MoveToMainTopView;
        model.sysType = ParticleSysType.ParticleMin;
        getManyMoneyModelQueue.Enqueue(model);
        TryShowWindow();
    }

    public void ShowMoneyWithParticleNum(BigNumber addMoney, int particleNum, Vector3 effectTargetPos)
    {
        ManyMoneyViewModel model = new ManyMoneyViewModel();
        model.particleMaxNum = particleNum;
        model.moneyType = ManyMoneyType.Money;
        model.addMoney = addMoney;
        model.useDefaultPos = false;
        model.effectTargetPos = effectTargetPos;
        model.moveType = ManyMoneyMoveType.MoveToMainTopView;
        model.sysType = ParticleSysType.ParticleMin;
        getManyMoneyModelQueue.Enqueue(model);
        TryShowWindow();
    }

    public void ShowSkipWithParticleNum(int addSkip, int particleNum, Vector3 effectTargetPos)
    {
        ManyMoneyViewModel model = new ManyMoneyViewModel();
        model.particleMaxNum = particleNum;
        model.moneyType = ManyMoneyType.Skip;
        model.addSkip = addSkip;
        model.useDefaultPos = false;
        model.effectTargetPos = effectTargetPos;
        model.moveType = ManyMoneyMoveType.MoveToMainTopView;
        model.sysType = ParticleSysType.ParticleMin;
        getManyMoneyModelQueue.Enqueue(model);
        TryShowWindow();
    }

    /// <summary>
    /// This overload takes the particle tier directly from the caller and always uses the default
    /// position.
    /// </summary>
    public void ShowManyMoneyView(ManyMoneyType moneyType, BigNumber addMoney, ParticleSysType sysType)
    {
        ManyMoneyViewModel model = new ManyMoneyViewModel();
        model.moneyType = moneyType;
        model.addMoney = addMoney;
        model.useDefaultPos = true;
        model.moveType = ManyMoneyMoveType.MoveToMainTopView;
        model.sysType = sysType;
        getManyMoneyModelQueue.Enqueue(model);
        TryShowWindow();
    }

    public void ShowManyMoneyView(ManyMoneyType moneyType, int addDiamond, string addReason = null, bool useDefaultPos = true,
                                  Vector3 effectTargetPos = new Vector3(), ManyMoneyMoveType moveType = ManyMoneyMoveType.MoveToMainTopView, object par = null)
    {
        ManyMoneyViewModel model = new ManyMoneyViewModel();
        model.moneyType = moneyType;
        model.addDiamond = addDiamond;
        model.useDefaultPos = useDefaultPos;
        // An empty reason leaves addReason at the model's default rather than storing an empty
        // string.
        if (!string.IsNullOrEmpty(addReason))
        {
            model.addReason = addReason;
        }

        // The target position is copied only when the default position is not used; otherwise it
        // is ignored.
        if (!useDefaultPos)
        {
            model.effectTargetPos = effectTargetPos;
        }
        model.moveType = moveType;
        model.param = par;

        // Only Diamond gets an amount-based tier; other money types keep the model's default
        // sysType.
        if (moneyType == ManyMoneyType.Diamond)
        {
            model.sysType = GetparticleSysTypeByAddNum(addDiamond);
        }

        getManyMoneyModelQueue.Enqueue(model);
        TryShowWindow();
    }
    public void ShowManyMoneyView(ManyMoneyType moneyType, BigNumber addMoney, string addReason = null, bool useDefaultPos = true,
                                  Vector3 effectTargetPos = new Vector3(), ManyMoneyMoveType moveType = ManyMoneyMoveType.MoveToMainTopView, object par = null)
    {
        ManyMoneyViewModel model = new ManyMoneyViewModel();
        model.moneyType = moneyType;
        model.addMoney = addMoney;
        model.useDefaultPos = useDefaultPos;
        if (!string.IsNullOrEmpty(addReason))
        {
            model.addReason = addReason;
        }

        if (!useDefaultPos)
        {
            model.effectTargetPos = effectTargetPos;
        }

        model.param = par;
        model.sysType = ParticleSysType.ParticleMin;
        model.moveType = moveType;

        getManyMoneyModelQueue.Enqueue(model);
        TryShowWindow();
    }

    void TryShowWindow()
    {
        // If the window is already open, nothing else happens here and the new model simply waits
        // in the queue.
        if (!GameUIUtils.IsShowWindow(WindowID.WindowID_ManyMoneyView))
        {
            GameUIUtils.OnShowWindow(WindowID.WindowID_ManyMoneyView, null);
        }
    }

    public ManyMoneyViewModel GetManyMoneyViewModel()
    {
        // Returns null on an empty queue, so callers must check before use; each call removes the
        // model it returns.
        if (getManyMoneyModelQueue == null || getManyMoneyModelQueue.Count <= 0)
        {
            return null;
        }

        return getManyMoneyModelQueue.Dequeue();
    }

    /// <summary>
    /// rule: addDiamondNum in [0,300)  => smallGold, 
    ///       addDiamondNum in [300,1000) => midGold
    ///       addDiamondNum in [1000,3000) => bigGold
    ///       addDiamondNum in [3000,Max) => supperGold
    /// </summary>
    public ParticleSysType GetparticleSysTypeByAddNum(int addDiamondNum)
    {
        // Thresholds are tested Big, then Max, then Mid, and the first one met wins, so the result
        // depends on how the GameConst step values are ordered.
        if (addDiamondNum >= GameConst.Diamond_Num_Step_Big)
        {
            return ParticleSysType.ParticleBig;
        }
        else if (addDiamondNum >= GameConst.Diamond_Num_Step_Max)
        {
            return ParticleSysType.ParticleMax;
        }
        else if (addDiamondNum >= GameConst.Diamond_Num_Step_Mid)
        {
            return ParticleSysType.ParticleMid;
        }

        return ParticleSysType.ParticleMin;
    }

    /// <summary>
    /// time is in hours: a day (24) or more gives ParticleMid, a week (168) or more gives
    /// ParticleMax, and two weeks (336) or more gives ParticleBig.
    /// </summary>
    public static ParticleSysType GetParticleSysTypeByMoneyTime(double time)
    {
        // Tiers are tested from largest to smallest, so a time exactly equal to a threshold takes
        // that tier; anything below ONE_DAY_HOURS, including negative values, gives ParticleMin.
        if (time >= GameConst.FOURTEEN_DAY_HOURS)
        {
            return ParticleSysType.ParticleBig;
        }
        else if (time >= GameConst.SEVEN_DAY_HOURS)
        {
            return ParticleSysType.ParticleMax;
        }
        else if (time >= GameConst.ONE_DAY_HOURS)
        {
            return ParticleSysType.ParticleMid;
        }

        return ParticleSysType.ParticleMin;
    }
}
