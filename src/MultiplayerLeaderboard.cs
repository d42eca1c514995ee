/*
 * Builds a daily leaderboard excerpt once, on Awake. Nine rows are instantiated from the
 * LineLeaderBoard prefab and appended to textTable in display order. First come ranks 1 to 3 (the
 * first two colored), then a "..." separator. Next are the two entries ranked just above the real
 * player, the player's own row in red, and the two ranked just below. Each row finds its Text
 * children by GameObject name ("Nick", "Levels", "Score") and overwrites their text. Neighbor rows
 * whose index would leave the list stop before writing. After all rows exist, this object's direct
 * children are set to unit scale.
 */
using Multiplayer;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerLeaderboard : MonoBehaviour
{
    /// <summary>
    /// Container that receives the rows; SetParent appends each one as the last child, so creation
    /// order is display order.
    /// </summary>
    public GameObject textTable;
    // Use this for initialization
    void Awake()
    {
        // Rows are only appended, so calling LoadKey again adds nine more rows beside the existing
        // ones.
        LoadKey();
    }
			
    // Update is called once per frame
    void Update()
    {	 	
    }

    public void LoadKey()
    {
        // Selects the daily period before currentUsers and the player position are read below.
        Multiplayer.Users.Instance.ChangeTop(Multiplayer.Users.Period.DAY);

        // currentUsers is indexed as 100 entries in ascending order, so index 99 is rank 1 and
        // rank is 100 minus the index. The neighbour rows read currentPosition-2 to
        // currentPosition+2; a row with no such neighbour keeps the prefab's texts.
        int totalPlayers = 100;
        // Indexes 97 to 99 are read without a bounds check, so the list must hold at least
        // totalPlayers entries.
        List<User> currentUsers = Multiplayer.Users.Instance.currentUsers;
        // Index of the real player in currentUsers; for example, index 95 is shown as rank 5.
        int currentPosition = Multiplayer.Users.Instance.GetCurrentPositionRealPlayer();
        // The player's own row uses these stored values, not currentUsers[currentPosition].
        string userName = Multiplayer.Users.NickNameRealUser;
        int userScore = Multiplayer.Users.ScoreRealUser;
        int userLevel = Multiplayer.Users.LevelRealUser;

        GameObject mplayerPrefab = Resources.Load("LineLeaderBoard") as GameObject;
     
        GameObject newscoreObj1 = GameObject.Instantiate(mplayerPrefab);

        if (mplayerPrefab != null)
        {
            mplayerPrefab.transform.localScale = new Vector3(1, 1, 1);
            newscoreObj1.transform.localScale = new Vector3(1, 1, 1);
            // Text fields are matched by GameObject name; any other Text in the row is left as the
            // prefab made it.
            Text[] itemList = newscoreObj1.GetComponentsInChildren<Text>();

            foreach (Text item in itemList)
            {
                Debug.Log("item" + item);
                Debug.Log("name:" + item.name);
                if (item.name == "Nick")                    
                    item.text = "<color=\"lime\">1."+ currentUsers[totalPlayers-1].name + "</color>";
                if (item.name == "Levels")                    
                    item.text = "<color=\"lime\">" + currentUsers[totalPlayers-1].level + "</color>";
                if (item.name == "Score")
                    item.text = "<color=\"lime\">" + currentUsers[totalPlayers-1].score + "</color>";
                // The chained assignment resets both the text and the whole row to unit scale.
                item.transform.localScale = newscoreObj1.transform.localScale = new Vector3(1, 1, 1);
            }

            // Single-argument SetParent keeps the world transform, so the row's local scale can
            // change from 1 after parenting.
            newscoreObj1.transform.SetParent(textTable.transform);
        }
        else
        {
            Debug.LogError("[MultiplayerPanel] Missing prefab");
        }


        GameObject newscoreObj2 = GameObject.Instantiate(mplayerPrefab);

        if (mplayerPrefab != null)
        {
            mplayerPrefab.transform.localScale = new Vector3(1, 1, 1);
            newscoreObj2.transform.localScale = new Vector3(1, 1, 1);
            Text[] itemList = newscoreObj2.GetComponentsInChildren<Text>();

            foreach (Text item in itemList)
            {
                Debug.Log("item" + item);
                Debug.Log("name:" + item.name);
                if (item.name == "Nick")                    
                    item.text = "<color=\"yellow\">2."+ currentUsers[totalPlayers-2].name + "</color>";
                if (item.name == "Levels")                    
                    item.text = "<color=\"yellow\">" + currentUsers[totalPlayers-2].level + "</color>";
                if (item.name == "Score")
                    item.text = "<color=\"yellow\">" + currentUsers[totalPlayers-2].score + "</color>";
                item.transform.localScale = newscoreObj2.transform.localScale = new Vector3(1, 1, 1);
            }

            newscoreObj2.transform.SetParent(textTable.transform);
        }
        else
        {
            Debug.LogError("[MultiplayerPanel] Missing prefab");
        }


        GameObject newscoreObj3 = GameObject.Instantiate(mplayerPrefab);

        if (mplayerPrefab != null)
        {
            mplayerPrefab.transform.localScale = new Vector3(1, 1, 1);
            newscoreObj3.transform.localScale = new Vector3(1, 1, 1);
            Text[] itemList = newscoreObj3.GetComponentsInChildren<Text>();

            foreach (Text item in itemList)
            {
                Debug.Log("item" + item);
                Debug.Log("name:" + item.name);
                if (item.name == "Nick")
                    item.text = "3."+currentUsers[totalPlayers-3].name;
                if (item.name == "Levels")
                    item.text = "" + currentUsers[totalPlayers-3].level;
                if (item.name == "Score")
                    item.text = "" + currentUsers[totalPlayers-3].score;
                
                item.transform.localScale = newscoreObj3.transform.localScale = new Vector3(1, 1, 1);
            }

            newscoreObj3.transform.SetParent(textTable.transform);
        }
        else
        {
            Debug.LogError("[MultiplayerPanel] Missing prefab");
        }


        GameObject newscoreObj4 = GameObject.Instantiate(mplayerPrefab);

        if (mplayerPrefab != null)
        {
            mplayerPrefab.transform.localScale = new Vector3(1, 1, 1);
            newscoreObj4.transform.localScale = new Vector3(1, 1, 1);
            Text[] itemList = newscoreObj4.GetComponentsInChildren<Text>();

            foreach (Text item in itemList)
            {
                Debug.Log("item" + item);
                Debug.Log("name:" + item.name);
                // Separator row: "..." in the name, empty level and score.
                if (item.name == "Nick")
                    item.text = "...";
                if (item.name == "Levels")
                {
                    item.text = "";
                    // Also hides the first Image under the Levels text, so the separator shows no
                    // level badge.
                    item.GetComponentInChildren<Image>().enabled = false;
                }
                if (item.name == "Score")
                {
                    item.text = "";
                }
                item.transform.localScale = newscoreObj4.transform.localScale = new Vector3(1, 1, 1);
            }
            newscoreObj4.transform.SetParent(textTable.transform);
        }
        else
        {
            Debug.LogError("[MultiplayerPanel] Missing prefab");
        }


        GameObject newscoreObj5 = GameObject.Instantiate(mplayerPrefab);

        if (mplayerPrefab != null)
        {
            mplayerPrefab.transform.localScale = new Vector3(1, 1, 1);
            newscoreObj5.transform.localScale = new Vector3(1, 1, 1);
            Text[] itemList = newscoreObj5.GetComponentsInChildren<Text>();
			
            foreach (Text item in itemList)
            {
                // Checked on every item, so an out-of-range neighbor breaks on the first Text and
                // the row keeps its prefab texts. Example: a player at index 99 (rank 1) blanks
                // both rows above.
                if (currentPosition + 2 >= totalPlayers)
                    break;
                Debug.Log("item" + item);
                Debug.Log("name:" + item.name);
                if (item.name == "Nick")                    
                    item.text = (totalPlayers-currentPosition-2).ToString() + "." + currentUsers[currentPosition+2].name;
                if (item.name == "Levels")                    
                    item.text = currentUsers[currentPosition+2].level.ToString();
                if (item.name == "Score")                    
                    item.text = currentUsers[currentPosition+2].score.ToString();
                item.transform.localScale = newscoreObj5.transform.localScale = new Vector3(1, 1, 1);
            }

            newscoreObj5.transform.SetParent(textTable.transform);
        }
        else
        {
            Debug.LogError("[MultiplayerPanel] Missing prefab");
        }


        GameObject newscoreObj6 = GameObject.Instantiate(mplayerPrefab);
		
        if (mplayerPrefab != null)
        {
            mplayerPrefab.transform.localScale = new Vector3(1, 1, 1);
            newscoreObj6.transform.localScale = new Vector3(1, 1, 1);
            Text[] itemList = newscoreObj6.GetComponentsInChildren<Text>();
			
            foreach (Text item in itemList)
            {
                // Same guard for the neighbor one place above; index 99 is the last valid one.
                if (currentPosition + 1 >= totalPlayers)
                    break;
                Debug.Log("item" + item);
                Debug.Log("name:" + item.name);
                if (item.name == "Nick")                    
                    item.text = (totalPlayers-currentPosition-1).ToString()+"." + currentUsers[currentPosition+1].name;
                if (item.name == "Levels")                    
                    item.text = currentUsers[currentPosition+1].level.ToString();
                if (item.name == "Score")                    
                    item.text = currentUsers[currentPosition+1].score.ToString();
                item.transform.localScale = newscoreObj6.transform.localScale = new Vector3(1, 1, 1);
            }
			
            newscoreObj6.transform.SetParent(textTable.transform);
        }
        else
        {
            Debug.LogError("[MultiplayerPanel] Missing prefab");
        }
	
        GameObject newscoreObj7 = GameObject.Instantiate(mplayerPrefab);

        if (mplayerPrefab != null)
        {
            mplayerPrefab.transform.localScale = new Vector3(1, 1, 1);
            newscoreObj7.transform.localScale = new Vector3(1, 1, 1);
            Text[] itemList = newscoreObj7.GetComponentsInChildren<Text>();

            foreach (Text item in itemList)
            {
                Debug.Log("item" + item);
                Debug.Log("name:" + item.name);
                if (item.name == "Nick")
                    item.text = "<color=\"red\">" + (totalPlayers-currentPosition).ToString()+"." + userName + "</color>";
                if (item.name == "Levels")
                    item.text = "<color=\"red\">" + userLevel + "</color>";
                if (item.name == "Score")
                    item.text = "<color=\"red\">" + userScore + "</color>";
                item.transform.localScale = newscoreObj7.transform.localScale = new Vector3(1, 1, 1);
            }

            newscoreObj7.transform.SetParent(textTable.transform);
        }
        else
        {
            Debug.LogError("[MultiplayerPanel] Missing prefab");
        }


        GameObject newscoreObj8 = GameObject.Instantiate(mplayerPrefab);

        if (mplayerPrefab != null)
        {
            mplayerPrefab.transform.localScale = new Vector3(1, 1, 1);
            newscoreObj8.transform.localScale = new Vector3(1, 1, 1);
            Text[] itemList = newscoreObj8.GetComponentsInChildren<Text>();

            foreach (Text item in itemList)
            {
                // Lower neighbors need a non-negative index. A player at index 0 (rank 100) blanks
                // both rows below.
                if (currentPosition - 1 < 0)
                    break;
                Debug.Log("item" + item);
                Debug.Log("name:" + item.name);
                if (item.name == "Nick")
                    item.text = (totalPlayers-currentPosition+1).ToString() +"."+ currentUsers[currentPosition-1].name;
                if (item.name == "Levels")
                    item.text = ""+currentUsers[currentPosition-1].level;
                if (item.name == "Score")
                    item.text = "" + currentUsers[ currentPosition-1].score;
                item.transform.localScale = newscoreObj8.transform.localScale = new Vector3(1, 1, 1);
            }

            newscoreObj8.transform.SetParent(textTable.transform);
        }
        else
        {
            Debug.LogError("[MultiplayerPanel] Missing prefab");
        }

        GameObject newscoreObj9 = GameObject.Instantiate(mplayerPrefab);

        if (mplayerPrefab != null)
        {
            mplayerPrefab.transform.localScale = new Vector3(1, 1, 1);
            newscoreObj9.transform.localScale = new Vector3(1, 1, 1);
            Text[] itemList = newscoreObj9.GetComponentsInChildren<Text>();

            foreach (Text item in itemList)
            {
                if (currentPosition - 2 < 0)
                    break;
                Debug.Log("item" + item);
                Debug.Log("name:" + item.name);
                if (item.name == "Nick")
                    item.text = (totalPlayers-currentPosition+2).ToString() +"."+ currentUsers[currentPosition - 2].name;
                if (item.name == "Levels")
                    item.text = ""+currentUsers[currentPosition - 2].level;
                if (item.name == "Score")
                    item.text = "" + currentUsers[currentPosition - 2].score;
                item.transform.localScale = newscoreObj9.transform.localScale = new Vector3(1, 1, 1);
            }

            newscoreObj9.transform.SetParent(textTable.transform);
        }
        else
        {
            Debug.LogError("[MultiplayerPanel] Missing prefab");
        }
        // Resets only this object's direct children, not rows nested deeper under textTable.
        for (int i = 0; i < gameObject.transform.childCount; i++) 
        {
            gameObject.transform.GetChild (i).localScale = new Vector3 (1, 1, 1);
        }
    }
	
    /// <summary>
    /// Returns a run of spaces whose length is the count scaled by 2.379 and truncated; for
    /// example, 10 gives 23 spaces.
    /// </summary>
    string GenSeparator(int count)
    {			
        count = (int)(count * 2.379);
        string result = string.Empty;
        for (int i = 0; i < count; i++)
            result += " ";
        return result;
    }
}
