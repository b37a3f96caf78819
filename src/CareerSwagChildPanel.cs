/*
 * Displays the equipped outfit: one EquipItem slot per SuitType position, a skeleton dressed with
 * head, body and leg sprites, three badge sprites and up to three bonus rows. OnItemStart builds
 * the slots and draws everything once. After that, equip-change notifications redraw the slots and
 * bonuses and replay the two curtain animators. When the left animator reaches its halfway event,
 * it redraws the skeleton and badges and spawns a copy of the colour particle. Copies are kept in
 * tempColourParticle until a career panel switch is announced. Each refresh reads fresh data from
 * SuitManager, and only the slot components are kept between refreshes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalsarix;
using UnityEngine;
using Logic.Localization;

public class CareerSwagChildPanel : PinItemViewBase
{
    #region Inspector

    [SerializeField]
    Skeleton ClothSkeleton;

    [SerializeField]
    UITable BoostsTable;

    [SerializeField]
    UIGrid EquipSlotsGrid;

    [SerializeField]
    GameObject EquipItemGoPrefab;

    [SerializeField]
    SequenceSpriteAnimator _LeftSequenceSpriteAnimator;

    [SerializeField]
    SequenceSpriteAnimator _RightSequenceSpriteANimator;

    [SerializeField]
    ParticleSystem _ColourParticale;

    [SerializeField]
    GameObject _ProfitsBoosts;

    [SerializeField]
    GameObject _SpeedBoosts;

    [SerializeField]
    GameObject _AngelBoosts;

    [SerializeField]
    UILabel _ProfitsBoostLabel;

    [SerializeField]
    UILabel _SpeedBoostLabel;

    [SerializeField]
    UILabel _AngelBoostLabel;

    [SerializeField]
    UISprite _ProfitsBoostBg;

    [SerializeField]
    UISprite _SpeedBoostBg;

    [SerializeField]
    UISprite _AngelBoostBg;

    [SerializeField]
    UIGrid _BoostGrid;

    [SerializeField]
    //First Prize
    UISprite Badge_1;

    [SerializeField]
    //SecondPrize
    UISprite Badge_2;

    [SerializeField]
    //Third
    UISprite Badge_3;

    #endregion

    List<EquipItem> _EquipSlots;

    protected override void OnItemDestroy()
    {

    }

    protected override void OnItemStart()
    {
        //animator event only happen once, don't worry duplicate
        _LeftSequenceSpriteAnimator.OnAnimatorHalf.AddListener(OnCurtainAnimPlayHalf);

        _LeftSequenceSpriteAnimator.OnAnimatorHalf.AddListener(EnableColourParticle);

        SuitManager suitManager = Singleton<InstanceManager>.Instance.SuitManager;

        //init ui

        _EquipSlots = new List<EquipItem>((int)SuitType.SuitTypeCount);
        // Slot index in _EquipSlots equals suit position, from 0 to SuitTypeCount - 1.
        // RefreshEquipSlot relies on that match.
        for (int i = 0; i <= (int)SuitType.SuitTypeCount - 1; i++)
        {
            GameObject itemSoltGo = NGUITools.AddChild(this.EquipSlotsGrid.gameObject, EquipItemGoPrefab);

            SuitModel suit = suitManager.EquipedSuitAtPosition(i);
            // An empty position gives a null suit and a null definition, and both are passed to
            // Init as they are.
            SuitViewModel suitDefinition = suit != null ? suitManager.GetSuitViewModel(suit) : null;

            itemSoltGo.name = i.ToString();
            EquipItem equipSlot = itemSoltGo.GetComponent<EquipItem>();
            
            //can upgrade the suit only when it isn't defult suit
            equipSlot.Init(suit, suitDefinition, false, true);
            equipSlot.SlotPos = i;
            // The label shown for an empty slot comes from the position's name.
            equipSlot.SetEmptyEquipPos(SuitConst.GetEquipSlotPosName(i));
            _EquipSlots.Add(equipSlot);
        }

        RefreshBadge();
        RefreshSkeleton();
        RefreshBonus();

        GameUIUtils.AdjustItemPanelSortOder(this.gameObject);
    }

    protected override System.Collections.Generic.List<uint> AddNotify()
    {
        notifyList.Add(NotificationName.EQUIP_STATU_CHANGE);
        // 138u is registered here and handled in the same case as EQUIP_STATU_CHANGE.
        notifyList.Add(138u);
        notifyList.Add(NotificationName.SWITCH_CAREER_PANEL_TO);
        notifyList.Add(NotificationName.SWITCH_CAREER_PANEL_COMPLETED);
        return base.AddNotify();
    }

    protected override void HandleNoti(Jalsarix.Notification notification)
    {
        base.HandleNoti(notification);
        switch (notification.name)
        {
            case 138u:
            case NotificationName.EQUIP_STATU_CHANGE:
                // With parameters present, every slot is redrawn and the curtain replays, which
                // redraws the skeleton and badges at its halfway point. Bonuses are refreshed in
                // either case.
                if (notification.param != null && notification.param.Length > 0)
                {
                    var suit = notification.param[0] as SuitModel;
                    var pos = (int)notification.param[1];
                    RefreshAllEquipSolt();
                    PlaySuitEquipChangeAnim();
                }
                RefreshBonus();
                break;
            case NotificationName.SWITCH_CAREER_PANEL_TO:
                if (notification.param != null && notification.param.Length > 0)
                {
                    var tab = (CareerMenuTab)notification.param[0];
                    if (tab == CareerMenuTab.Swag)
                    {
                        RefreshBonus();
                    }
                }

                // A switch to any tab destroys the spawned particle copies. A switch to Swag also
                // redraws the bonuses.
                DestroyTempColourPar();
                break;
            case NotificationName.SWITCH_CAREER_PANEL_COMPLETED:
                if (notification.param != null && notification.param.Length > 0)
                {
                    var tab = (CareerMenuTab)notification.param[0];
                    if (tab == CareerMenuTab.Swag)
                    {
                        RefreshBonus();
                    }
                }

                
                break;
        }
    }

    /// <summary>
    /// Waits 0.1 seconds and then redraws one slot.
    /// </summary>
    private IEnumerator DelayRefreshEquipSlot(int position)
    {
        yield return new WaitForSeconds(0.1f);
        RefreshEquipSlot(position);
    }

    public void RefreshAllEquipSolt()
    {
        SuitManager suitManager = Singleton<InstanceManager>.Instance.SuitManager;
        // The bound comes from KEY_EQUIP_LOCATION_TROPHY_3, not the list count. RefreshEquipSlot
        // skips any index outside _EquipSlots.
        for(int i = 0; i<= SuitConst.KEY_EQUIP_LOCATION_TROPHY_3; i++)
        {
            RefreshEquipSlot(i);
        }
    }

    public void RefreshEquipSlot(int position)
    {
        // Does nothing before OnItemStart has built the list, and nothing for positions out of
        // range or slots that are missing.
        if (_EquipSlots != null && position >= 0 && position < _EquipSlots.Count
            && _EquipSlots[position] != null)
        {
            SuitManager suitManager = Singleton<InstanceManager>.Instance.SuitManager;

            SuitModel suit = suitManager.EquipedSuitAtPosition(position);
            SuitViewModel suitDefinition = suit != null ? suitManager.GetSuitViewModel(suit) : null;

            _EquipSlots[position].Init(suit, suitDefinition, false, true);
        }
    }

    void RefreshBonus()
    {
        SuitManager suitManager = Singleton<InstanceManager>.Instance.SuitManager;

        // Bonuses are fractions shown as percentages: 0.25 shows as 25, and "G6" keeps at most six
        // significant digits. Zero or negative hides the row.
        if (suitManager.TotalRevenueBonus <= 0)
        {
            _ProfitsBoosts.SetActive(false);
        }
        else
        {
            LocalizationUtil.ApplyLocalizationFormat(_ProfitsBoostLabel, "equip:1043", (suitManager.TotalRevenueBonus * 100).ToString("G6"));
            _ProfitsBoosts.SetActive(true);
        }

        if (suitManager.TotalSppedBonus <= 0)
        {
            _SpeedBoosts.SetActive(false);
        }
        else
        {
            LocalizationUtil.ApplyLocalizationFormat(_SpeedBoostLabel, "equip:1044", (suitManager.TotalSppedBonus * 100).ToString("G6"));
            _SpeedBoosts.SetActive(true);
        }

        if (suitManager.TotalAngelBonus <= 0)
        {
            _AngelBoosts.SetActive(false);
        }
        else
        {
            LocalizationUtil.ApplyLocalizationFormat(_AngelBoostLabel, "equip:1045", (suitManager.TotalAngelBonus * 100).ToString("G6"));
            _AngelBoosts.SetActive(true);
        }

        // Every background gets the widest label width plus 15. Hidden rows' labels still count.
        // Example: widths 80, 120 and 95 give 135.
        var maximumLength = Mathf.Max(new[] { _ProfitsBoostLabel.width, _SpeedBoostLabel.width, _AngelBoostLabel.width }) + 15;

        //为了处理正中间，现在都按照统一最大值来处理宽度，以确保位置是完全正中间
        _ProfitsBoostBg.width = maximumLength;
        _SpeedBoostBg.width = maximumLength;
        _AngelBoostBg.width = maximumLength;

        //text - half width diff from BG
        Vector3 position = new Vector3(- maximumLength / 2, 0, 0);
        _ProfitsBoostLabel.transform.localPosition = position;
        _SpeedBoostLabel.transform.localPosition = position;
        _AngelBoostLabel.transform.localPosition = position;
        // Runs after visibility and widths change, so the grid lays out the final sizes.
        _BoostGrid.Reposition();
    }

    void RefreshBadge()
    {
        SuitManager suitManager = Singleton<InstanceManager>.Instance.SuitManager;

        // Decorate positions A to C map to Badge_1 to Badge_3. A sprite is set only when a
        // definition exists, and each badge is hidden when none does.
        for (int i = (int)SuitType.SuitTypeDecorateA; i <= (int)SuitType.SuitTypeDecorateC; i++)
        {
            SuitModel suit = suitManager.EquipedSuitAtPosition(i);
            SuitViewModel suitDefinition = suit != null ? suitManager.GetSuitViewModel(suit) : null;

            bool bActive = false;

            if (suitDefinition != null)
            {
                bActive = true;

                switch (i)
                {
                    case (int)SuitType.SuitTypeDecorateA:
                        Badge_1.spriteName = suitDefinition.sprite_persentation;
                        break;

                    case (int)SuitType.SuitTypeDecorateB:
                        Badge_2.spriteName = suitDefinition.sprite_persentation;
                        break;

                    case (int)SuitType.SuitTypeDecorateC:
                        Badge_3.spriteName = suitDefinition.sprite_persentation;
                        break;
                }
            }


            switch (i)
            {
                case (int)SuitType.SuitTypeDecorateA:
                    Badge_1.gameObject.SetActive(bActive);
                    break;

                case (int)SuitType.SuitTypeDecorateB:
                    Badge_2.gameObject.SetActive(bActive);
                    break;

                case (int)SuitType.SuitTypeDecorateC:
                    Badge_3.gameObject.SetActive(bActive);
                    break;
            }


        }
    }

    void RefreshSkeleton()
    {
        SuitManager suitManager = Singleton<InstanceManager>.Instance.SuitManager;

        string TopCloth = SuitConst.EMPTY_BODY;
        string Hat = SuitConst.EMPTY_HEAD;
        string Bottom = SuitConst.EMPTY_LEG;

        // Walks every position from Head to the last one, but only head, body and leg change the
        // skeleton. Unequipped parts keep their empty sprites.
        for (int i = (int)SuitType.SuitTypeHead; i <= (int)SuitType.SuitTypeCount - 1; i++)
        {
            SuitModel suit = suitManager.EquipedSuitAtPosition(i);
            SuitViewModel suitDefinition = suit != null ? suitManager.GetSuitViewModel(suit) : null;

            if(suitDefinition != null)
            {
                switch (i)
                {
                    case (int)SuitType.SuitTypeHead:
                        Hat = suitDefinition.sprite_persentation;
                        break;

                    case (int)SuitType.SuitTypeBody:
                        TopCloth = suitDefinition.sprite_persentation;
                        break;

                    case (int)SuitType.SuitTypeLeg:
                        Bottom = suitDefinition.sprite_persentation;
                        break;
                }
            }
        }

        if(this.ClothSkeleton != null)
        {
            ClothSkeleton.SetSkeleton(TopCloth, Hat, Bottom, true);
        }
    }

    public void PlaySuitEquipChangeAnim()
    {
        // Replays both curtain halves. The redraw is triggered by the left one's halfway event.
        _LeftSequenceSpriteAnimator.ReplayAnimtor();
        _RightSequenceSpriteANimator.ReplayAnimtor();
    }

    void OnCurtainAnimPlayHalf()
    {
        RefreshSkeleton();
        RefreshBadge();
    }

    void EnableColourParticle()
    {
        if (_ColourParticale != null)
        {
            // The copy is placed under the same parent with the template's position and rotation.
            // The template itself is left untouched.
            var newColourParticale = GameObject.Instantiate(_ColourParticale.gameObject, _ColourParticale.transform.position,
                _ColourParticale.transform.rotation, _ColourParticale.transform.parent);
            newColourParticale.SetActive(true);
            if (tempColourParticle == null)
            {
                tempColourParticle = new List<GameObject>();
            }
            tempColourParticle.Add(newColourParticale);
        }
    }

    /// <summary>
    /// Particle copies created by EnableColourParticle, kept until DestroyTempColourPar runs.
    /// </summary>
    private List<GameObject> tempColourParticle;

    void DestroyTempColourPar()
    {
        if (tempColourParticle != null && tempColourParticle.Count > 0)
        {
            for (int i = 0; i < tempColourParticle.Count; i++)
            {
                // The list is not cleared, so destroyed copies stay in it and compare equal to
                // null in Unity, which makes later calls skip them.
                if (tempColourParticle[i] != null)
                {
                    GameObject.DestroyImmediate(tempColourParticle[i]);
                }
            }
        }
    }
}
