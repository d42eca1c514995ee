/*
 * Builds a daily leaderboard. A Random seeded with today's date as a yyyyMMdd number makes 99
 * opponents, which are sorted by score, and the real player from PlayerPrefs is inserted among
 * them. The table depends on the seed and on the order and count of Next calls, so changing either
 * changes every day's table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Multiplayer
{
    /// <summary>
    /// The leaderboard's tables: 100 users in ascending score, the real player among 99 opponents
    /// made from the period's seed, so a day's table stays the same all day.
    /// </summary>
    public class Users
    {
        public enum Period
        {
            DAY
        }

        private const int TOTAL = 100;
        private static readonly string[] NAMES = { "Speedy", "Bolt", "Turbo", "Rusty", "Piston", "Drift", "Nitro", "Axle", "Gear", "Wheelie" };

        private static Users instance;

        public List<User> currentUsers = new List<User>();

        private int currentPosition;

        public static Users Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Users();
                }
                return instance;
            }
        }

        public static string NickNameRealUser
        {
            get { return PlayerPrefs.GetString("NickName", "Player"); }
        }

        public static int ScoreRealUser
        {
            get { return PlayerPrefs.GetInt("Score", 0); }
        }

        public static int LevelRealUser
        {
            get { return PlayerPrefs.GetInt("Level", 1); }
        }

        public void ChangeTop(Period period)
        {
            // DateTime.Now is local time, so the table changes at local midnight.
            System.Random random = new System.Random(int.Parse(DateTime.Now.ToString("yyyyMMdd")));
            List<User> users = new List<User>();
            for (int i = 0; i < TOTAL - 1; i++)
            {
                int score = random.Next(0, 10000);
                // Scores run from 0 to 9999, and level is 1 + score/500, so 499 gives level 1 and
                // 9999 gives level 20. Each name ends in a number from 100 to 999.
                users.Add(new User(NAMES[random.Next(NAMES.Length)] + random.Next(100, 1000), score, 1 + score / 500));
            }
            users.Sort((a, b) => a.score.CompareTo(b.score));

            // The player goes after the opponents with a lower score.
            currentPosition = users.FindAll(x => x.score < ScoreRealUser).Count;
            users.Insert(currentPosition, new User(NickNameRealUser, ScoreRealUser, LevelRealUser));
            currentUsers = users;
        }

        public int GetCurrentPositionRealPlayer()
        {
            return currentPosition;
        }
    }
}
