/*
 * Holds one leaderboard entry: a name, a score and a level. It can be built from direct values or
 * from a dictionary, and converts back to a dictionary with the same keys. Both constructors end
 * in validation, which throws if the name is empty or the score or level is negative. A dictionary
 * missing any key therefore keeps the defaults (empty, -1) and fails.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Multiplayer
{
    public class User
    {
        public string name = string.Empty;
        public int score = -1;
        public int level = -1;

        private string keyName = "name";
        private string keyScore = "score";
        private string keyLevel = "level";

        public User(string name, int score, int level)
        {
            this.name = name;
            this.score = score;
            this.level = level;

            UserValidation();
        }

        public User(Dictionary<string, object> data)
        {
            // The direct cast throws if the stored value is not a string.
            if (data.ContainsKey(keyName))
                name = (string)data[keyName];
            if (data.ContainsKey(keyScore))
                score = Convert.ToInt32(data[keyScore]);
            if (data.ContainsKey(keyLevel))
                level = Convert.ToInt32(data[keyLevel]);
           
            UserValidation();
        }

        private void UserValidation()
        {
            if (string.IsNullOrEmpty(name))
                throw new Exception("invalid name");
            if (score < 0)
                throw new Exception("invalid score");
            if (level < 0)
                throw new Exception("invalid level");
        }

        /// <summary>
        /// Uses the same keys the dictionary constructor reads, so an entry round-trips through
        /// this form.
        /// </summary>
        public Dictionary<string, object> ToDictionary()
        {
            return new Dictionary<string, object>
            {
                {keyName, name},
                {keyScore,score},
                {keyLevel,level}
            };
        }
    }
}
