/*
 * Plays the reward reveal after a gift box is opened. GiftBoxRewardItem is one reward card, and it
 * fills its own labels in Start from the RewardConfig the view gives it. GiftBoxRewardView counts
 * the rewards that get a layout slot and closes at once if there are none. Otherwise it spawns the
 * timed or achievement box animator and lays out end positions for one to three cards. It then
 * runs CollectAnim, which drops the box and flies the cards out one after another. The close area
 * becomes clickable only after the last card has flown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Logic.Localization;
using Jalsarix;
using UnityEngine;

namespace View.Feature.GiftBox
{
    /// <summary>
    /// RewardConfig must be set before Start runs. The view assigns it right after Instantiate, in
    /// the same frame.
    /// </summary>
    public class GiftBoxRewardItem : MonoBehaviour
    {

        [HideInInspector] public GiftBoxRewardConfig RewardConfig;

        [SerializeField] private UILabel _rewardInfo;
        [SerializeField] private UILabel _rewardContent;
        [SerializeField] private UISprite _rewardImg;
        [SerializeField] public GameObject _rotateLight;

        void Start()
        {
            // Type 3 maps num to a duration: close to 3 gives 7, close to 4 gives 14, anything
            // else gives 1. The sprite name is built from it, e.g. "7D_Icon", and the amount
            // always reads "x1".
            if (RewardConfig.rewardType == 3)
            {
                int timeLenth = 1;
                if (Math.Abs(RewardConfig.num - 3) < 0.1)
                {
                    timeLenth = 7;
                }
                else if (Math.Abs(RewardConfig.num - 4) < 0.1)
                {
                    timeLenth = 14;
                }
                _rewardImg.spriteName = $"{timeLenth}D_Icon";

                // 配合iso直接打1
                _rewardInfo.text = "x1";
            }

            // 这里做一个不一样的操作 cash直接打中文
            else if (RewardConfig.rewardType==2 && _rewardContent)
            {
                // Cash (type 2) also gets a localized content line. A cash card without a content
                // label falls through to the plain "x" + num text.
                _rewardInfo.text = $"x{RewardConfig.num}";
                _rewardContent.text=LocalizationManager.Instance.GetLocalizationValue("RewardItem_Cash/Desc/CashExpress:455");
            }
            else
            {
                _rewardInfo.text = $"x{RewardConfig.num}";
            }
           
            // The light starts hidden and is shown by ShowRotateLight once the card has finished
            // flying.
            _rotateLight.SetActive(false);

            
            
        }

        public void ShowRotateLight()
        {
            _rotateLight.SetActive(true);
        }
    }
    public class GiftBoxRewardView : PinWindowBase
    {
        private const float CellHight = 300;
        private const float CellWidth = 330;

        [SerializeField] private Transform _windowContainer;

        [SerializeField] private Transform _closeArea;

        [SerializeField] private GiftBoxRewardItem _rewardItemGold;
        [SerializeField] private GiftBoxRewardItem _rewardItemGlid;
        [SerializeField] private GiftBoxRewardItem _rewardItemCash;
        [SerializeField] private GiftBoxRewardItem _rewardItemTime;

        [SerializeField] private Vector2 _cellStartPositon = new Vector2(0, -500f);
        private Vector2[] _cellEndPosition;

        [SerializeField] private Animator _timedBoxAnimator;

        [SerializeField] private Animator _achievementBoxAnimator;
        private Animator _boxAnimator;

        [SerializeField] private float _flyAnimaDuration = 0.3f;
        [SerializeField] private float _cardZoomAnimaDuration = 1.5f;
        [SerializeField] private float _boxFropAnimaDuration = 2.0f;
        [SerializeField] private float _boxWiggleAnim = 0.6f;

        [SerializeField] AnimationCurve _cardZoomAnimaCurve;

        protected override void InitWindow(BaseWindowContextData baseWindowContextData)
        {
            WindowContextData_GiftBoxReward giftBoxData = baseWindowContextData as WindowContextData_GiftBoxReward;
            List<GiftBoxRewardConfig> giftBoxRewardConfigs = giftBoxData.GiftBoxViewModel.config.RewardConfig;

            int rewardCellCount = GetRewardCellCount(giftBoxRewardConfigs);
            // An empty list, or one holding only type 5 rewards, closes the window after a 0.1
            // second wait without playing the box.
            if (rewardCellCount <= 0)
            {
                StartCoroutine(NoRewardCell());
            }
            else
            {
                GiftType giftType = giftBoxData.GiftType;
                if (giftType == GiftType.Time)
                {
                    _boxAnimator = Instantiate(_timedBoxAnimator, _windowContainer);
                }
                else
                {
                    _boxAnimator = Instantiate(_achievementBoxAnimator, _windowContainer);
                }
                // One card sits at x 0. Two sit at x -165 and 165. Three sit at x -330, 0 and 330.
                // All share y 300.
                _cellEndPosition = WrapPosition(rewardCellCount);
                StartCoroutine(CollectAnim(giftBoxData.GiftBoxViewModel, OnCollectAnimFinished));
            }
        }

        private IEnumerator NoRewardCell()
        {
            yield return new WaitForSeconds(0.1f);
            GameUIUtils.OnCloseWindow(WindowID.WindowID_GiftBoxRewardView, true);
        }

        private void OnCollectAnimFinished()
        {
            UIEventListener.Get(_closeArea.gameObject).onClick = (go) =>
            {
                GameUIUtils.OnCloseWindow(WindowID.WindowID_GiftBoxRewardView, true);
            };
        }

        /// <summary>
        /// Type 5 entries are not counted, so they take no layout slot.
        /// </summary>
        private int GetRewardCellCount(List<GiftBoxRewardConfig> giftBoxRewardConfigs)
        {
            int n = 0;
            foreach (GiftBoxRewardConfig config in giftBoxRewardConfigs)
            {
                if (config.rewardType == 5)
                {
                    continue;
                }
                n++;
            }
            return n;
        }

        private Vector2[] WrapPosition(int cellCount)
        {
            if (cellCount == 1)
            {
                return new Vector2[] { new Vector2(0, CellHight) };
            }
            else if (cellCount == 2)
            {
                return new Vector2[] { new Vector2(-1 * CellWidth / 2, CellHight), new Vector2(CellWidth / 2, CellHight) };
            }
            else if (cellCount == 3)
            {
                return new Vector2[] { new Vector2(-1 * CellWidth, CellHight), new Vector2(0, CellHight), new Vector2(CellWidth, CellHight) };
            }

            return null;
        }

        IEnumerator CollectAnim(GiftBoxViewModel giftBoxViewModel, System.Action onFinished)
        {
            // Waits one frame before enabling the box animator, then lets the drop animation run
            // for its full duration before the first card appears.
            yield return null;

            _boxAnimator.enabled = true;

            yield return new WaitForSeconds(_boxFropAnimaDuration);

            List<GiftBoxRewardConfig> giftBoxRewardConfigs = giftBoxViewModel.config.RewardConfig;
            int cellIndex = 0;
            for (int i = 0; i < giftBoxRewardConfigs.Count; i++)
            {
                var giftBoxRewardConfig = giftBoxRewardConfigs[i];
                int rewardType = giftBoxRewardConfig.rewardType;
                GiftBoxRewardItem instantiateObj = null;
                switch (rewardType)
                {
                    case 1:
                        instantiateObj = _rewardItemGold;
                        break;
                    case 2:
                        instantiateObj = _rewardItemCash;
                        break;
                    case 3:
                        instantiateObj = _rewardItemTime;
                        break;
                    case 4:
                        instantiateObj = _rewardItemGlid;
                        break;
                }

                if (null == instantiateObj)
                {
                    continue;
                }

                // Each card starts at zero scale at the start position, so it is invisible until
                // Fly scales it up.
                var instntiatedItem = Instantiate(instantiateObj, _windowContainer);
                instntiatedItem.RewardConfig = giftBoxRewardConfig;
                instntiatedItem.transform.localScale = new Vector2(0, 0);
                instntiatedItem.transform.localPosition = _cellStartPositon;

                // Only the cards counted for the layout take end positions, so skipped types
                // leave no gap and the last card is the last position.
                yield return Fly(instntiatedItem.gameObject, cellIndex, cellIndex == _cellEndPosition.Length - 1);
                // cellIndex moves only for cards actually shown, so skipped rewards leave no gap
                // in the row.
                cellIndex++;
            }

            if (onFinished != null)
            {
                onFinished();
            }
        }

        /// <summary>
        /// Each card scales from 0 to 0.8 while it moves to its slot over the fly duration, and the
        /// box gets an OpenBox trigger. For the last card, one frame later the box's LightEffect is
        /// switched off. After the flight the card's light turns on and a zoom from 0.8 to 1 plays
        /// on the card curve.
        /// </summary>
        IEnumerator Fly(GameObject cell, int cellIndex, bool lastOne = false)
        {
            {
                var scaleComp = cell.GetComponent<TweenScale>() == null ? cell.AddComponent<TweenScale>() : cell.GetComponent<TweenScale>();
                scaleComp.from = Vector2.zero;
                scaleComp.to = new Vector2(0.8f, 0.8f);
                scaleComp.duration = _flyAnimaDuration;
                scaleComp.PlayForward();

                var posComp = cell.GetComponent<TweenPosition>() == null ? cell.AddComponent<TweenPosition>() : cell.GetComponent<TweenPosition>();
                posComp.from = _cellStartPositon;
                posComp.to = _cellEndPosition[cellIndex];
                posComp.duration = _flyAnimaDuration;
                posComp.PlayForward();

                _boxAnimator.SetTrigger("OpenBox");

                if (lastOne)
                {
                    yield return null;
                    _boxAnimator.GetComponent<BoxAnimSortOrderFixed>().LightEffect = false;
                }
            }

            yield return new WaitForSeconds(_flyAnimaDuration);

            cell.GetComponent<GiftBoxRewardItem>().ShowRotateLight();
            // Adds a second TweenScale rather than reusing the first, so the zoom plays with its
            // own duration and curve.
            var scaleThenComp = cell.AddComponent<TweenScale>();
            scaleThenComp.from = new Vector2(0.8f, 0.8f);
            scaleThenComp.to = Vector2.one;
            scaleThenComp.duration = _cardZoomAnimaDuration;
            scaleThenComp.animationCurve = _cardZoomAnimaCurve;
            scaleThenComp.PlayForward();

            // With the defaults (wiggle 0.6, fly 0.3) this waits 0.3 seconds, so each card takes
            // 0.6 seconds before the next starts. A fly time longer than the wiggle gives a wait
            // of 0.
            yield return new WaitForSeconds(Math.Max(_boxWiggleAnim - _flyAnimaDuration, 0));
        }

        protected override void OnDestroyWindow()
        {
        }
    }
}
