/*
 * Keeps per-user achievement counters in PlayerPrefs and unlocks tiered objectives when a counter
 * reaches a threshold. On Start, and again on KongregateLogin, InitValues loads the eighteen
 * running totals from keys prefixed with Kongregate.username, and ReportAchievements restores
 * every objective flag from the saved totals without any notification. During play,
 * AddAchievementValue changes one static total and passes it by ref to CheckIfAchievementDone.
 * That method walks the checker's tiers through CanUpdateAchievementStatus, and each tier reached
 * for the first time goes through UnlockAchievement, which raises PlayerStats.s_multiplier and
 * spawns a notifier. Tier indexes are hard-coded per checker in two switches and address the base
 * class's parallel lists listValueStrings, listObjectiveStrings and listObjectiveBool.
 */
using UnityEngine;

/// <summary>
/// The three base lists are used in step: for any index i, listValueStrings[i] is the threshold
/// text, listObjectiveStrings[i] names the saved objective key and the notifier text, and
/// listObjectiveBool[i] is the in-memory unlocked flag.
/// </summary>
public class AchievementListener : AchievementManager
{
    /// <summary>
    /// Set in Awake; if a second instance wakes later, it replaces this reference.
    /// </summary>
    public static AchievementListener instance;

    /// <summary>
    /// Prefab cloned by UnlockAchievement. It must carry a Notifier component, because
    /// GetComponent's result is used without a null check.
    /// </summary>
    public GameObject notifierObject;

#region Statics
    /// <summary>
    /// Running totals, one per checker. They are static, so they are shared and outlive this
    /// component; InitValues overwrites them from PlayerPrefs and AddAchievementValue changes them.
    /// s_survivesecs holds a best value rather than a sum.
    /// </summary>
    public static long s_meters;
    public static long s_jumps;
    public static long s_djumps;
    public static long s_dash;
    public static long s_glides;
    public static long s_bolts;
    public static long s_endgames;
    public static long s_lvl4;
    public static long s_survivesecs;
    public static long s_upgrades1;
    public static long s_upgrades2;
    public static long s_upgrades3;
    public static long s_upgrades4;
    public static long s_clothes1;
    public static long s_clothes2;
    public static long s_clothes3;
    public static long s_clothes4;
    public static long s_clothes5;
#endregion
    /// <summary>
    /// Each member's ToString() name is the suffix of its PlayerPrefs key, for example
    /// "&lt;username&gt;_ACH_JUMPS", so renaming a member leaves the old saved total unread.
    /// </summary>
    public enum eAchievementCheckers
    {
        ACH_METERS,
        ACH_JUMPS,
        ACH_DJUMPS,
        ACH_DASH,
        ACH_GLIDE,
        ACH_BOLTS,
        ACH_ENDGAME,
        ACH_REACHHIGHSPEEDLEVEL4,
        ACH_SURVIVESECONDS,
        ACH_UPGRADE1,
        ACH_UPGRADE2,
        ACH_UPGRADE3,
        ACH_UPGRADE4,
        ACH_CLOTHES1,
        ACH_CLOTHES2,
        ACH_CLOTHES3,
        ACH_CLOTHES4,
        ACH_CLOTHES5,
    }

    public const string IS_CLOTHES_1 = "IS_CLOTHES_BOUGHT_1";
    public const string IS_CLOTHES_2 = "IS_CLOTHES_BOUGHT_2";
    public const string IS_CLOTHES_3 = "IS_CLOTHES_BOUGHT_3";
    public const string IS_CLOTHES_4 = "IS_CLOTHES_BOUGHT_4";
    public const string IS_CLOTHES_5 = "IS_CLOTHES_BOUGHT_5";

