/*
 * Counts the whole days since a saved timestamp anchored at 04:00 and tracks a daily-visit streak
 * in StartGamePeriod. Awake adds 1 to the streak when exactly one day has passed, and moves the
 * saved anchor forward whenever at least one day has. On its first frame, Update resets the streak
 * to 0 if more than one day passed, then sends the progress as a OneSignal tag.
 */
using System;
using System.Globalization;
using UnityEngine;

public class DailyManager : AbstractManager
{
    readonly string prefix = "LastDailyDate";

    public int savePeriod;
    bool isCheck;

    public override void OnInit() { }

    private void Awake()
    {
        CultureInfo culture = CultureInfo.InvariantCulture;
        string strLastData = SaveSystem.Get<string>(prefix);
        DateTime lastData = DateTime.Now;
        DateTime today = DateTime.Now;
        // Anchor example: saved Monday 04:00 and now Tuesday 10:00 is 30 hours, so one day, the
        // streak grows and the anchor becomes Tuesday 04:00. At Tuesday 02:00, 22 hours count as
        // zero days and nothing changes.
        DateTime todayDate = new DateTime(today.Year, today.Month, today.Day, 4, 0, 0);

        if (!String.IsNullOrEmpty(strLastData))
        {
            lastData = DateTime.Parse(strLastData, culture);
        }
        else {
            SaveSystem.Set<string>(prefix, todayDate.ToString(culture));
            lastData = todayDate;
        }

        // Truncates toward zero, so negative spans under a day, such as now before today's 04:00
        // anchor on a first run, give 0.
        int periodDays = (int)(today - lastData).TotalDays;
        Debug.Log("[Daily] Period Date: " + periodDays);

        if (periodDays > 0)
            SaveSystem.Set<string>(prefix, todayDate.ToString(culture)); 

        if (periodDays == 1) {
            AchievementHandler.AddToAchievement(AchievementType.StartGamePeriod, 1);
            Debug.Log($"[Daily] Add To Achievement +1");
            int av = AchievementHandler.GetAchievemnt(AchievementType.StartGamePeriod);
            Debug.Log($"[Daily] Achievement value: {av}");
        }


        savePeriod = periodDays;

    }

    /// <summary>
    /// isCheck limits this to the first frame, after Awake has set savePeriod.
    /// </summary>
    private void Update()
    {
        if (!isCheck)
        {
            isCheck = true;

            if (savePeriod > 1)
            {
                AchievementHandler.SetValue(AchievementType.StartGamePeriod, 0);
                Debug.Log("[Daily] Reset value Achievement");
            }

            var achievement = AchievementHandler.GetAchievemnt(AchievementType.StartGamePeriod);
            // Sends the streak after any reset, so a broken streak reports 0.
            OneSignal.SendTag("daily_quest_progress", achievement.ToString());
            
        }
    }
}
