/*
 * Plain settings bag for a reward popup: failure and tutorial flags, counts, elapsed-time text,
 * which sections to show, star counts, accuracy percentage, trophy level and an icon URL.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class AdventureRewardPopupParameters
    {
        public bool failed;

        public bool isTutorial;
        public int newWordsNum;
        public int conversationsNum;
        public string speedElapsedTime = string.Empty;

        public bool showAccuracy;
        public bool showSpeed;
        public bool showTrophy;
        public bool showMods;

        public int accuracyStarsCount;
        public int speedStarsCount;
        public int accuracyPercentage;
        public int trophyLevel;
        public string iconURL;
    }
}