    /// <summary>
    /// Reads each total from the string key "&lt;username&gt;_&lt;checker name&gt;", with "0" as
    /// the default when the key is missing. On failure long.TryParse sets valRead to 0, so a
    /// corrupt or out-of-range entry loads as 0 instead of keeping the previous counter.
    /// </summary>
    void InitValues()
    {
        long valRead = 0L;
        
        long.TryParse(
            PlayerPrefs.GetString(Kongregate.username + "_" + eAchievementCheckers.ACH_METERS.ToString(), "0"),
            out valRead);
        // Reusing valRead carries nothing over between reads, because TryParse always assigns its
        // out argument.
        s_meters = valRead;

        long.TryParse(
            PlayerPrefs.GetString(Kongregate.username + "_" + eAchievementCheckers.ACH_JUMPS.ToString(), "0"),
            out valRead);
        s_jumps = valRead;

        long.TryParse(
            PlayerPrefs.GetString(Kongregate.username + "_" + eAchievementCheckers.ACH_DJUMPS.ToString(), "0"),
            out valRead);
        s_djumps = valRead;

        long.TryParse(
            PlayerPrefs.GetString(Kongregate.username + "_" + eAchievementCheckers.ACH_DASH.ToString(), "0"),
            out valRead);
        s_dash = valRead;

        long.TryParse(
            PlayerPrefs.GetString(Kongregate.username + "_" + eAchievementCheckers.ACH_GLIDE.ToString(), "0"),
            out valRead);
        s_glides = valRead;

        long.TryParse(
            PlayerPrefs.GetString(Kongregate.username + "_" + eAchievementCheckers.ACH_BOLTS.ToString(), "0"),
            out valRead);
        s_bolts = valRead;

        long.TryParse(
            PlayerPrefs.GetString(Kongregate.username + "_" + eAchievementCheckers.ACH_ENDGAME.ToString(), "0"),
            out valRead);
        s_endgames = valRead;

        long.TryParse(
            PlayerPrefs.GetString(Kongregate.username + "_" + eAchievementCheckers.ACH_REACHHIGHSPEEDLEVEL4.ToString(), "0"),
            out valRead);
        s_lvl4 = valRead;

        long.TryParse(
            PlayerPrefs.GetString(Kongregate.username + "_" + eAchievementCheckers.ACH_SURVIVESECONDS.ToString(), "0"),
            out valRead);
        s_survivesecs = valRead;

        long.TryParse(
            PlayerPrefs.GetString(Kongregate.username + "_" + eAchievementCheckers.ACH_UPGRADE1.ToString(), "0"),
            out valRead);
        s_upgrades1 = valRead;

        long.TryParse(
            PlayerPrefs.GetString(Kongregate.username + "_" + eAchievementCheckers.ACH_UPGRADE2.ToString(), "0"),
            out valRead);
        s_upgrades2 = valRead;

        long.TryParse(
            PlayerPrefs.GetString(Kongregate.username + "_" + eAchievementCheckers.ACH_UPGRADE3.ToString(), "0"),
            out valRead);
        s_upgrades3 = valRead;

        long.TryParse(
            PlayerPrefs.GetString(Kongregate.username + "_" + eAchievementCheckers.ACH_UPGRADE4.ToString(), "0"),
            out valRead);
        s_upgrades4 = valRead;

        long.TryParse(
            PlayerPrefs.GetString(Kongregate.username + "_" + eAchievementCheckers.ACH_CLOTHES1.ToString(), "0"),
            out valRead);
        s_clothes1 = valRead;

        long.TryParse(
            PlayerPrefs.GetString(Kongregate.username + "_" + eAchievementCheckers.ACH_CLOTHES2.ToString(), "0"),
            out valRead);
        s_clothes2 = valRead;

        long.TryParse(
            PlayerPrefs.GetString(Kongregate.username + "_" + eAchievementCheckers.ACH_CLOTHES3.ToString(), "0"),
            out valRead);
        s_clothes3 = valRead;

        long.TryParse(
            PlayerPrefs.GetString(Kongregate.username + "_" + eAchievementCheckers.ACH_CLOTHES4.ToString(), "0"),
            out valRead);
        s_clothes4 = valRead;

        long.TryParse(
            PlayerPrefs.GetString(Kongregate.username + "_" + eAchievementCheckers.ACH_CLOTHES5.ToString(), "0"),
            out valRead);
        s_clothes5 = valRead;
    }

