/*
 * Runs a step-by-step on-screen guide from a list of step models handed to the window. For each
 * step it finds the scene object at the step's path and places a circle or rectangle mask hole, or
 * a clone of that object, over it, plus a directional arrow and one character dialog. A tap on the
 * click area or the clone's button reports the step to GuideManager, then shows the next step or
 * ends the guide after the step's delay. Update re-aligns the mask, click area, clone and arrow
 * about once a second, and shrinks the circle radius while its animation runs. Notifications from
 * other windows can finish, force or end the current step, and all of these paths share
 * _curGuideStepModel, clickEnable, playCircleMaskAnim and updateHollowOutArea.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Jalsarix;

public class GuideView : PinWindowBase
{
    /// <summary>
    /// Its material takes _Center and _Slider (the radius); Update shrinks _Slider while
    /// playCircleMaskAnim is set.
    /// </summary>
    [SerializeField]
    UITexture _guideCirCleMask;
    /// <summary>
    /// Its material takes _Center, _SliderX and _SliderY; Clone steps also show this mask, with all
    /// three set to zero.
    /// </summary>
    [SerializeField]
    UITexture _guideRectangleMask;
    /// <summary>
    /// Its BoxCollider is sized to the hole and the object is moved onto the guided object;
    /// non-clone steps give its onClick to OnGuideBtnClicked.
    /// </summary>
    [SerializeField]
    GameObject GuideClickArea;
    [SerializeField]
    GameObject[] _guideArrows;
    [SerializeField]
    GameObject _arrowRoot;
    [SerializeField]
    TweenScale _charcterDialogTweenScale;
    /// <summary>
    /// Parent of the copy made for Clone steps.
    /// </summary>
    [SerializeField]
    GameObject _guideCloneParent;

    /// <summary>
    /// Active only for ManagerView steps, whose ManagerGuideItemView component becomes itemview.
    /// </summary>
    [SerializeField]
    [Header("Special Guide View")]
    private GameObject _managerGuideView;

    /// <summary>
    /// Duration given to the current arrow's TweenPosition in ResetArrow.
    /// </summary>
    public float ArrowMoveTime = 0.3f;
    /// <summary>
    /// Total arrow travel; ResetArrowTween moves from minus half to plus half, so 30 gives a swing
    /// from -15 to 15.
    /// </summary>
    public float ArrowMoveDis = 30;

    public int curGuideId;
    public int curStepGuideId;

    float radius = 100;

    private Vector3 _curStepGuideClickPos = Vector3.zero;

    /// <summary>
    /// Filled once in InitWindow with seven entries; ResetCharactersDialog indexes it by the step's
    /// dialog type.
    /// </summary>
    private Dictionary<GuideCharacterDialogType, GuideCharacterDialogBase> GuideCharacterDialogDic = new Dictionary<GuideCharacterDialogType, GuideCharacterDialogBase>();

    TweenPosition _characterDialogTweenPosition;

    Material _maskMaterial;
    Material _maskRectMaterial;
    BoxCollider _clickAreaBoxCollider;

    /// <summary>
    /// Copy of originObj made for a Clone step; each RefreshGuideView destroys the previous one
    /// first.
    /// </summary>
    GameObject _curGuideCloneObj;
    /// <summary>
    /// Scene object found at the step's guide_obj_path; a Clone step hides it and a click, the
    /// Double_Cash notice or a failed check shows it again.
    /// </summary>
    GameObject originObj = null;
    /// <summary>
    /// The real button's onClick, captured only when the step shows a mask, so a Circle click event
    /// can still run it after the guide takes the tap.
    /// </summary>
    UIEventListener.VoidDelegate originGuideObjClickEvent = null;

    List<GuideModel> _curGuideModels;
    GuideModel _curGuideStepModel;

    Transform _curGuideObjTrans = null;
    Transform _curArrow = null;
    TweenPosition _curArrowMoveTween = null;

    /// <summary>
    /// Guided-object position the arrow was last aligned to, letting ResetArrowCenterPos skip work
    /// while the object stays still.
    /// </summary>
    Vector3 _curArrowCenterPos;
    public Vector3 pos;
    /// <summary>
    /// Set when there are no models or the guided object is missing or inactive; Start then ends or
    /// closes the guide.
    /// </summary>
    bool modelError = false;
    /// <summary>
    /// Sums Time.deltaTime so Update re-aligns the view only once more than one second has passed.
    /// </summary>
    float lastUpdateTime;

    protected override void InitWindow(Jalsarix.BaseWindowContextData baseWindowContextData)
    {
        // Each named child must exist: Find returns null for a missing one and GetComponent on it
        // throws.
        var comType1 = transform.Find("CharactersDialogue_Type1").GetComponent<GuideCharacterDialogBase>();
        var comType2 = transform.Find("CharactersDialogue_Type2").GetComponent<GuideCharacterDialogBase>();
        var comType3 = transform.Find("CharactersDialogue_Type3").GetComponent<GuideCharacterDialogBase>();
        var comType4 = transform.Find("CharactersDialogue_Type4").GetComponent<GuideCharacterDialogBase>();
        var comType5 = transform.Find("CharactersDialogue_Type5").GetComponent<GuideCharacterDialogBase>();
        var comType6 = transform.Find("CharactersDialogue_Type6").GetComponent<GuideCharacterDialogBase>();
        var comType7 = transform.Find("CharactersDialogue_Type7").GetComponent<GuideCharacterDialogBase>();

        GuideCharacterDialogDic.Add(GuideCharacterDialogType.CharacterDialogType_1, comType1);
        GuideCharacterDialogDic.Add(GuideCharacterDialogType.CharacterDialogType_2, comType2);
        GuideCharacterDialogDic.Add(GuideCharacterDialogType.CharacterDialogType_3, comType3);
        GuideCharacterDialogDic.Add(GuideCharacterDialogType.CharacterDialogType_4, comType4);
        GuideCharacterDialogDic.Add(GuideCharacterDialogType.CharacterDialogType_5, comType5);
        GuideCharacterDialogDic.Add(GuideCharacterDialogType.CharacterDialogType_6, comType6);
        GuideCharacterDialogDic.Add(GuideCharacterDialogType.CharacterDialogType_7, comType7);

        #region new guide system

        // Cached so later calls set shader parameters on these materials directly.
        _maskMaterial = _guideCirCleMask.material;
        _maskRectMaterial = _guideRectangleMask.material;

        if (null != GuideClickArea)
        {
            _clickAreaBoxCollider = GuideClickArea.GetComponent<BoxCollider>();
        }

        // The parameter must be a List<GuideModel>; any other type makes the as-cast yield null,
        // which the check below turns into modelError.
        if (baseWindowContextData is WindowContextData_Params)
        {
            _curGuideModels = (baseWindowContextData as WindowContextData_Params).param as List<GuideModel>;
        }

        // A null or empty list leaves _curGuideStepModel null, so Start calls CloseGuide instead
        // of OnGuideEnd.
        if (_curGuideModels == null || _curGuideModels.Count == 0)
        {
            modelError = true;
            return;
        }

        _curGuideStepModel = _curGuideModels[0];

        // Kept hidden until ResetHollowOutArea shows it for a Circle step.
        _guideCirCleMask.gameObject.SetActive(false);

        TryRefreshGuideView(_curGuideStepModel);
        #endregion
    }

    void Start ()
    {        
        // If modelError is still set when Unity calls Start, the guide ends by the known step's
        // id, or closes when no step model was ever set.
        if (modelError)
        {
            if (_curGuideStepModel != null)
            {
                Singleton<GuideManager>.Instance.OnGuideEnd(_curGuideStepModel.id);
            }
            else
            {
                Singleton<GuideManager>.Instance.CloseGuide();
            }
        }
    }	

    protected override List<uint> AddNotify()
    {
        // The six notifications subscribed here are the ones HandleNoti branches on.
        notifyList.Add(NotificationDefine.kChooseWindowComplete);
        notifyList.Add(NotificationDefine.kGuideStepClick);
        notifyList.Add(NotificationDefine.kSendItemViewTweenTarget);
        notifyList.Add(NotificationDefine.kSpecialGuidePlayCircleMask);
        notifyList.Add(NotificationDefine.kSpecialGuideEnableClick);
        notifyList.Add(NotificationDefine.kGuideReqChickenSwitch);
        return notifyList;
    }

    protected override void HandleNoti(Notification notification)
    {
        if (notification.name == NotificationDefine.kChooseWindowComplete)
        {
            string windowMsg = notification.param[0] as string;
            // A chosen window reporting "Double_Cash" completes the current step as if it had been
            // clicked: the hidden original shows again and the handlers are cleared, as a tap does.
            if (windowMsg != null && windowMsg == "Double_Cash" && _curGuideStepModel != null)
            {
                RefreshOriGuideObj(true);
                ClearClickEvent();
                AfterGuideClicked();
            }
        }
        else if(notification.name == NotificationDefine.kGuideStepClick)
        {
            int guideType = (int)notification.param[0];
            // Type 5 on step 107002 sets clickEnable itself, so this forced click is not held back
            // by the 0.8 second delay; the forwarded click object is null.
            if(guideType == 5 && _curGuideStepModel.stepid == 107002)
            {
                clickEnable = true;
                OnGuideBtnClicked(null);
            }
        }
        else if(notification.name == NotificationDefine.kSendItemViewTweenTarget)
        {
            Transform target = (Transform)notification.param[0];
            string kind = notification.param[1].ToString();
            // Only kind "1" passes the target on, and only while a ManagerView step has set
            // itemview.
            if(kind == "1" && itemview != null)
            {
                itemview.SetTweenTarget(target);
            }
        }
        else if (notification.name == NotificationDefine.kSpecialGuidePlayCircleMask)
        {
            // On step 102006 the circle mask, dialogs and arrow are hidden; setting
            // playCircleMaskAnim stops the once-a-second realign and makes OnGuideBtnClicked
            // refuse taps.
            if (_curGuideStepModel.stepid == 102006)
            {
                playCircleMaskAnim = true;
                if (_guideCirCleMask != null)
                {
                    _guideCirCleMask.gameObject.SetActive(false);
                }

                HideAllGuideCharacterDialog();
                if (_arrowRoot != null)
                {
                    _arrowRoot.SetActive(false);
                }
            }
        }
        else if(notification.name == NotificationDefine.kSpecialGuideEnableClick)
        {
            if(_curGuideStepModel != null && _curGuideStepModel.stepid == 102006)
            {
                // Clearing the animation flag and the timer, then stopping hollow-area updates,
                // lets the forced click below pass every gate in OnGuideBtnClicked.
                playCircleMaskAnim = false;
                lastUpdateTime = 0;

                updateHollowOutArea = false;

                clickEnable = true;
                OnGuideBtnClicked(null);
            }
        }
        else if (notification.name == NotificationDefine.kGuideReqChickenSwitch)
        {
            int windowType = (int)notification.param[0];

            // On step 110001 a switch to the gallery window is expected, so the step is kept
            // without running the check below.
            if (_curGuideStepModel != null && _curGuideStepModel.stepid == 110001 && windowType == (int)UIWindowDefine.kErosGalleryView)
            {
                return;
            }

            // For any other window switch, the guide ends if the current step no longer passes its
            // check; a clone step first shows the real object again, which it had hidden.
            if (_curGuideStepModel != null && !GuideCheckManager.Instance.CheckGuide(_curGuideStepModel))
            {
                if (_curGuideStepModel.mask_type == MaskType.Clone)
                    RefreshOriGuideObj(true);
                Singleton<GuideManager>.Instance.OnGuideEnd(_curGuideStepModel.id);
                return;
            }
        }
    }

    protected override void OnDestroyWindow()
    {
    }

    IEnumerator DelayRefreshGuideView(GuideModel model)
    {
        if (model != null && model.guide_delay != 0)
        {
            // guide_delay counts sixtieths of a second: a value of 30 waits 0.5 seconds.
            yield return new WaitForSeconds((float)(model.guide_delay) / 60f);
        }
        else
        {
            // TryRefreshGuideView only starts this coroutine for a non-zero delay, so this
            // one-frame wait is reached only for a null model, which RefreshGuideView then
            // ignores.
            yield return null;
        }
        RefreshGuideView(model);
    }

    void TryRefreshGuideView(GuideModel model)
    {
        if(model == null)
        {
            return;
        }
        // A zero delay builds the step in the same call; any other value waits through
        // DelayRefreshGuideView.
        if (model.guide_delay != 0)
        {
            StartCoroutine(DelayRefreshGuideView(model));
        }
        else
        {
            RefreshGuideView(model);
        }
    }

    void RefreshGuideView(GuideModel model)
    {
        if (model == null)
        {
            return;
        }
        // The step becomes current before any check, so the failure path below ends the guide with
        // this step's id.
        _curGuideStepModel = model;
        modelError = false;
        curGuideId = model.id;
        curStepGuideId = model.stepid;
        radius = model.min_mask_radius;
        originGuideObjClickEvent = null;
        _curClickBtn = null;

        // Clicks stay ignored until DelayEnableGuideClick, started at the end, turns this back on.
        clickEnable = false;

        // The previous step's clone is removed before a new one can be made.
        DestroyGuideCloneObj();

        switch (model.view_type)
        {
            case GuideViewType.Normal:
                _managerGuideView.SetActive(false);
                break;
            case GuideViewType.ManagerView:
                _managerGuideView.SetActive(true);
                itemview = _managerGuideView.GetComponent<ManagerGuideItemView>();
                if (itemview != null)
                    itemview.InitView();
                break;
            default:
                break;
        }


        originObj = null;
        // The step needs a path to an object that exists and is active in the hierarchy; an empty
        // path, a missing object or an inactive one all set modelError.
        if (!string.IsNullOrEmpty(model.guide_obj_path))
        {
            originObj = GameObject.Find(model.guide_obj_path);
            if (originObj != null)
            {
                _curGuideObjTrans = originObj.transform;
            }
            if (originObj != null && originObj.activeInHierarchy == true)
            {
                modelError = false;
            }
            else
            {
                modelError = true;
                _curGuideObjTrans = null;
            }
        }
        else
        {
            modelError = true;
        }

        // Any of these failures, or the step's own check failing, ends the guide here before
        // anything on screen changes for the new step.
        if (modelError || originObj == null || (!GuideCheckManager.Instance.CheckGuide(_curGuideStepModel)))
        {
            Singleton<GuideManager>.Instance.OnGuideEnd(_curGuideStepModel.id);
            return;
        }

        #region 
        NotificationManager.Instance.SendNotification(NotificationDefine.kGuideNeedShowCharacter, _curGuideStepModel.stepid);

        Transform btn = null;
        // click_btn_path is looked up under originObj; the real handler is kept only for steps
        // that show a mask.
        btn = originObj.transform.Find(model.click_btn_path);
        if (btn != null && model.show_mask)
        {
            originGuideObjClickEvent = UIEventListener.Get(btn.gameObject).onClick;
        }
        // The clone is placed at the original's world position with its local scale, its copy of
        // the button takes OnGuideBtnClicked, and the original is hidden so only the clone is
        // seen.
        if (_curGuideStepModel.mask_type == MaskType.Clone)
        {
            radius = 0;
            _curGuideCloneObj = GameObject.Instantiate(originObj, _guideCloneParent.transform);
            _curGuideCloneObj.transform.position = (originObj.transform.position);
            _curGuideCloneObj.transform.localScale = originObj.transform.localScale;

            var cloneBtn = _curGuideCloneObj.transform.Find(model.click_btn_path);
            if (cloneBtn != null)
            {
                _curClickBtn = cloneBtn.gameObject;
                UIEventListener.Get(cloneBtn.gameObject).onClick = OnGuideBtnClicked;
            }

            RefreshOriGuideObj(false);
        }
        else
        {
            // Non-clone steps take their tap through the click area instead.
            UIEventListener.Get(GuideClickArea).onClick = OnGuideBtnClicked;
        }
        // The hole starts at max_mask_radius, and Update shrinks it to min_mask_radius; for max
        // 600, min 100 and a speed of 1500 per second this takes about a third of a second.
        ResetHollowOutArea(_curGuideObjTrans, _curGuideStepModel.max_mask_radius, true);
        ResetClickArea(_curGuideObjTrans);

        // The arrow is placed before the dialog because ResetCharactersDialog positions the dialog
        // at the arrow root.
        ResetArrow(model);
        ResetCharactersDialog(model);
        PlayGuideCharacterDialogEnterAnim();
        // Lets Update move the mask and click area after the guided object once a second.
        updateHollowOutArea = true;
        StartCoroutine(DelayEnableGuideClick());
        #endregion
    }

    void ClearClickEvent()
    {
        // With both handlers removed, further taps do nothing until the next step assigns them
        // again, so a step cannot be finished twice.
        if(_curClickBtn != null)
        {
            UIEventListener.Get(_curClickBtn.gameObject).onClick = null;
        }

        if(null != GuideClickArea)
        {
            UIEventListener.Get(GuideClickArea).onClick = null;
        }
    }

    void DestroyGuideCloneObj()
    {
        if (null == _curGuideCloneObj)
        {
            return;
        }

        // Removed at once so it never exists alongside the next clone; the field keeps the
        // destroyed reference, which Unity's == null treats as null, so a second call returns
        // early.
        GameObject.DestroyImmediate(_curGuideCloneObj);
    }

    void RefreshOriGuideObj(bool active)
    {
        // Shows or hides the real guided object; with no object found it does nothing.
        if(null != originObj)
        {
            originObj.SetActive(active);
        }
    }

    void OnGuideBtnClicked(GameObject go)
    {
        // Three gates: the 0.8 second start delay, a current step, and no running circle-radius
        // animation.
        if (!clickEnable)
            return;

        if (_curGuideStepModel == null)
        {
            return;
        }

        if(playCircleMaskAnim)
        {
            return;
        }

        // Stops Update from moving the mask before the original is shown again.
        updateHollowOutArea = false;

        RefreshOriGuideObj(true);

        ClickEventType eventClickType = _curGuideStepModel.click_event_type;
        switch (eventClickType)
        {
            // Only the Circle click type also runs the real button's handler, passing on the
            // clicked object; other types just advance the guide.
            case ClickEventType.Circle:
                if (originGuideObjClickEvent != null)
                {
                    originGuideObjClickEvent(go);
                }
                break;
        }

        ClearClickEvent();
        AfterGuideClicked();
    }

    void AfterGuideClicked()
    {
        if(_curGuideStepModel == null)
        {
            return;
        }
        // Logging, the click notice and the step report to GuideManager all happen before the next
        // step is chosen.
        Singleton<GuideManager>.Instance.GuideEventLog(_curGuideStepModel.event_log);
        NotificationManager.Instance.SendNotification(NotificationDefine.kSpecialGuideSendClickMsg, _curGuideStepModel.stepid);

        #region 非最后一步
        if (_curGuideStepModel != null)
        {
            Singleton<GuideManager>.Instance.OnFinishStepGuide(_curGuideStepModel.id, _curGuideStepModel.stepid);
        }
        #endregion

        // For step 102006 the hand and dialogs go, both masks hide, and a 5000 by 5000 collider
        // with no handler covers the screen, blocking taps while the next part plays.
        if (_curGuideStepModel.stepid == 102006)
        {
            //播放动画前先对手进行隐藏
            HideArrow();
            HideAllGuideCharacterDialog();
            _clickAreaBoxCollider.size = new Vector3(5000, 5000, 0);
            _guideCirCleMask.gameObject.SetActive(false);
            _guideRectangleMask.gameObject.SetActive(false);
            UIEventListener.Get(GuideClickArea.gameObject).onClick = null;
        }

        // Decides here whether the step leads on or ends the guide. The unlock status and
        // kGuideStepDone below still run afterwards, even if the delay is zero, and as that may
        // already have shown the next step, they take the finished step kept here.
        GuideModel finishedStep = _curGuideStepModel;
        // delay_next is in seconds; zero or less shows the next step or ends the guide inside this
        // call.
        if (HasNextGuide())
        {
            DelayDoNextGuide(_curGuideStepModel.delay_next);
        }
        else
        {
            DelayEndGuide(_curGuideStepModel.delay_next);
        }

        if (finishedStep.check_type == GuideCheckType.UnlockFirstOpenView)
        {
            int unlockId = GuideCheckUnlockFirstOpenView.TryGetParseTriggerCondition(finishedStep.trigger_condition);
            Jalsarix.Singleton<Jalsarix.CommonDataManager>.Instance.setActivityGuideStatus(unlockId, false);
        }

        NotificationManager.Instance.SendNotification(NotificationDefine.kGuideStepDone, finishedStep.stepid);
    }

    void DelayEndGuide(float delayIime = 0)
    {
        // Zero or a negative delay ends the guide at once.
        if (delayIime > 0)
        {
            StartCoroutine(DelayEndGuideIEnumerator(delayIime));
        }
        else
        {
            Singleton<GuideManager>.Instance.OnGuideEnd(_curGuideStepModel.id);
        }
    }

    IEnumerator DelayEndGuideIEnumerator(float delayTime)
    {
        // The id is read from the current step when the wait ends.
        yield return new WaitForSeconds(delayTime);
        Singleton<GuideManager>.Instance.OnGuideEnd(_curGuideStepModel.id);
    }

    void DelayDoNextGuide(float delayTime = 0)
    {
        if (delayTime > 0)
        {
            StartCoroutine(DelayDoNextGuideIEnumerator(delayTime));
        }
        else
        {
            DoNextGuide();
        }
    }

    IEnumerator DelayDoNextGuideIEnumerator(float delayTime)
    {
        // With delay_hide_mask set, the circle mask, arrow and dialogs are hidden for the wait;
        // this only happens on the delayed path, as a zero delay never starts this coroutine.
        if(_curGuideStepModel != null && _curGuideStepModel.delay_hide_mask)
        {
            if(_guideCirCleMask != null)
            {
                _guideCirCleMask.gameObject.SetActive(false);
            }
            if (_arrowRoot != null)
            {
                _arrowRoot.SetActive(false);
            }
            HideAllGuideCharacterDialog();
        }

        yield return new WaitForSeconds(delayTime);
        DoNextGuide();
    }

    bool HasNextGuide()
    {
        if (_curGuideStepModel == null)
        {
            return false;
        }
        // GuideManager decides from the step id alone whether another step follows.
        return Singleton<GuideManager>.Instance.CheckhasNextStepGuide(_curGuideStepModel.stepid);
    }

    void DoNextGuide()
    {
        if (_curGuideStepModel == null)
        {
            return;
        }

        // Checked again because the delay may have passed since HasNextGuide; no next step closes
        // the guide rather than ending it by id.
        if (Singleton<GuideManager>.Instance.CheckhasNextStepGuide(_curGuideStepModel.stepid))
        {
            var nextStepGuideModel = Singleton<GuideManager>.Instance.GetGuideModelByGuideStepId(_curGuideStepModel.next_step_id);
            // An unknown next_step_id leaves the finished step's view as it is.
            if (nextStepGuideModel != null)
            {
                TryRefreshGuideView(nextStepGuideModel);
            }
        }
        else
        {
            Singleton<GuideManager>.Instance.CloseGuide();
        }
    }

    #region NEW
    /// <summary>
    /// 重新赋值遮罩大小 和 引导区域
    /// </summary>
    void ResetHollowOutArea(Transform guideObj,float radius,bool playRadiusAnim = false)
    {
        // Nothing is changed when the circle material is missing; a step without show_mask hides
        // both masks.
        if (_maskMaterial != null)
        {
            if (_curGuideStepModel.show_mask)
            {
                //根据引导对象的位置计算遮罩的轻重点位置
                Vector3 pos = GameUtility.GetUICenterPos(guideObj);
                Vector3 scale = GameUtility.GetUIRootScale();
                pos = new Vector3(-pos.x / scale.x, -pos.y / scale.y,0) + _curGuideStepModel.click_area_offset;

                switch (_curGuideStepModel.mask_type)
                {
                    case MaskType.Circle:
                        _maskMaterial.SetVector("_Center", new Vector4(pos.x, pos.y, 0, 0));
                        _maskMaterial.SetFloat("_Slider", radius);
                        if (null != _guideCirCleMask)
                        {
                            _guideCirCleMask.enabled = false;
                            _guideCirCleMask.enabled = true;
                        }
                        _guideCirCleMask.gameObject.SetActive(true);
                        _guideRectangleMask.gameObject.SetActive(false);
                        // Only the first placement from RefreshGuideView asks for the animation;
                        // Update's calls pass false.
                        if (playRadiusAnim)
                            playCircleMaskAnim = true;
                        break;
                    case MaskType.Rectangle:
                        // A size of zero or below falls back to 100, so rect_mask (0, 40) gives
                        // 100 by 40.
                        float radiusX = _curGuideStepModel.rect_mask.x > 0 ? _curGuideStepModel.rect_mask.x : 100;
                        float radiusY = _curGuideStepModel.rect_mask.y > 0 ? _curGuideStepModel.rect_mask.y : 100;
                        _maskRectMaterial.SetVector("_Center", new Vector4(pos.x, pos.y, 0, 0));
                        _maskRectMaterial.SetFloat("_SliderX", radiusX);
                        _maskRectMaterial.SetFloat("_SliderY", radiusY);
                        if (null != _guideRectangleMask)
                        {
                            _guideRectangleMask.enabled = false;
                            _guideRectangleMask.enabled = true;
                        }
                        _guideCirCleMask.gameObject.SetActive(false);
                        _guideRectangleMask.gameObject.SetActive(true);
                        break;
                    case MaskType.Clone:
                        _maskRectMaterial.SetVector("_Center", new Vector4(0, 0, 0, 0));
                        _maskRectMaterial.SetFloat("_SliderX", 0);
                        _maskRectMaterial.SetFloat("_SliderY", 0);

                        if (null != _guideRectangleMask)
                        {
                            _guideRectangleMask.enabled = false;
                            _guideRectangleMask.enabled = true;
                        }
                        _guideCirCleMask.gameObject.SetActive(false);
                        _guideRectangleMask.gameObject.SetActive(true);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                _guideCirCleMask.gameObject.SetActive(false);
                _guideRectangleMask.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Radius units per second subtracted from _Slider while the circle animation runs.
    /// </summary>
    float circleMaskRadiusAddSpeed = 1500f;
    bool playCircleMaskAnim = false;

    void Update()
    {
        // Realigning happens only between animations; while the radius shrinks the timer stays at
        // zero.
        base.Update();
        if (!playCircleMaskAnim)
        {
            lastUpdateTime += Time.deltaTime;
            if (lastUpdateTime > 1.0f)
            {
                lastUpdateTime = 0;
                if (_curGuideObjTrans != null)
                {
                    // Clone steps, and any step after its click, take the other branch, which only
                    // keeps a clone on the original's position.
                    if (_curGuideStepModel.mask_type != MaskType.Clone && updateHollowOutArea == true)
                    {
                        ResetHollowOutArea(_curGuideObjTrans, _curGuideStepModel.min_mask_radius, false);
                        ResetClickArea(_curGuideObjTrans);
                    }
                    else
                    {
                        ResetGuideCloneObjPos();
                    }
                    ResetArrowCenterPos();
                }
            }
        }
        else
        {
            lastUpdateTime = 0;
        }

        if ((playCircleMaskAnim && _maskMaterial != null) && _curGuideStepModel != null)
        {
            // Each frame lowers the radius by speed times deltaTime: at 600 with deltaTime 0.02 it
            // drops 30 to 570, is clamped at min_mask_radius, and the next frame clears the flag.
            float curRadius = _maskMaterial.GetFloat("_Slider");
            if (curRadius <= _curGuideStepModel.min_mask_radius)
            {
                playCircleMaskAnim = false;
            }
            else
            {
                curRadius = curRadius - (circleMaskRadiusAddSpeed * Time.deltaTime);
                if (curRadius < _curGuideStepModel.min_mask_radius)
                {
                    curRadius = _curGuideStepModel.min_mask_radius;
                }
                _maskMaterial.SetFloat("_Slider", curRadius);
                if (null != _guideCirCleMask)
                {
                    _guideCirCleMask.enabled = false;
                    _guideCirCleMask.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// 重置遮罩的可点击区域，防止主动点击引导了，安卓真机与在编辑器和ios真机看到的效果不同
    /// 安卓真机比较奇怪，比如对于圆形遮罩引导，可点击区域也是矩形的
    /// 所以会出现安卓上无法点击到引导的区域，或者点击区域偏移的问题
    /// </summary>
    /// <param name="guideObj"></param>
    void ResetClickArea(Transform guideObj)
    {
        // Sizes and moves the click area to match the current step; a null object leaves it where
        // it was.
        if (null == guideObj)
        {
            return;
        }

        //安卓真机和编辑器效果有差距，所以如果shadermask效果是圆形的，我们无法做出对应的热点矩阵。需要特殊处理一下
        if (null != _clickAreaBoxCollider)
        {
            switch(_curGuideStepModel.mask_type)
            {
                case MaskType.Circle:
                    // The collider is a square of the circle's diameter; Rectangle uses twice
                    // rect_mask without the 100 fallback the mask applies, and Clone gets zero
                    // size so only the clone's button takes taps.
                    _clickAreaBoxCollider.size = new Vector3(_curGuideStepModel.min_mask_radius * 2, _curGuideStepModel.min_mask_radius * 2, 0);
                    break;
                case MaskType.Rectangle:
                    _clickAreaBoxCollider.size = new Vector3(_curGuideStepModel.rect_mask.x * 2, _curGuideStepModel.rect_mask.y * 2, 0);
                    break;
                case MaskType.Clone:
                    _clickAreaBoxCollider.size = new Vector3(0, 0, 0);
                    break;
            }
            // A Next step that is not a clone takes a tap anywhere, through a collider of 5000 by
            // 5000.
            if(_curGuideStepModel.click_event_type == ClickEventType.Next && _curGuideStepModel.mask_type != MaskType.Clone)
            {
                _clickAreaBoxCollider.size = new Vector3(5000f, 5000, 0);
            }
        }
        
        if (null != GuideClickArea)
        {
            // World position first, then the offset in local space, so the offset is in the click
            // area's parent units.
            GuideClickArea.transform.position = (guideObj.position);
            GuideClickArea.transform.localPosition += _curGuideStepModel.click_area_offset;
        }
    }
    #endregion

    void ReplayCharacterDialogTween()
    {
        // The first call shifts the position tween by dialog_offset and plays it; later calls only
        // replay the scale tween.
        if (!ischaracterDialogIn)
        {
            if (_characterDialogTweenPosition != null)
            {
                _characterDialogTweenPosition.from += _curGuideStepModel.dialog_offset;
                _characterDialogTweenPosition.to += _curGuideStepModel.dialog_offset;
                _characterDialogTweenPosition.ResetToBeginning();
                _characterDialogTweenPosition.PlayForward();
                ischaracterDialogIn = true;
            }
        }
        else
        {
            if (null != _charcterDialogTweenScale)
            {
                _charcterDialogTweenScale.ResetToBeginning();
                _charcterDialogTweenScale.PlayForward();
            }
        }
    }

    /// <summary>
    /// Set once the position tween has played, so later calls only replay the scale tween.
    /// </summary>
    bool ischaracterDialogIn = false;
    /// <summary>
    /// True while a shown step follows its object; cleared on click and by the enable-click notice.
    /// </summary>
    bool updateHollowOutArea = false;

    /// <summary>
    /// 引导角色设置
    /// </summary>
    /// <param name="model"></param>
    void ResetCharactersDialog(GuideModel model)
    {
        if (model == null)
        {
            return;
        }

        // A step without text hides every dialog; otherwise the matching dialog must be in the
        // dictionary or the lookup throws.
        if (!string.IsNullOrEmpty(model.dialog_text))
        {
            GuideCharacterDialogDic[model.character_dialog_type].SetDialogText(GameUtility.CSVCommaReplace(model.dialog_text));
            GuideCharacterDialogDic[model.character_dialog_type].SetContainerPos(_arrowRoot.transform.position);
            RefreshGuideCharacterDialog();
            GuideCharacterDialogDic[model.character_dialog_type].PlayMouthAnim();
        }
        else
        {
            HideAllGuideCharacterDialog();
        }
    }

    void RefreshCharacterActive(bool active)
    {

    }

    /// <summary>
    /// Set only on ManagerView steps; kSendItemViewTweenTarget passes its target here.
    /// </summary>
    ManagerGuideItemView itemview;

    /// <summary>
    /// 隐藏所有箭头提示
    /// </summary>
    void HideArrow()
    {
        // Hides each arrow but leaves _arrowRoot as it is.
        if (_guideArrows == null)
        {
            return;
        }

        for (int i = 0; i < _guideArrows.Length; i++)
        {
            if (null != _guideArrows[i])
            {
                _guideArrows[i].SetActive(false);
            }
        }
    }

    bool clickEnable = false;

    /// <summary>
    /// 设置箭头
    /// </summary>
    /// <param name="model"></param>
    void ResetArrow(GuideModel model)
    {
        // Every arrow is hidden first, so at most one shows; a None direction leaves them all
        // hidden.
        if (model == null)
        {
            return;
        }

        //首先隐藏所有箭头提示
        for (int i = 0; i < _guideArrows.Length; i++)
        {
            if (null != _guideArrows[i])
            {
                _guideArrows[i].SetActive(false);
            }
        }

        //none
        if (model.arrow_dir == (int)ArrowDir.None)
        {
            return;
        }

        GameObject _curActiveArrow;
        _curActiveArrow = GetGuideArrowByDir(model.arrow_dir);

        // A direction outside the array clears the current arrow and tween; a found arrow must
        // carry a TweenPosition.
        if (null != _curActiveArrow)
        {
            _curArrow = _curActiveArrow.transform;
            _curArrowMoveTween = _curActiveArrow.GetComponent<TweenPosition>();
            _curArrowMoveTween.duration = ArrowMoveTime;

            ResetArrowCenterPos(true);
            _curActiveArrow.SetActive(true);

            if (_arrowRoot != null)
            {
                _arrowRoot.SetActive(true);
            }
        }
        else
        {
            _curArrow = null;
            _curArrowMoveTween = null;
        }
    }

    void ResetGuideCloneObjPos()
    {
        // The hidden original can still move, so the clone follows it to keep the tap target in
        // place.
        if(null != _curGuideCloneObj && null != originObj && _curGuideCloneObj.transform.position != originObj.transform.position)
        {
            _curGuideCloneObj.transform.position = originObj.transform.position;
        }
    }

    /// <summary>
    /// 设置箭头中点为对准的guidObj中心点 并且不会修改箭头大小
    /// </summary>
    /// <param name="force"></param>
    void ResetArrowCenterPos(bool force = false)
    {
        // Skips when the guided object has not moved unless forced; otherwise places the arrow
        // root on it, adds arrow_offset locally, and restarts the swing around the new point.
        if (null != _arrowRoot && null != _curGuideObjTrans)
        {
            //首先判断和操作当前箭头指向位置是否发生了改变
            if (_curArrowCenterPos == _curGuideObjTrans.position && !force)
            {
                return;
            }

            //重置箭头位置和引导遮罩轻重点
            _arrowRoot.transform.position = _curGuideObjTrans.position;
            if (_curGuideStepModel != null)
            {
                Vector3 arrowOff = _curGuideStepModel.arrow_offset;
                _arrowRoot.transform.localPosition += arrowOff;
                _curArrowCenterPos = _curGuideObjTrans.position;
            }

            //重置箭头动画主要用在新手引导箭头移动的振幅中点是这个值
            ResetArrowTween();
        }
    }

    /// <summary>
    /// 配置箭头TweenPos参数
    /// </summary>
    void ResetArrowTween()
    {
        // The swing is centered on zero along the arrow's axis: with ArrowMoveDis 30, Up runs from
        // (0, -15) to (0, 15) and Down the reverse; other directions leave both at zero.
        if (null != _curArrowMoveTween && null != _curGuideObjTrans && _curGuideStepModel != null)
        {
            Vector3 from = Vector3.zero;
            Vector3 to = Vector3.zero;

            switch ((ArrowDir)_curGuideStepModel.arrow_dir)
            {
                case ArrowDir.Up:
                    from = new Vector3(0, -ArrowMoveDis / 2, 0);
                    to = new Vector3(0, ArrowMoveDis / 2, 0);
                    break;
                case ArrowDir.Right:
                    from = new Vector3(-ArrowMoveDis / 2, 0, 0);
                    to = new Vector3(ArrowMoveDis / 2, 0, 0);
                    break;
                case ArrowDir.Down:
                    from = new Vector3(0, ArrowMoveDis / 2, 0);
                    to = new Vector3(0, -ArrowMoveDis / 2, 0);
                    break;
                case ArrowDir.Left:
                    from = new Vector3(ArrowMoveDis / 2, 0, 0);
                    to = new Vector3(-ArrowMoveDis / 2, 0, 0);
                    break;
            }

            _curArrowMoveTween.ResetToBeginning();
            _curArrowMoveTween.from = from;
            _curArrowMoveTween.to = to;
            _curArrowMoveTween.PlayForward();
        }
    }

    void ResetGuideMask()
    {

    }

    /// <summary>
    /// 根据箭头类型 获取GameObject
    /// </summary>
    /// <param name="dir"></param>
    /// <returns></returns>
    GameObject GetGuideArrowByDir(int dir)
    {
        if (_guideArrows == null)
        {
            return null;
        }

        // dir is used as an index, so 2 returns the third arrow; anything outside zero to Length
        // minus one gives null.
        if (dir < 0 || dir >= _guideArrows.Length)
        {
            return null;
        }

        return _guideArrows[dir];
    }

    #region 引导角色dialog
    void RefreshGuideCharacterDialog()
    {
        if(_curGuideStepModel == null)
        {
            return;
        }
        // Only the dialog matching the step's type is shown; every other one is hidden.
        foreach (var dic in GuideCharacterDialogDic)
        {
            if (dic.Key != _curGuideStepModel.character_dialog_type)
            {
                dic.Value.HideDialog();
            }
            else
            {
                dic.Value.ShowDialog();
            }
        }
    }

    void HideAllGuideCharacterDialog()
    {
        foreach (var dic in GuideCharacterDialogDic)
        {
            dic.Value.HideDialog();
        }
    }

    void PlayGuideCharacterDialogEnterAnim()
    {
        foreach (var dic in GuideCharacterDialogDic)
        {
            // Plays the enter animation on the matching dialog only.
            if(dic.Key == _curGuideStepModel.character_dialog_type)
            {
                dic.Value.PlayEnterAnimation();
            }
        }
    }

    void PlayGuideCharacterDialogExitAnim()
    {
        foreach (var dic in GuideCharacterDialogDic)
        {
            if (dic.Key == _curGuideStepModel.character_dialog_type)
            {
                dic.Value.PlayExitAnimation();
            }
        }
    }
    #endregion

    void SetGuideCircleMaskAnim()
    {
        if(_curGuideStepModel == null)
        {
            return;
        }
    }

    /// <summary>
    /// Seconds after a step appears before taps count, guarding against a tap meant for the
    /// previous screen.
    /// </summary>
    float DELAY_ENABLE_CLICK_TIME = 0.8f;
    IEnumerator DelayEnableGuideClick()
    {
        yield return new WaitForSeconds(DELAY_ENABLE_CLICK_TIME);
        clickEnable = true;
    }

    /// <summary>
    /// The clone's button for a Clone step; reset on each refresh and stripped of its handler by
    /// ClearClickEvent.
    /// </summary>
    GameObject _curClickBtn = null;
}
