/*
 * Keeps play-time counters in PlayerPrefs and reports them when a purchase completes. On the first
 * run DoAwake stores the launch time under FirstDay, and the Seconds coroutine then adds one each
 * second to TimeToFirstPurchase and to a per-mode counter. When the mg_iapUnlockProductComplete
 * message arrives, IAPAnalytics buckets total play time, time since first launch and each mode's
 * time and sends one custom analytics event. The listener added in DoAwake is removed in
 * DoDestroy.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;

using UnityEngine.Analytics;
using Stores.IAP;
using Stores.StoreTransaction;

public class Caltavel_InAppTimer : GlobalSingletonBehaviour<Caltavel_InAppTimer>
{

    private int seconds;
    public string GroupName;
    public string GroupLongName;

    private int day;
    private int minute;
    private int hour;
    private int month;
    private int year;
    private string firstDay;
    private string dayS;
    private int seporatorIndexM;
    private int seporatorIndexD;
    private int seporatorIndexH;
    private int seporatorIndexMin;

    System.DateTime date;
    protected override void DoAwake()
    {
        dayS = PlayerPrefs.GetString("FirstDay");
        if (dayS.Length == 0)
        {
            minute = System.DateTime.Now.Minute;
            hour = System.DateTime.Now.Hour;
            day = System.DateTime.Now.Day;
            month = System.DateTime.Now.Month;
            year = System.DateTime.Now.Year;
            // Each part is unpadded and followed by an underscore, so month, day, hour and minute
            // may be one or two digits; IAPAnalytics finds them by searching for separators.
            firstDay = year + "_" + month + "_" + day + "_" + hour + "_" + minute + "_";
            PlayerPrefs.SetString("FirstDay", firstDay);
        }

        // Restored from prefs so the count carries over between sessions.
        seconds = PlayerPrefs.GetInt("TimeToFirstPurchase", 0);
        Messenger.AddListener<string, GameObject>("mg_iapUnlockProductComplete", IAPAnalytics);
        StartCoroutine("Seconds");
    }

    protected override void DoDestroy()
    {
        // The listener is removed only if the event table still has an entry for the message.
        if (Messenger.eventTable.ContainsKey("mg_iapUnlockProductComplete"))
            Messenger.RemoveListener<string, GameObject>("mg_iapUnlockProductComplete", IAPAnalytics);
    }

    private IEnumerator Seconds()
    {
        string mode = string.Empty;
        for (;;)
        {
            yield return new WaitForSeconds(1);
            PlayerPrefs.SetInt("TimeToFirstPurchase", ++seconds);
            // OneCharMode 1 counts toward LettersModeTime, anything else toward SyllablesModeTime.
            mode = PlayerPrefs.GetInt("OneCharMode", 0) != 1 ? "SyllablesModeTime" : "LettersModeTime";
            PlayerPrefs.SetInt(mode, PlayerPrefs.GetInt(mode, 0) + 1);
        }
    }

    /// <summary>
    /// Bands include their lower bound: 119 seconds is 0-2 min, 150 is 2-5 min, 3600 and more is
    /// 60+ min.
    /// </summary>
    private string ModeTime(int seconds)
    {
        if (seconds < 120)
            return "0-2 min";

        if (seconds < 300)
            return "2-5 min";

        if (seconds < 600)
            return "5-10 min";

        if (seconds < 1800)
            return "10-30 min";

        if (seconds < 3600)
            return "30-60 min";

        else
            return "60+ min";
    }

    private void IAPAnalytics(string s, GameObject g)
    {
        // Re-read from prefs, which the coroutine writes every second.
        seconds = PlayerPrefs.GetInt("TimeToFirstPurchase", 0);

        // Bands include their lower bound: 2000 seconds falls in 30-60 minutes, 7200 in 2-3 hour.
        if (seconds < 600)
        {
            GroupName = "0-10 minutes";
        }
        else if (seconds < 1800)
        {
            GroupName = "10-30 minutes";
        }
        else if (seconds < 3600)
        {
            GroupName = "30-60 minutes";
        }
        else if (seconds < 7200)
        {
            GroupName = "1-2 hour";
        }
        else if (seconds < 10800)
        {
            GroupName = "2-3 hour";
        }
        else if (seconds < 18000)
        {
            GroupName = "3-5 hour";
        }
        else if (seconds < 36000)
        {
            GroupName = "5-10 hour";
        }
        else if (seconds < 72000)
        {
            GroupName = "10-20 hour";
        }
        else
        {
            GroupName = "20+ hour";
        }

        // The year is read as the first four characters; each later part runs up to the next
        // underscore.
        string dayTime = PlayerPrefs.GetString("FirstDay");
        year = int.Parse(dayTime.Substring(0, 4));
        seporatorIndexM = dayTime.IndexOf("_", 5);
        month = int.Parse(dayTime.Substring(5, seporatorIndexM - 5));
        seporatorIndexD = dayTime.IndexOf("_", seporatorIndexM + 1);
        day = int.Parse(dayTime.Substring(seporatorIndexM + 1, seporatorIndexD - (seporatorIndexM + 1)));
        seporatorIndexH = dayTime.IndexOf("_", seporatorIndexD + 1);
        hour = int.Parse(dayTime.Substring(seporatorIndexD + 1, seporatorIndexH - (seporatorIndexD + 1)));
        seporatorIndexMin = dayTime.IndexOf("_", seporatorIndexH + 1);
        minute = int.Parse(dayTime.Substring(seporatorIndexH + 1, seporatorIndexMin - (seporatorIndexH + 1)));
        date = new System.DateTime(year, month, day, hour, minute, 0);

        System.TimeSpan diff = System.DateTime.Now - date;
        // Within the first day the whole-hour part picks the band, so 4 hours 30 minutes gives 3-5
        // hour; from one day on whole days decide, so 2 days gives 1-3 days.
        if (diff.Days < 1)
        {
            if ((System.DateTime.Now - date).Hours <= 3)
            {
                GroupLongName = "0-3 hour";
            }
            else if ((System.DateTime.Now - date).Hours <= 5)
            {
                GroupLongName = "3-5 hour";
            }
            else if ((System.DateTime.Now - date).Hours <= 10)
            {
                GroupLongName = "5-10 hour";
            }
            else if ((System.DateTime.Now - date).Hours <= 23)
            {
                GroupLongName = "10-23 hour";
            }
        }
        else if ((System.DateTime.Now - date).Days < 3)
        {
            GroupLongName = "1-3 days";
        }
        else if ((System.DateTime.Now - date).Days < 7)
        {
            GroupLongName = "3-7 days";
        }
        else if ((System.DateTime.Now - date).Days < 10)
        {
            GroupLongName = "7-10 days";
        }
        else if ((System.DateTime.Now - date).Days < 15)
        {
            GroupLongName = "10-15 days";
        }
        else if ((System.DateTime.Now - date).Days < 30)
        {
            GroupLongName = "15-30 days";
        }
        else
        {
            GroupLongName = "30+ days";
        }

        // The title ends in FirstDay when less than a full day has passed since first launch,
        // otherwise MoreThatOneDay.
        string analyticsTitle = "InApp_Buy_" + AppState.instance.currentLangStr +
                   ((DateTime.Now - date).Days == 0 ? "FirstDay" : "MoreThatOneDay");

        // Mode times use ModeTime's minute bands; the two totals use the hour and day bands chosen
        // above.
        var param = new Dictionary<string, object>()
        {
            {"TimeInAppAll",GroupLongName},
            {"TimePlayedAll",GroupName},
            {"LetterModeTime",ModeTime(PlayerPrefs.GetInt("LettersModeTime",0))},
            {"Sounds/SylModeTime",ModeTime(PlayerPrefs.GetInt("SyllablesModeTime",0))}
        };

        Analytics.CustomEvent(analyticsTitle, param);
    }

}