    /// <summary>
    /// Re-derives one objective flag from saved data, with no effect on the multiplier, sound or
    /// UI. It compares the saved total for the checker with the threshold at p_achievmentIndex.
    /// Example: a saved "120" against a threshold of "100" writes 1 to
    /// "&lt;username&gt;_&lt;objective string&gt;" and sets the flag true. A saved "80" sets the
    /// flag false and leaves any saved objective key as it is.
    /// </summary>
    void ReportHelper(string p_achievmentChecker, int p_achievmentIndex)
    {
        long valueRead = 0L;
        long.TryParse(PlayerPrefs.GetString(Kongregate.username + "_" + p_achievmentChecker, "0"), out valueRead);
        long valueNeeded = 0L;
        // A threshold that fails to parse becomes 0, which any non-negative saved total meets.
        long.TryParse(listValueStrings[p_achievmentIndex], out valueNeeded);

        if (valueRead >= valueNeeded)
        {
            PlayerPrefs.SetInt(Kongregate.username + "_" + listObjectiveStrings[p_achievmentIndex], 1);
            listObjectiveBool[p_achievmentIndex] = true;
        }
        else
            listObjectiveBool[p_achievmentIndex] = false;
    }

    /// <summary>
    /// Refreshes every tier of one checker through ReportHelper, then flushes PlayerPrefs. The
    /// index groups must match those in CheckIfAchievementDone, since both address the same base
    /// lists: meters 0 to 2, jumps 3 to 5, double jumps 6 to 8, dash 9 to 11, glide 12 to 14, bolts
    /// 15 to 17, endgame 18 to 20, level 4 at 21, survive seconds 22 to 26, upgrades 27 to 38 in
    /// four groups of three, and clothes 39 to 43 with one each.
    /// </summary>
    void ReportAchievements(eAchievementCheckers p_checker)
    {
        switch(p_checker)
        {
            case eAchievementCheckers.ACH_METERS:
                ReportHelper(eAchievementCheckers.ACH_METERS.ToString(), 0);
                ReportHelper(eAchievementCheckers.ACH_METERS.ToString(), 1);
                ReportHelper(eAchievementCheckers.ACH_METERS.ToString(), 2);
            break;
            case eAchievementCheckers.ACH_JUMPS:
                ReportHelper(eAchievementCheckers.ACH_JUMPS.ToString(), 3);
                ReportHelper(eAchievementCheckers.ACH_JUMPS.ToString(), 4);
                ReportHelper(eAchievementCheckers.ACH_JUMPS.ToString(), 5);
            break;
            case eAchievementCheckers.ACH_DJUMPS:
                ReportHelper(eAchievementCheckers.ACH_DJUMPS.ToString(), 6);
                ReportHelper(eAchievementCheckers.ACH_DJUMPS.ToString(), 7);
                ReportHelper(eAchievementCheckers.ACH_DJUMPS.ToString(), 8);
            break;
            case eAchievementCheckers.ACH_DASH:
                ReportHelper(eAchievementCheckers.ACH_DASH.ToString(), 9);
                ReportHelper(eAchievementCheckers.ACH_DASH.ToString(), 10);
                ReportHelper(eAchievementCheckers.ACH_DASH.ToString(), 11);
            break;
            case eAchievementCheckers.ACH_GLIDE:
                ReportHelper(eAchievementCheckers.ACH_GLIDE.ToString(), 12);
                ReportHelper(eAchievementCheckers.ACH_GLIDE.ToString(), 13);
                ReportHelper(eAchievementCheckers.ACH_GLIDE.ToString(), 14);
            break;
            case eAchievementCheckers.ACH_BOLTS:
                ReportHelper(eAchievementCheckers.ACH_BOLTS.ToString(), 15);
                ReportHelper(eAchievementCheckers.ACH_BOLTS.ToString(), 16);
                ReportHelper(eAchievementCheckers.ACH_BOLTS.ToString(), 17);
            break;
            case eAchievementCheckers.ACH_ENDGAME:
                ReportHelper(eAchievementCheckers.ACH_ENDGAME.ToString(), 18);
                ReportHelper(eAchievementCheckers.ACH_ENDGAME.ToString(), 19);
                ReportHelper(eAchievementCheckers.ACH_ENDGAME.ToString(), 20);
            break;
            case eAchievementCheckers.ACH_REACHHIGHSPEEDLEVEL4:
                ReportHelper(eAchievementCheckers.ACH_REACHHIGHSPEEDLEVEL4.ToString(), 21);
            break;
            case eAchievementCheckers.ACH_SURVIVESECONDS:
                ReportHelper(eAchievementCheckers.ACH_SURVIVESECONDS.ToString(), 22);
                ReportHelper(eAchievementCheckers.ACH_SURVIVESECONDS.ToString(), 23);
                ReportHelper(eAchievementCheckers.ACH_SURVIVESECONDS.ToString(), 24);
                ReportHelper(eAchievementCheckers.ACH_SURVIVESECONDS.ToString(), 25);
                ReportHelper(eAchievementCheckers.ACH_SURVIVESECONDS.ToString(), 26);
            break;
            case eAchievementCheckers.ACH_UPGRADE1:
                ReportHelper(eAchievementCheckers.ACH_UPGRADE1.ToString(), 27);
                ReportHelper(eAchievementCheckers.ACH_UPGRADE1.ToString(), 28);
                ReportHelper(eAchievementCheckers.ACH_UPGRADE1.ToString(), 29);
            break;
            case eAchievementCheckers.ACH_UPGRADE2:
                ReportHelper(eAchievementCheckers.ACH_UPGRADE2.ToString(), 30);
                ReportHelper(eAchievementCheckers.ACH_UPGRADE2.ToString(), 31);
                ReportHelper(eAchievementCheckers.ACH_UPGRADE2.ToString(), 32);
            break; 
            case eAchievementCheckers.ACH_UPGRADE3:
                ReportHelper(eAchievementCheckers.ACH_UPGRADE3.ToString(), 33);
                ReportHelper(eAchievementCheckers.ACH_UPGRADE3.ToString(), 34);
                ReportHelper(eAchievementCheckers.ACH_UPGRADE3.ToString(), 35);
            break; 
            case eAchievementCheckers.ACH_UPGRADE4:
                ReportHelper(eAchievementCheckers.ACH_UPGRADE4.ToString(), 36);
                ReportHelper(eAchievementCheckers.ACH_UPGRADE4.ToString(), 37);
                ReportHelper(eAchievementCheckers.ACH_UPGRADE4.ToString(), 38);
            break;
            case eAchievementCheckers.ACH_CLOTHES1:
                ReportHelper(eAchievementCheckers.ACH_CLOTHES1.ToString(), 39);
            break;
            case eAchievementCheckers.ACH_CLOTHES2:
                ReportHelper(eAchievementCheckers.ACH_CLOTHES2.ToString(), 40);
            break;
            case eAchievementCheckers.ACH_CLOTHES3:
                ReportHelper(eAchievementCheckers.ACH_CLOTHES3.ToString(), 41);
            break;
            case eAchievementCheckers.ACH_CLOTHES4:
                ReportHelper(eAchievementCheckers.ACH_CLOTHES4.ToString(), 42);
            break;
            case eAchievementCheckers.ACH_CLOTHES5:
                ReportHelper(eAchievementCheckers.ACH_CLOTHES5.ToString(), 43);
            break;
        }
        // Save runs once after all the tier updates. It writes the objective keys set above and
        // the counter string that CheckIfAchievementDone set before calling.
        PlayerPrefs.Save();
    }

