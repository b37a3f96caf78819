/*
 * Static lookups into the decoration table, built lazily from two CSVModelManager lists and then
 * cached. Reward names follow fixed shapes: a badge reward is a badge_name followed by one stage
 * digit, and a new cloth reward is type, item id and count joined by underscores. Every lookup
 * scans the table linearly; most return the first match, but both GetBageName overloads keep
 * scanning, so the last matching row wins there.
 */
using System;
using System.Collections.Generic;

namespace Jalsarix.Event
{
    public sealed class EventResourceHelper
    {
        private static List<DecorationModel> _DecorationModels;

        public static List<DecorationModel> DecorationModels
        {
            get
            {
                // The table is rebuilt while null or empty, so if both source lists are empty it
                // is rebuilt on every access.
                if (_DecorationModels == null || _DecorationModels.Count <= 0)
                {
                    InitDecorations();
                }
                return _DecorationModels;
            }
        }

        private static void InitDecorations()
        {
            _DecorationModels = new List<DecorationModel>();
            // Rows from DecorationModelList come first, so first-match lookups prefer them over
            // persistent rows.
            _DecorationModels.AddRange(InstanceManager.Instance.CSVModelManager.DecorationModelList);
            _DecorationModels.AddRange(InstanceManager.Instance.CSVModelManager.PersistenceDecorationModelList);
        }

        /// <summary>
        /// badgeSpriteName is left as passed when the name is empty or no row matches.
        /// </summary>
        public static void GetBageName(string rewardName, ref string badgeSpriteName)
        {
            if (string.IsNullOrEmpty(rewardName))
            {
                return;
            }
            // Only the last character is the stage: "star3" gives badge "star" and stage 3; a
            // non-digit last character gives stage 0.
            string badgeName = rewardName.Substring(0, rewardName.Length - 1);
            int eventStage = 0;
            int.TryParse(rewardName.Substring(rewardName.Length - 1), out eventStage);
            foreach (DecorationModel model in DecorationModels)
            {
                if (badgeName == model.badge_name)
                {
                    // Integer division maps stages 1 to 3 to index 0, 4 to 6 to 1 and 7 to 9 to 2;
                    // stage 0 gives -1 / 3 = 0, gold, since C# truncates toward zero.
                    switch ((eventStage - 1) / 3)
                    {
                        case 0:
                            badgeSpriteName = model.badge_gold_sprite;
                            break;
                        case 1:
                            badgeSpriteName = model.badge_silver_sprite;
                            break;
                        case 2:
                            badgeSpriteName = model.badge_copper_sprite;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// eventId is the id of the first row whose badge_name matches, else -1; badgeNumber is the
        /// parsed stage digit, 0 if not a digit; both are -1 for an empty name.
        /// </summary>
        public static void BadgeInfo(string rewardName, out int eventId, out int badgeNumber)
        {
            if (string.IsNullOrEmpty(rewardName))
            {
                eventId = -1;
                badgeNumber = -1;
                return;
            }
            string badgeName = rewardName.Substring(0, rewardName.Length - 1);
            int.TryParse(rewardName.Substring(rewardName.Length - 1), out badgeNumber);
            eventId = -1;
            foreach (DecorationModel model in DecorationModels)
            {
                if (badgeName == model.badge_name)
                {
                    eventId = model.id;
                    return;
                }
            }
        }

        /// <summary>
        /// Exact suit_name match gives that row's id; empty names and misses give -1.
        /// </summary>
        public static void LegacyClothInfo(string rewardName, out int mapId)
        {
            if (string.IsNullOrEmpty(rewardName))
            {
                mapId = -1;
                return;
            }
            foreach (DecorationModel model in DecorationModels)
            {
                if (rewardName == model.suit_name)
                {
                    mapId = model.id;
                    return;
                }
            }
            mapId = -1;
        }

        /// <summary>
        /// "cloth_12_3" gives type "cloth", item 12 and count 3; the string needs at least three
        /// parts, and non-numeric parts give 0.
        /// </summary>
        public static void NewClothReward(string reward, out int itemId, out string rewardType, out int number)
        {
            string[] parts = reward.Split('_');
            rewardType = parts[0];
            int.TryParse(parts[1], out itemId);
            int.TryParse(parts[2], out number);
        }

        public static void GetBageName(string rewardName, ref string badgeSpriteName, ref int badgeStar)
        {
            if (string.IsNullOrEmpty(rewardName))
            {
                return;
            }
            string badgeName = rewardName.Substring(0, rewardName.Length - 1);
            int eventStage = 0;
            int.TryParse(rewardName.Substring(rewardName.Length - 1), out eventStage);
            foreach (DecorationModel model in DecorationModels)
            {
                if (badgeName == model.badge_name)
                {
                    int index = (eventStage - 1) / 3;
                    // Stars fall within each tier of three: stage 1 gives 3, 2 gives 2, 3 gives 1,
                    // and 4 gives 4 - 4 + 3 = 3 again; stage 0 gives 4.
                    badgeStar = 4 - eventStage + index * 3;
                    switch (index)
                    {
                        case 0:
                            badgeSpriteName = model.badge_gold_sprite;
                            break;
                        case 1:
                            badgeSpriteName = model.badge_silver_sprite;
                            break;
                        case 2:
                            badgeSpriteName = model.badge_copper_sprite;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Sprite of the first row whose suit_name equals the reward name, or an empty string when
        /// none does.
        /// </summary>
        public static string GetSuitName(string rewardName)
        {
            foreach (DecorationModel model in DecorationModels)
            {
                if (model.suit_name == rewardName)
                {
                    return model.suit_sprite_name;
                }
            }
            return string.Empty;
        }

        public static string GetDressedSuitName(string rewardName)
        {
            foreach (DecorationModel model in DecorationModels)
            {
                if (model.suit_name == rewardName)
                {
                    return model.suit_dressed_name;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Both ref values stay as passed when no suit matches.
        /// </summary>
        public static void GetAvatorInfo(string suitName, ref string avatorName, ref string avatorbg)
        {
            for (int i = 0, imax = DecorationModels.Count; i < imax; i++)
            {
                DecorationModel decoration = DecorationModels[i];
                if (decoration.suit_name == suitName)
                {
                    avatorName = decoration.avator_icon;
                    avatorbg = decoration.avator_bg;
                    break;
                }
            }
        }

        public static string GetAvatorBackgroundByEvent(string eventName)
        {
            for (int i = 0, imax = DecorationModels.Count; i < imax; i++)
            {
                DecorationModel decoration = DecorationModels[i];
                if (decoration.event_name == eventName)
                {
                    return decoration.avator_bg;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns null when no suit matches, so callers must check the result.
        /// </summary>
        public static DecorationModel GetDecorationInfo(string suitName)
        {
            for (int i = 0, imax = DecorationModels.Count; i < imax; i++)
            {
                DecorationModel decoration = DecorationModels[i];
                if (decoration.suit_name == suitName)
                {
                    return decoration;
                }
            }
            return null;
        }

        /// <summary>
        /// First row with this exact event_name, or null.
        /// </summary>
        public static DecorationModel GetDecorationModel(string eventName)
        {
            for (int i = 0, imax = DecorationModels.Count; i < imax; i++)
            {
                DecorationModel decoration = DecorationModels[i];
                if (decoration.event_name == eventName)
                    return decoration;
            }
            return null;
        }
    }
}
