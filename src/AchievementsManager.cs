/*
 * Keeps the gold balance in PlayerPrefs, read and written on every call. Loads the achievement
 * list from XML on first use and caches it for the rest of the run.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The player's gold, kept in PlayerPrefs, and the game's achievements, read once from
/// Resources/Achievements.xml.
/// </summary>
public static class AchievementsManager
{
    private const string GOLD_KEY = "Gold";
    private const string ACHIEVEMENTS_FILE = "Achievements";

    private static List<Achievement> achievements;

    public static List<Achievement> Achievements
    {
        get
        {
            if (achievements == null)
            {
                TextAsset xml = Resources.Load<TextAsset>(ACHIEVEMENTS_FILE);
                XmlSerializer serializer = new XmlSerializer(typeof(List<Achievement>), new XmlRootAttribute("Achievements"));
                // The XML root element must be named Achievements. Once loaded, the same list is
                // returned on every later access.
                achievements = (List<Achievement>)serializer.Deserialize(new StringReader(xml.text));
            }
            return achievements;
        }
    }

    public static int CurrentGold
    {
        get
        {
            return PlayerPrefs.GetInt(GOLD_KEY, 0);
        }
    }

    public static void AddGold(int count)
    {
        PlayerPrefs.SetInt(GOLD_KEY, CurrentGold + count);
    }

    /// <summary>
    /// No lower bound is applied: removing 50 from 30 stores -20.
    /// </summary>
    public static void RemoveGold(int count)
    {
        PlayerPrefs.SetInt(GOLD_KEY, CurrentGold - count);
    }
}
