/*
 * Defines one achievement. Its definition fields (id, texts, rewards, a level table and formula
 * coefficients) are serialized as XML, while its runtime state is kept in PlayerPrefs under keys
 * built from the id: progress, current level and whether the reward was taken. For a repeated
 * achievement, the target, XP and gold come from the current level. In MANUAL mode they are read
 * from the achLevels row; otherwise MathUtils.QuadFunc computes them from the level number plus
 * one. Unlocked compares stored progress with that target, and NextLevel advances the stored level
 * so the following target applies.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using UnityEngine.EventSystems;

[System.Serializable]
public class Achievement
{
    public string id = "id";
    public string name = "name";
    public string description = "description";
    public int rewardedXP = 0;
    public int rewardedGold = 0;
    public int maxProgress = 1;
    public bool repeated = false;
    public CalculatingMethod calculatingMethod = CalculatingMethod.MANUAL;
    /// <summary>
    /// MANUAL table indexed by currentLevel; once currentLevel reaches Count, the next progress,
    /// gold and XP all read as 0.
    /// </summary>
    public System.Collections.Generic.List<AchievementLevel> achLevels = new System.Collections.Generic.List<AchievementLevel>(1);
    /// <summary>
    /// Coefficients passed to QuadFunc in the order A, B, C, level + 1, Z, Pow; the gold and xp
    /// groups below are used the same way.
    /// </summary>
    public int progressAMod = 1;
    public int progressBMod = 0;
    public int progressCMod = 0;
    public int progressZMod = 0;
    public int progressPow = 2;
    public int goldAMod = 1;
    public int goldBMod = 0;
    public int goldCMod = 0;
    public int goldZMod = 0;
    public int goldPow = 2;
    public int xpAMod = 1;
    public int xpBMod = 0;
    public int xpCMod = 0;
    public int xpZMod = 0;
    public int xpPow = 2;

    /// <summary>
    /// Description with formatted text
    /// </summary>
    public string Description
    {
        get
        {
            return FormattedDescription(this.description);
        }
    }

    /// <summary>
    /// XmlIgnore keeps the PlayerPrefs-backed state out of the XML definition; two achievements
    /// sharing an id would share this state.
    /// </summary>
    [XmlIgnore]
    public int CurrentProgress
    {
        get
        {
            return UnityEngine.PlayerPrefs.GetInt("AchProgress_" + this.id, 0);
        }
        private set
        {
            UnityEngine.PlayerPrefs.SetInt("AchProgress_" + this.id, value);
        }
    }

    [XmlIgnore]
    public bool rewardReceived
    {
        get
        {
            return UnityEngine.PlayerPrefs.GetInt("AchReward_" + this.id, 0) != 0;
        }
        set
        {
            UnityEngine.PlayerPrefs.SetInt("AchReward_" + this.id, value ? 1 : 0);
        }
    }

	[XmlIgnore]
	public int MaxProgress
	{
		get
		{
			// A non-repeated achievement always uses the fixed maxProgress; a repeated one uses
			// the target of its current level.
			return repeated ? nextProgress : maxProgress;
		}
	}
	
	public int RewardedXP
	{
		get
		{
			return repeated ? nextXP : rewardedXP;
		}
	}
	
	public int RewardedGold
	{
		get
		{
			return repeated ? nextGold : rewardedGold;
		}
	}
	
	public bool Unlocked
	{
		get
		{
			// For a repeated MANUAL achievement past its last level, MaxProgress is 0, so any
			// non-negative progress counts as unlocked.
			return CurrentProgress >= MaxProgress;
		}
	}
	
	public void AddProgress(int count)
	{		
		// Read-modify-write on PlayerPrefs; the value is not capped at MaxProgress and is not
		// reset by NextLevel.
		CurrentProgress += count;
	}

    public void NextLevel()
    {
        this.currentLevel++;
    }

    [XmlIgnore]
    public int currentLevel
    {
        get
        {
            return UnityEngine.PlayerPrefs.GetInt("AchLevel_" + this.id, 0);
        }
        private set
        {
            UnityEngine.PlayerPrefs.SetInt("AchLevel_" + this.id, value);
        }
    }

    [XmlIgnore]
    public int nextProgress
    {
        get
        {
            // Example: with two manual levels and currentLevel 0, this reads
            // achLevels[0].progress; in FUNCTION mode the level passed to QuadFunc is 1.
            return this.calculatingMethod == CalculatingMethod.MANUAL ?
                this.currentLevel < this.achLevels.Count ? this.achLevels[this.currentLevel].progress : 0
                : MathUtils.QuadFunc(this.progressAMod, this.progressBMod, this.progressCMod, this.currentLevel + 1, this.progressZMod, this.progressPow);
        }
    }

    [XmlIgnore]
    public int nextGold
    {
        get
        {
            return this.calculatingMethod == CalculatingMethod.MANUAL ?
                this.currentLevel < this.achLevels.Count ? this.achLevels[this.currentLevel].gold : 0
                : MathUtils.QuadFunc(this.goldAMod, this.goldBMod, this.goldCMod, this.currentLevel + 1, this.goldZMod, this.goldPow);
        }
    }

    [XmlIgnore]
    public int nextXP
    {
        get
        {
            return this.calculatingMethod == CalculatingMethod.MANUAL ?
                this.currentLevel < this.achLevels.Count ? this.achLevels[this.currentLevel].xp : 0
                : MathUtils.QuadFunc(this.xpAMod, this.xpBMod, this.xpCMod, this.currentLevel + 1, this.xpZMod, this.xpPow);
        }
    }

    private string FormattedDescription(string text)
    {
        string result = XLocalization.Get(text);
        // The localized text may carry a "*progress" token, which becomes the current target; with
        // maxProgress 10, "Collect *progress" turns into "Collect 10".
        if (result.Contains("*progress"))
        {
            result = result.Replace("*progress", MaxProgress.ToString());
        }
        return result;
    }

    public enum CalculatingMethod
    {
        /// <summary>
        /// XmlEnum fixes the text written for each value in the XML.
        /// </summary>
        [XmlEnum("MANUAL")]
        MANUAL,
        [XmlEnum("FUNCTION")]
        FUNCTION
    }
}

/// <summary>
/// One row of the MANUAL table: the progress target and the gold and XP rewards for that level.
/// </summary>
public class AchievementLevel
{
    public int progress = 0;
    public int gold = 0;
    public int xp = 0;
}
