/*
 * Stores seen-flags for red points in PlayerPrefs and shows or hides a red-point child object on
 * UI transforms. RedPointKey collects the PlayerPrefs key strings. RedPointHelper writes 1 to mark
 * a key seen and reads it back. It finds a point by the child name "redpoint" and loads the
 * Ctrl/redpoint prefab under the target the first time that point must be shown.
 */
using UnityEngine;

public class RedPointKey
{
    public const string WineRedpoint = "wineKnown";
    public const string MarketRedpoint = "marketKnown";
    public const string MarketRedpoint_Daily = "marketdaily";
    public const string WanderKnown = "WanderKnown";
    public const string TowerRedPoint = "towerKnown";
    public const string TrainRedPoint = "trainKnown";
    public const string UpgradeRedPoint = "upgradeKnown";
    public const string SkillRuleRedPoint = "SkillRuleKnown";
    public const string UpgradeRuleRedPoint = "UpgradeRuleKnown";
    public const string TowerRuleRedPoint = "TowerRuleKnown";
    public const string LotteryRuleRedPoint = "LotteryRuleKnown";
    public const string Amp2 = "Amp2";
    public const string Amp4 = "Amp4";
    public const string Skip = "Skip";
    public const string AutoBat = "AutoBat";
    public const string MainBat = "MainBat";
    public const string LoseBat = "LoseBat";
    public const string HeroUplevel = "HeroUplevel";

    public const string MainStage = "ChallengeKnown";
    public const string MainStage_Daily = "ChallengeDaily";
    public const string TowerStage = "TowerKnown";
    public const string TowerStage_Daily = "TowerDaily";
    public const string Trial = "TrialKnown";
    public const string ExpectKnown = "expectKnown";
    public const string Learn = "learnKnown";
    public const string Hero = "HeroKnown";
    public const string Guide1 = "guide1";
    public const string Guide2 = "guide2";
    public const string Enhance_QuickSelect = "enhanceQ";

    public const string SetSkill = "SetSkill";
    public const string SetEquip = "SetEquip";
    public const string UpgradeSkill = "UpgradeSkill";
    public const string EnterMainStage = "EnterMainStage";
    public const string EnterTower = "EnterTower";
    public const string EnterTrial = "EnterTrial";
    public const string GongfaDlg_Daily = "GongfaDlg_Daily";
    public const string NewSection = "NewSection";
    /// <summary>
    /// Same key string as MainStage_Daily, so both constants read and write one stored value.
    /// </summary>
    public const string Wander_Daily = "ChallengeDaily";
}

public class RedPointHelper
{
    /// <summary>
    /// Name given to every created point; all lookups find the point by this child name, so
    /// changing it here without matching existing objects would make the helper create extra
    /// points.
    /// </summary>
    private const string goName = "redpoint";
    public static RedPointHelper Instance = new RedPointHelper();

    public RedPointHelper() { }

    public bool CheckKnown(string key)
    {
        // Only a stored 1 counts as seen; a missing key or any other number gives false.
        return PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) == 1;
    }

    public void SetKnown(string key)
    {
        PlayerPrefs.SetInt(key, 1);
    }

    public int CheckKnownValue(string key)
    {
        // Returns -1 when the key was never written, which callers can tell apart from a stored 0.
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetInt(key);
        }
        return -1;
    }

    public void SetTime(string key)
    {
        // The time is stored as a string, not an int, so the int readers in this class don't apply
        // to this key.
        PlayerPrefs.SetString(key, Swift.TimeUtil.GetTime().ToString());
    }

    public void ShowRedPoint(Transform ts)
    {
        // Reuses an existing point by reactivating it. Otherwise it loads the prefab as a child of
        // ts, names it so later Find calls hit it, and places it 5 units right of and 5 units
        // above its anchor.
        Transform go = ts.Find(goName);
        if (go != null)
        {
            go.gameObject.SetActive(true);
            return;
        }

        GameObject goPrefab = DlgMgr.Instance.LoadDlg("Ctrl/redpoint", ts);
        goPrefab.name = goName;
        goPrefab.GetComponent<RectTransform>().anchoredPosition = new Vector2(5, 5);
    }

    public bool HasRedPoint(Transform ts)
    {
        Transform go = ts.Find(goName);
        // Reports presence, not visibility: HideRedPoint only deactivates the child, so a hidden
        // point still counts.
        return go != null;
    }

    public void HideRedPoint(Transform ts)
    {
        Transform go = ts.Find(goName);
        if (go != null)
        {
            go.gameObject.SetActive(false);
        }
    }

    public void SetRedPointActive(Transform ts, bool active, Vector2 v)
    {
        // Unlike ShowRedPoint, the offset v is applied only when the point is created; an existing
        // point keeps its earlier position.
        if (active)
        {
            Transform go = ts.Find(goName);
            if (go != null)
            {
                go.gameObject.SetActive(true);
            }
            else
            {
                GameObject goPrefab = DlgMgr.Instance.LoadDlg("Ctrl/redpoint", ts);
                goPrefab.name = goName;
                goPrefab.GetComponent<RectTransform>().anchoredPosition = v;
            }
        }
        else
        {
            HideRedPoint(ts);
        }
    }
}
