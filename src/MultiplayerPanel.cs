/*
 * Runs a single leaderboard window, loaded from the "MultiplayerPanel" prefab in Resources. Its
 * Canvas is kept in a static field, so the static show and close methods can register or remove it
 * with UIManager. Showing pauses the app. Escape closes the window only while its canvas is the
 * top window. The buttons share the real user's score or open the achievements profile.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class MultiplayerPanel : MonoBehaviour
{
    private const string PREFAB_NAME = "MultiplayerPanel";

    public static MultiplayerPanel Instance;

    private static Canvas canvas;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // A duplicate destroys itself, but the lines below still run and take the canvas from
            // the surviving Instance.
            Destroy(gameObject);
        }
        canvas = Instance.GetComponent<Canvas>();	
        UIManager.SetToFront(canvas);
    }	
	
    void Update()
    {
        if (UIManager.isTopWindow(canvas))
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Close();
            }
        }
    }

    public static void ShowLeaderboard()
    {       
        if (Instance == null)
        {
            MultiplayerPanel prefab = Resources.Load<MultiplayerPanel>(PREFAB_NAME);

            if (prefab != null)
            {
                // Instantiate runs Awake at once, which assigns Instance and canvas before
                // SetToFront below uses them.
                Instance = Instantiate(prefab);
            }
            else
            {
                Debug.LogError("[MultiplayerPanel] Missing prefab");
            }
        }        
        // The pause flag is set even when the prefab failed to load.
        AppInfo.Instance.Pause = true;
        UIManager.SetToFront(canvas);
    }


    public static void CloseLeaderBoard()
    {
        if (Instance != null)
        {
            Instance.Close();
            UIManager.Remove(canvas);
        }
    }

    /// <summary>
    /// Both share callbacks only log completion.
    /// </summary>
    private static FacebookDelegate<IShareResult> fbShareCallback = delegate(IShareResult result)
    {
        print("Facebook sharing complete");
    };
	
    private static Twitter.PostTweetCallback twShareCallback = delegate(bool success)
    {
        print("Twitter sharing complete");
    };
	
    public void Sharing()
    {
        // The score is appended to the localized labels for both the title and the shared text.
        SharingUI.Instance.Show(XLocalization.Get("Your score") + " " + Multiplayer.Users.ScoreRealUser, string.Empty, string.Empty, XLocalization.Get("My score in this game") + " " + Multiplayer.Users.ScoreRealUser, fbShareCallback, twShareCallback);
    }

    public void AchievementsButton()
    {
        if (AchievementsUI.Instance != null)
            AchievementsUI.Instance.ShowProfileWindow();
    }

    public void Close()
    {
        UIManager.Remove(canvas);
        // After Destroy, Unity's overloaded null check treats Instance as null, so the next
        // ShowLeaderboard loads a fresh copy.
        Destroy(gameObject);
    }
}
