using System;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// The player's progress in one activity, kept in persisted globals under
    /// "progress.activities.ID.": goals done and whether it was ever completed, and per mod
    /// (SPEED, ACCURACY, DUAL, or NORMAL for none) the answers and time of the current run plus
    /// the best accuracy and time. The mod being played is runtime state shared by every
    /// ActivityState of the activity ("runtime.activities.ID.mod"). Star targets come from the
    /// activity's mod strings: accuracy targets are shares of the questions, speed targets seconds.
    /// </summary>
    public class ActivityState
    {
        public const string SPEED = "SPEED";
        public const string ACCURACY = "ACCURACY";
        public const string DUAL = "DUAL";
        public const string NORMAL = "NORMAL";

        private bool newUser;

        public ActivityState(ActivityVO activity)
        {
            this.activity = activity;
            foreach (string key in new string[] { "goals_total", "goals_completed", "complete", "best_accuracy", "best_time", "timer_end" })
            {
                PersistenceShim.Instance.Persist(Key(key), null, false);
            }
            newUser = !IsComplete();
        }

        public ActivityVO activity { get; private set; }

        private string Key(string name)
        {
            return "progress.activities." + activity.id + "." + name;
        }

        private string ModKey(string name)
        {
            return Key(GetActiveMod() + "." + name);
        }

        private string RuntimeKey(string name)
        {
            return "runtime.activities." + activity.id + "." + name;
        }

        private static long Now()
        {
            return DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond;
        }

        /// <summary>
        /// Prefix for this activity's saved state in the active mod, e.g.
        /// "progress.activities.a1.SPEED.".
        /// </summary>
        public string GetPersistencePrefix()
        {
            return Key(GetActiveMod() + ".");
        }

        #region Mods

        public string GetActiveMod()
        {
            string mod = Globals.Instance.Get<string>(RuntimeKey("mod"));
            return string.IsNullOrEmpty(mod) ? NORMAL : mod;
        }

        public void SetActiveMod(string mod)
        {
            Globals.Instance.Set(RuntimeKey("mod"), mod);
        }

        public bool IsModActive()
        {
            return GetActiveMod() != NORMAL;
        }

        public bool IsSpeedActive()
        {
            string mod = GetActiveMod();
            return mod == SPEED || mod == DUAL;
        }

        public bool IsAccActive()
        {
            string mod = GetActiveMod();
            return mod == ACCURACY || mod == DUAL;
        }

        /// <summary>
        /// Starts the active mod's run again: no answers and no time.
        /// </summary>
        public void clearModState()
        {
            Globals.Instance.Set(ModKey("total_correct"), 0);
            Globals.Instance.Set(ModKey("total_wrong"), 0);
            Globals.Instance.Set(ModKey("time_spent"), 0);
            Globals.Instance.Set(RuntimeKey("speed_start"), 0L);
        }

        #endregion

        #region Goals

        public int GetGoalsTotal()
        {
            return Globals.Instance.Get<int>(Key("goals_total"));
        }

        public void SetGoalsTotal(int total)
        {
            Globals.Instance.Set(Key("goals_total"), total);
        }

        public int GetGoalsCompleted()
        {
            return Globals.Instance.Get<int>(Key("goals_completed"));
        }

        /// <summary>
        /// Reaching the goal total marks the activity complete for good.
        /// </summary>
        public void SetGoalsCompleted(int completed)
        {
            Globals.Instance.Set(Key("goals_completed"), completed);
            int total = GetGoalsTotal();
            if (total > 0 && completed >= total)
            {
                Globals.Instance.Set(Key("complete"), true);
            }
        }

        public bool IsComplete()
        {
            return Globals.Instance.Get<bool>(Key("complete"));
        }

        /// <summary>
        /// True when the activity had never been completed when this state was made.
        /// </summary>
        public bool IsNewUserAdv()
        {
            return newUser;
        }

        #endregion

        #region Answers

        /// <summary>
        /// One question per goal.
        /// </summary>
        public int GetNumberOfQuestions()
        {
            return GetGoalsTotal();
        }

        public int GetTotalCorrect()
        {
            return Globals.Instance.Get<int>(ModKey("total_correct"));
        }

        public void IncTotalCorrect()
        {
            Globals.Instance.Set(ModKey("total_correct"), GetTotalCorrect() + 1);
        }

        public int GetTotalWrong()
        {
            return Globals.Instance.Get<int>(ModKey("total_wrong"));
        }

        public void IncTotalWrong()
        {
            Globals.Instance.Set(ModKey("total_wrong"), GetTotalWrong() + 1);
        }

        #endregion

        #region Time

        public void StartSpeedTimer()
        {
            Globals.Instance.Set(RuntimeKey("speed_start"), Now());
        }

        /// <summary>
        /// Seconds spent in the active mod's run, counting the running speed timer.
        /// </summary>
        public int GetTimeSpent()
        {
            int spent = Globals.Instance.Get<int>(ModKey("time_spent"));
            long start = Globals.Instance.Get<long>(RuntimeKey("speed_start"));
            return start > 0 ? spent + (int)(Now() - start) : spent;
        }

        /// <summary>
        /// Banks the time of the run; a finished run also records the best accuracy and time.
        /// </summary>
        public void SaveTimeSpent()
        {
            int spent = GetTimeSpent();
            Globals.Instance.Set(ModKey("time_spent"), spent);
            Globals.Instance.Set(RuntimeKey("speed_start"), 0L);

            int total = GetGoalsTotal();
            if (total == 0 || GetGoalsCompleted() < total)
            {
                return;
            }
            if (IsAccActive())
            {
                int perc = GetTotalCorrect() * 100 / total;
                if (perc > GetAccuracyPerc())
                {
                    Globals.Instance.Set(Key("best_accuracy"), perc);
                }
            }
            if (IsSpeedActive() && spent > 0 && (GetRecordedTime() == 0 || spent < GetRecordedTime()))
            {
                Globals.Instance.Set(Key("best_time"), spent);
            }
        }

        /// <summary>
        /// Best accuracy in percent; 0 when there is none.
        /// </summary>
        public int GetAccuracyPerc()
        {
            return Globals.Instance.Get<int>(Key("best_accuracy"));
        }

        /// <summary>
        /// Best time in seconds; 0 when there is none.
        /// </summary>
        public int GetRecordedTime()
        {
            return Globals.Instance.Get<int>(Key("best_time"));
        }

        /// <summary>
        /// "m:ss", e.g. 75 gives "1:15".
        /// </summary>
        public string GetTimeFormat(int seconds)
        {
            return (seconds / 60) + ":" + (seconds % 60).ToString("00");
        }

        #endregion

        #region Replay timer

        public bool HasTimer()
        {
            return GetTimerRemainingSeconds() > 0;
        }

        public int GetTimerRemainingSeconds()
        {
            long end = Globals.Instance.Get<long>(Key("timer_end"));
            return end > Now() ? (int)(end - Now()) : 0;
        }

        public void ClearTimer()
        {
            Globals.Instance.Set(Key("timer_end"), 0L);
        }

        #endregion

        #region Achievements

        public int getAccuracyTarget1() { return AccuracyTarget(0); }
        public int getAccuracyTarget2() { return AccuracyTarget(1); }
        public int getAccuracyTarget3() { return AccuracyTarget(2); }

        public int getSpeedTarget1() { return SpeedTarget(0); }
        public int getSpeedTarget2() { return SpeedTarget(1); }
        public int getSpeedTarget3() { return SpeedTarget(2); }

        /// <summary>
        /// Correct answers needed for the star; 0 when the activity has no accuracy mod.
        /// </summary>
        private int AccuracyTarget(int star)
        {
            float[] mods = activity.getAccuracyMods();
            return mods == null ? 0 : (int)Math.Ceiling(mods[star] * GetNumberOfQuestions());
        }

        /// <summary>
        /// Seconds allowed for the star; 0 when the activity has no speed mod.
        /// </summary>
        private int SpeedTarget(int star)
        {
            int[] mods = activity.getSpeedMods();
            return mods == null ? 0 : mods[star];
        }

        /// <summary>
        /// Accuracy stars (0-3) earned by the best accuracy.
        /// </summary>
        public int GetAchievementAcc()
        {
            float[] mods = activity.getAccuracyMods();
            int best = GetAccuracyPerc();
            if (mods == null || best == 0)
            {
                return 0;
            }
            int stars = 0;
            foreach (float share in mods)
            {
                if (best >= share * 100f)
                {
                    stars++;
                }
            }
            return stars;
        }

        /// <summary>
        /// Speed stars (0-3) earned by the best time.
        /// </summary>
        public int GetAchievementSpeed()
        {
            int[] mods = activity.getSpeedMods();
            int best = GetRecordedTime();
            if (mods == null || best == 0)
            {
                return 0;
            }
            int stars = 0;
            foreach (int seconds in mods)
            {
                if (best <= seconds)
                {
                    stars++;
                }
            }
            return stars;
        }

        /// <summary>
        /// Dual trophies: the stars earned in both accuracy and speed.
        /// </summary>
        public int GetAchievementTotal()
        {
            return Math.Min(GetAchievementAcc(), GetAchievementSpeed());
        }

        /// <summary>
        /// True once right after the activity was bought ("runtime.activities.ID.just_purchased"),
        /// then cleared.
        /// </summary>
        public bool CheckJustPurchasd()
        {
            bool just = Globals.Instance.Get<bool>(RuntimeKey("just_purchased"));
            if (just)
            {
                Globals.Instance.Set(RuntimeKey("just_purchased"), false);
            }
            return just;
        }

        #endregion
    }
}