    // Use this for initialization
    void Awake()
    {
        // Assigned in Awake so the static reference is in place before Start runs on this or other
        // objects loaded with it.
        instance = this;
        // Keeps this object across scene loads, so the in-memory flags and the notifier prefab
        // reference stay available.
        DontDestroyOnLoad( gameObject );
    }

    void Start()
    {
        // ReportHelper reads PlayerPrefs, not the statics, so this load and the reports below
        // share only the saved keys.
        InitValues();

        // Restores flags for all eighteen checkers. Objectives already met are marked, but no
        // notifier appears and the multiplier does not change.
        ReportAchievements(eAchievementCheckers.ACH_METERS);
        ReportAchievements(eAchievementCheckers.ACH_JUMPS);
        ReportAchievements(eAchievementCheckers.ACH_DJUMPS);
        ReportAchievements(eAchievementCheckers.ACH_DASH);
        ReportAchievements(eAchievementCheckers.ACH_GLIDE);
        ReportAchievements(eAchievementCheckers.ACH_BOLTS);
        ReportAchievements(eAchievementCheckers.ACH_ENDGAME);
        ReportAchievements(eAchievementCheckers.ACH_REACHHIGHSPEEDLEVEL4);
        ReportAchievements(eAchievementCheckers.ACH_SURVIVESECONDS);
        ReportAchievements(eAchievementCheckers.ACH_UPGRADE1);
        ReportAchievements(eAchievementCheckers.ACH_UPGRADE2);
        ReportAchievements(eAchievementCheckers.ACH_UPGRADE3);
        ReportAchievements(eAchievementCheckers.ACH_UPGRADE4);
        ReportAchievements(eAchievementCheckers.ACH_CLOTHES1);
        ReportAchievements(eAchievementCheckers.ACH_CLOTHES2);
        ReportAchievements(eAchievementCheckers.ACH_CLOTHES3);
        ReportAchievements(eAchievementCheckers.ACH_CLOTHES4);
        ReportAchievements(eAchievementCheckers.ACH_CLOTHES5);
    }

