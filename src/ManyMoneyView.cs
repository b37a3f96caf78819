/*
 * Plays reward fly-in effects for money, diamonds and other currencies in a window that queues
 * requests. A ManyMoneyViewModel arrives either through the show notification or, when the window
 * opens, from ManyMoneyManager one frame after InitWindow. TryShowManyMoneyView records the model,
 * picks the effect's target position and prefab, spawns a ManyMoneyItemView child and plays a
 * sound. When that child reports back, OnParticlePlayFinished drops the model, pulls the next one
 * from the manager and closes the window once nothing is left playing. Each finished model is
 * announced with the after-stop notification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Statistic;
using Jalsarix;
using SlotMachineHelper;
using UnityEngine;

public class ManyMoneyView : PinWindowBase
{
    [SerializeField] private GameObject _mask;
    [SerializeField] private Transform _moneyParticlePathTargetObj;
    [SerializeField] private Transform _diamondParticlePathTargetObj;
    [SerializeField] private Transform _exchangeTargetObj;
    [SerializeField] private Transform _defaultOriginPos;

    [SerializeField] private GameObject[] _moneyEffectPrefabs = new GameObject[4];
    [SerializeField] private GameObject[] _diamondEffectPrefabs = new GameObject[4];
    [SerializeField] private GameObject _skipEffectPrefab;
    [SerializeField] private GameObject _cashExpressPrefab;
    [SerializeField] private GameObject _dropMoneyPrefab;
    [SerializeField] private GameObject _GildPrefab;

    private ManyMoneyType _currentManyMoneyType;
    private BigNumber _addMoneyNum;
    private int _addDiamondNum;
    private float lastUpdateTime = 0;
    /// <summary>
    /// Models whose effects are still playing. TryShowManyMoneyView adds them and
    /// OnParticlePlayFinished removes them, and the window closes only when this list is empty.
    /// </summary>
    private List<ManyMoneyViewModel> _curShowModels;
    String _getManyMoneyReason = "default_get_many_money";

    protected override void OnDestroyWindow()
    {
        
    }

    protected override List<uint> AddNotify()
    {
        notifyList.Add(NotifyID.NotifyID_ShowManyMoneyView);
        return notifyList;
    }

    protected override void HandleNoti(Notification notification)
    {
        switch (notification.name)
        {
            case NotifyID.NotifyID_ShowManyMoneyView:

                // The first parameter must be a ManyMoneyViewModel; anything else is ignored and
                // nothing plays.
                var model = notification.param[0] as ManyMoneyViewModel;

                if (model != null)
                {
                    TryShowManyMoneyView(model);
                }


                break;
        }
    }

    void Update()
    {
        base.Update();
        lastUpdateTime += UnityEngine.Time.deltaTime;
        if (lastUpdateTime > 0.1f)
        {
            lastUpdateTime = 0;
        }
    }

    /// <summary>
    /// Waits one frame before pulling the first queued model from the manager; InitWindow starts
    /// it.
    /// </summary>
    IEnumerator DelayTruShowManyMoneyView()
    {
        yield return null;
        TryShowManyMoneyView();
    }

    void TryShowManyMoneyView(ManyMoneyViewModel model)
    {
        // A null model means the manager has nothing more to show. The window closes only if no
        // earlier effect is still in flight; otherwise it stays open until that effect finishes.
        if (model == null)
        {
            if (_curShowModels == null ||
                _curShowModels.Count <= 0)
            {
                GameUIUtils.OnCloseWindow(WindowID.WindowID_ManyMoneyView);
            }

            return;
        }

        if (_curShowModels == null)
        {
            _curShowModels = new List<ManyMoneyViewModel>();
        }

        _curShowModels.Add(model);

        // The mask follows the latest model, so a later request can turn the mask off while an
        // earlier effect is still playing.
        if (_mask != null)
        {
            _mask.SetActive(model.showMask);
        }

        // With useDefaultPos, money, drop money and gild fly to the money target and diamonds to
        // the diamond target. Skip and CashExpress keep whatever effectTargetPos the model
        // carries.
        if (model.useDefaultPos)
        {
            switch (model.moneyType)
            {
                case ManyMoneyType.Money:
                case ManyMoneyType.DropMoney:
                case ManyMoneyType.Gild:
                    model.effectTargetPos = _moneyParticlePathTargetObj.position;
                    break;
                case ManyMoneyType.Diamond:
                    model.effectTargetPos = _diamondParticlePathTargetObj.position;
                    break;
            }
        }
        else
        {
            // MoveToExchangeView always targets the exchange object, but MoveToMainTopView does so
            // only for gild. Every other combination keeps the model's own target.
            switch (model.moveType)
            {
                case ManyMoneyMoveType.MoveToExchangeView:
                    {
                        model.effectTargetPos = _exchangeTargetObj.position;
                    }
                    break;
                case ManyMoneyMoveType.MoveToMainTopView:
                    {
                        if (model.moneyType == ManyMoneyType.Gild)
                            model.effectTargetPos = _exchangeTargetObj.position;
                    }
                    break;
            }
        }

        var prefab = GetEffectPrefab(model.sysType, model.moneyType);

        // With no prefab the model is finished at once, which also pulls the next queued model. No
        // sound plays, because the method returns before the sound switch.
        if (prefab == null)
        {
            OnParticlePlayFinished(model);
            return;
        }

        GameObject child;
        child = child = NGUITools.AddChild(gameObject, prefab);
        if (child != null)
        {
            // A requested origin of exactly (0,0,0) counts as unset and falls back to the default
            // origin's local position.
            child.transform.localPosition = model.effectOriginPos != Vector3.zero
                ? model.effectOriginPos
                : _defaultOriginPos.localPosition;
            var manyMoneyItemView = child.GetComponent<ManyMoneyItemView>();
            if (manyMoneyItemView != null)
            {
                // The callback is set before StartParticle so the child can hand the same model
                // back to OnParticlePlayFinished.
                manyMoneyItemView.OnParticleFinished = OnParticlePlayFinished;
                manyMoneyItemView.StartParticle(model);
            }
        }

        switch (model.moneyType)
        {
            case ManyMoneyType.Money:
                Singleton<SoundManager>.Instance.playGetMoney();
                break;
            case ManyMoneyType.Diamond:
                Singleton<SoundManager>.Instance.playGetGold();
                break;
            case ManyMoneyType.Skip:
                Singleton<SoundManager>.Instance.playGetGold();
                break;
            case ManyMoneyType.CashExpress:
                Singleton<SoundManager>.Instance.playGetGold();
                break;
            case ManyMoneyType.DropMoney:
                Singleton<SoundManager>.Instance.playGetMoney();
                break;
            case ManyMoneyType.Gild:
                Singleton<SoundManager>.Instance.playGetGold();
                break;
        }
    }

    void TryShowManyMoneyView()
    {
        var model = Singleton<ManyMoneyManager>.Instance.GetManyMoneyViewModel();
        TryShowManyMoneyView(model);
    }

    protected override void InitWindow(BaseWindowContextData baseWindowContextData)
    {
        StartCoroutine(DelayTruShowManyMoneyView());
    }

    /// <summary>
    /// The next model is pulled before the emptiness check, so the window closes only when the
    /// manager has no more models and every effect has finished. For a model without a prefab, this
    /// pull runs the whole show path again before returning here.
    /// </summary>
    void OnParticlePlayFinished(ManyMoneyViewModel model)
    {
        if (model != null)
        {
            _curShowModels.Remove(model);
        }

        TryShowManyMoneyView();
        if (_curShowModels != null && _curShowModels.Count <= 0)
        {
            GameUIUtils.OnCloseWindow(WindowID.WindowID_ManyMoneyView);
            // After the last effect of a free slot reward closes the window, the slot view opens
            // if the gold turntable switch is on.
            if (model.addReason == "free_slot_reward" &&
                Singleton<SwitchersManager>.Instance.ShouldShowGoldTurntable)
            {
                GameUIUtils.OnShowWindow(WindowID.WindowID_SlotView);
            }
        }

        // Sent for every finished model with its own param, whether or not the window closed.
        NotificationManager.Instance.SendNotification(NotifyID.NotifyID_AfterManyMoneyViewStop, model.param);
    }

    /// <summary>
    /// Money and diamond pick an array entry by the numeric value of sysType, which must be below 4
    /// and below the array length. For example, a value of 2 gives entry 2, while 5 matches nothing
    /// and falls through to null. Gild, drop money, skip and cash express each map to a single
    /// prefab, and any other type returns null.
    /// </summary>
    GameObject GetEffectPrefab(ParticleSysType sysType, ManyMoneyType moneyType)
    {
        if (moneyType == ManyMoneyType.Money)
        {
            if ((int) sysType < 4 &&
                _moneyEffectPrefabs != null && (int) sysType < _moneyEffectPrefabs.Length)
            {
                return _moneyEffectPrefabs[(int) sysType];
            }
        }
        else if (moneyType == ManyMoneyType.Diamond)
        {
            if ((int) sysType < 4 &&
                _diamondEffectPrefabs != null && (int) sysType < _diamondEffectPrefabs.Length)
            {
                return _diamondEffectPrefabs[(int) sysType];
            }
        }
        else if (moneyType == ManyMoneyType.Gild)
        {
            return _GildPrefab;
        }
        else if (moneyType == ManyMoneyType.DropMoney)
        {
            return _dropMoneyPrefab;
        }
        else if (moneyType == ManyMoneyType.Skip)
        {
            return _skipEffectPrefab;
        }
        else if (moneyType == ManyMoneyType.CashExpress)
            return _cashExpressPrefab;
        return null;
    }
}