    /// <summary>
    /// Repeats Start's load for the current Kongregate.username. Every key carries that prefix, so
    /// after a login the statics and flags switch to that user's saved data, and flags under their
    /// thresholds are set false.
    /// </summary>
    public void KongregateLogin()
    {
        InitValues();

        ReportAchievements(eAchievementCheckers.ACH_METERS);
        ReportAchievements(eAchievementCheckers.ACH_JUMPS);
        ReportAchievements(eAchievementCheckers.ACH_DJUMPS);
        ReportAchievements(eAchievementCheckers.ACH_DASH);
        ReportAchievements(eAchievementCheckers.ACH_GLIDE);
        ReportAchievements(eAchievementCheckers.ACH_BOLTS);
        ReportAchievements(eAchievementCheckers.ACH_ENDGAME);
        ReportAchievements(eAchievementCheckers.ACH_REACHHIGHSPEEDLEVEL4);
        ReportAchievements(eAchievementCheckers.ACH_SURVIVESECONDS);
        ReportAchievements(eAchievementCheckers.ACH_UPGRADE1);
        ReportAchievements(eAchievementCheckers.ACH_UPGRADE2);
        ReportAchievements(eAchievementCheckers.ACH_UPGRADE3);
        ReportAchievements(eAchievementCheckers.ACH_UPGRADE4);
        ReportAchievements(eAchievementCheckers.ACH_CLOTHES1);
        ReportAchievements(eAchievementCheckers.ACH_CLOTHES2);
        ReportAchievements(eAchievementCheckers.ACH_CLOTHES3);
        ReportAchievements(eAchievementCheckers.ACH_CLOTHES4);
        ReportAchievements(eAchievementCheckers.ACH_CLOTHES5);
    }

    /// <summary>
    /// Adds p_val to the matching counter, except for survive seconds, which keeps a maximum. The
    /// new total is then checked against the locked tiers. A negative p_val lowers the counter,
    /// but tiers that are already unlocked stay unlocked.
    /// </summary>
    public void AddAchievementValue(long p_val, eAchievementCheckers p_checker)
    {
        // Each case adds to its own static and passes that field by ref, so CheckIfAchievementDone
        // writes back the updated total. A sum past long.MaxValue wraps in C#'s default unchecked
        // context.
        switch(p_checker)
        {
            case eAchievementCheckers.ACH_METERS:
                s_meters += p_val;
                CheckIfAchievementDone(ref s_meters, p_val, p_checker);
            break;
            case eAchievementCheckers.ACH_JUMPS:
                s_jumps += p_val; 
                CheckIfAchievementDone(ref s_jumps, p_val, p_checker);
            break;
            case eAchievementCheckers.ACH_DJUMPS:
                s_djumps += p_val;
                CheckIfAchievementDone(ref s_djumps, p_val, p_checker);
            break;
            case eAchievementCheckers.ACH_DASH:
                s_dash += p_val;
                CheckIfAchievementDone(ref s_dash, p_val, p_checker);
            break;
            case eAchievementCheckers.ACH_GLIDE:
                s_glides += p_val;
                CheckIfAchievementDone(ref s_glides, p_val, p_checker);
            break;
            case eAchievementCheckers.ACH_BOLTS:
                s_bolts += p_val;
                CheckIfAchievementDone(ref s_bolts, p_val, p_checker);
            break;
            case eAchievementCheckers.ACH_ENDGAME:
                s_endgames += p_val;
                CheckIfAchievementDone(ref s_endgames, p_val, p_checker);
            break;
            case eAchievementCheckers.ACH_REACHHIGHSPEEDLEVEL4:
                s_lvl4 += p_val;
                CheckIfAchievementDone(ref s_lvl4, p_val, p_checker);
            break;
            case eAchievementCheckers.ACH_SURVIVESECONDS:
            {
                // Example: with a best of 90, a report of 60 or 90 changes nothing and saves
                // nothing, while a report of 120 replaces the best and is checked against the
                // tiers.
                if (s_survivesecs >= p_val)
                    break;

                s_survivesecs = p_val;
                CheckIfAchievementDone(ref s_survivesecs, 0, p_checker);
            }
            break;
            case eAchievementCheckers.ACH_UPGRADE1:
                s_upgrades1 += p_val;
                CheckIfAchievementDone(ref s_upgrades1, p_val, p_checker);
            break;
            case eAchievementCheckers.ACH_UPGRADE2:
                s_upgrades2 += p_val;
                CheckIfAchievementDone(ref s_upgrades2, p_val, p_checker);
            break;
            case eAchievementCheckers.ACH_UPGRADE3:
                s_upgrades3 += p_val;
                CheckIfAchievementDone(ref s_upgrades3, p_val, p_checker);
            break;
            case eAchievementCheckers.ACH_UPGRADE4:
                s_upgrades4 += p_val;
                CheckIfAchievementDone(ref s_upgrades4, p_val, p_checker);
            break;
            case eAchievementCheckers.ACH_CLOTHES1:
                s_clothes1 += p_val;
                CheckIfAchievementDone(ref s_clothes1, p_val, p_checker);
            break;
            case eAchievementCheckers.ACH_CLOTHES2:
                s_clothes2 += p_val;
                CheckIfAchievementDone(ref s_clothes2, p_val, p_checker);
            break;
            case eAchievementCheckers.ACH_CLOTHES3:
                s_clothes3 += p_val;
                CheckIfAchievementDone(ref s_clothes3, p_val, p_checker);
            break;
            case eAchievementCheckers.ACH_CLOTHES4:
                s_clothes4 += p_val;    
                CheckIfAchievementDone(ref s_clothes4, p_val, p_checker);            
            break;
            case eAchievementCheckers.ACH_CLOTHES5:
                s_clothes5 += p_val;
                CheckIfAchievementDone(ref s_clothes5, p_val, p_checker);
            break;
        }
    }

    /// <summary>
    /// Carries out the live side effects of one unlock, unlike ReportHelper. It sets the flag and
    /// the saved objective key, adds to the multiplier and saves it, plays a sound, clears
    /// objective holders and spawns a notifier. It does not call PlayerPrefs.Save; the writes reach
    /// disk when CheckIfAchievementDone finishes.
    /// </summary>
    private void UnlockAchievement( int p_index, long p_value, eAchievementCheckers p_checker )
    {
        // We have this acheivement!
        listObjectiveBool[p_index] = true;
        PlayerPrefs.SetInt(Kongregate.username + "_" + listObjectiveStrings[p_index], 1);
        // Each unlock adds exactly one, so three tiers unlocked in one call add three. The value
        // is stored under "<username>_MULTIPLIER".
        PlayerStats.s_multiplier++;
        PlayerPrefs.SetInt(Kongregate.username + "_MULTIPLIER", PlayerStats.s_multiplier);
        SoundManager.PlayNotificationSfx();

        // Update others
        GameObject[] holderGOs = GameObject.FindGameObjectsWithTag("OBJECTIVE_HOLDER");
        // Every object tagged OBJECTIVE_HOLDER is destroyed. Unity's Destroy takes effect at the
        // end of the frame, so these objects still exist for the rest of this call.
        foreach (GameObject holderGO in holderGOs)
		{
            Destroy(holderGO);

        }

        // Places the notifier one unit in front of the main camera with the camera's rotation. A
        // camera tagged MainCamera must exist, or Camera.main is null and this line throws.
        GameObject notify = Instantiate(notifierObject, Camera.main.transform.position + Camera.main.transform.forward, Camera.main.transform.rotation) as GameObject;
        // The notifier shows the objective string, the same text that names the saved objective
        // key.
        notify.GetComponent<Notifier>().SetText(listObjectiveStrings[p_index]);
    }

    // Returns true if we can update
    private bool CanUpdateAchievementStatus(int p_index, ref long p_curVal, eAchievementCheckers p_checker)
    {
        // A tier that is still locked and not reached returns true. This stops the chain in
        // CheckIfAchievementDone there. A tier that is already unlocked, or is reached and unlocked
        // now, returns false, so the chain moves on to the next one.
        if (listObjectiveBool[p_index] == false)
        {
            long val = 0;
            // A threshold that fails to parse becomes 0, so any non-negative total unlocks that
            // tier.
            long.TryParse(listValueStrings[p_index], out val);
            if (p_curVal >= val)
            {
                // Returning false after an unlock lets CheckIfAchievementDone test the next tier
                // with the same total.
                UnlockAchievement(p_index, p_curVal, p_checker);
                return false;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Receives a ref to one of the statics after it has changed. It checks the tiers, always
    /// writes the total back as a decimal string, and then either refreshes all of the checker's
    /// flags through ReportAchievements, which saves, or saves directly.
    /// </summary>
    private void CheckIfAchievementDone(ref long p_curVal, long p_addedValue, eAchievementCheckers p_checker)
    {
        bool isUpdate = false;
        // The || chain short-circuits. Once a tier returns true (it is locked and not reached),
        // the later tiers are not evaluated. So each call unlocks every tier the total has
        // reached, up to the first one it has not. Tiers must therefore be listed from lowest to
        // highest index within each case.
        switch (p_checker)
        {
            case eAchievementCheckers.ACH_METERS:
                // Example: tiers 0 to 2 need 100, 500 and 1000, none is unlocked, and the total
                // becomes 600. Tiers 0 and 1 unlock and return false; tier 2 returns true, so
                // isUpdate ends true.
                isUpdate = isUpdate || CanUpdateAchievementStatus(0, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(1, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(2, ref p_curVal, p_checker);
            break;
            case eAchievementCheckers.ACH_JUMPS:
                isUpdate = isUpdate || CanUpdateAchievementStatus(3, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(4, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(5, ref p_curVal, p_checker);
            break;
            case eAchievementCheckers.ACH_DJUMPS:
                isUpdate = isUpdate || CanUpdateAchievementStatus(6, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(7, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(8, ref p_curVal, p_checker);
            break;
            case eAchievementCheckers.ACH_DASH:
                isUpdate = isUpdate || CanUpdateAchievementStatus(9, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(10, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(11, ref p_curVal, p_checker);
            break;
            case eAchievementCheckers.ACH_GLIDE:
                isUpdate = isUpdate || CanUpdateAchievementStatus(12, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(13, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(14, ref p_curVal, p_checker);
            break;
            case eAchievementCheckers.ACH_BOLTS:
                isUpdate = isUpdate || CanUpdateAchievementStatus(15, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(16, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(17, ref p_curVal, p_checker);
            break;
            case eAchievementCheckers.ACH_ENDGAME:
                isUpdate = isUpdate || CanUpdateAchievementStatus(18, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(19, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(20, ref p_curVal, p_checker);
            break;
            case eAchievementCheckers.ACH_REACHHIGHSPEEDLEVEL4:
                isUpdate = isUpdate || CanUpdateAchievementStatus(21, ref p_curVal, p_checker);
            break;
            case eAchievementCheckers.ACH_SURVIVESECONDS:
                // Survive seconds has five tiers, the most of any checker, and uses the same
                // stop-at-first-unreached chain.
                isUpdate = isUpdate || CanUpdateAchievementStatus(22, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(23, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(24, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(25, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(26, ref p_curVal, p_checker);
            break;
            case eAchievementCheckers.ACH_UPGRADE1:
                isUpdate = isUpdate || CanUpdateAchievementStatus(27, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(28, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(29, ref p_curVal, p_checker);
            break;
            case eAchievementCheckers.ACH_UPGRADE2:
                isUpdate = isUpdate || CanUpdateAchievementStatus(30, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(31, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(32, ref p_curVal, p_checker);
            break;
            case eAchievementCheckers.ACH_UPGRADE3:
                isUpdate = isUpdate || CanUpdateAchievementStatus(33, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(34, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(35, ref p_curVal, p_checker);
            break;
            case eAchievementCheckers.ACH_UPGRADE4:
                isUpdate = isUpdate || CanUpdateAchievementStatus(36, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(37, ref p_curVal, p_checker);
                isUpdate = isUpdate || CanUpdateAchievementStatus(38, ref p_curVal, p_checker);
                break;
            case eAchievementCheckers.ACH_CLOTHES1:
                // Each clothes checker has a single tier, so reaching its threshold unlocks it and
                // leaves isUpdate false.
                isUpdate = isUpdate || CanUpdateAchievementStatus(39, ref p_curVal, p_checker);
            break;
            case eAchievementCheckers.ACH_CLOTHES2:
                isUpdate = isUpdate || CanUpdateAchievementStatus(40, ref p_curVal, p_checker);
            break;
            case eAchievementCheckers.ACH_CLOTHES3:
                isUpdate = isUpdate || CanUpdateAchievementStatus(41, ref p_curVal, p_checker);
            break;
            case eAchievementCheckers.ACH_CLOTHES4:
                isUpdate = isUpdate || CanUpdateAchievementStatus(42, ref p_curVal, p_checker);
            break;
            case eAchievementCheckers.ACH_CLOTHES5:
                isUpdate = isUpdate || CanUpdateAchievementStatus(43, ref p_curVal, p_checker);
            break;
        }

        // isUpdate is true only when some tier of this checker is still locked and unreached. It
        // is false when every tier is unlocked, including tiers unlocked in this call.
        if (isUpdate)
        {
            // string.Empty + p_curVal formats the long the same way that InitValues and
            // ReportHelper parse it back.
            PlayerPrefs.SetString(Kongregate.username + "_" + p_checker.ToString(), string.Empty + p_curVal);
            // ReportAchievements reads back the value just set, since PlayerPrefs returns values
            // before they are saved. It re-derives every flag of this checker, so a total lowered
            // by a negative addition sets false the flags of tiers it is now under.
            ReportAchievements(p_checker);
        }
        else
        {
            // With no tier left to check, only the total is written and flushed.
            PlayerPrefs.SetString(Kongregate.username + "_" + p_checker.ToString(), string.Empty + p_curVal);
            PlayerPrefs.Save();
        }
    }
}
