/*
 * Opens and closes the profile window and keeps its canvas ordered through UIManager. Escape
 * closes the window only while UIManager reports its canvas as the top window.
 */
using UnityEngine;

/// <summary>
/// Shows the profile window on top of the other windows.
/// </summary>
public class AchievementsUI : MonoBehaviour
{
    private const string PREFAB_NAME = "AchievementsUI";

    private static AchievementsUI instance;

    public ProfileWindow profileWindow;

    private Canvas canvas;

    public static AchievementsUI Instance
    {
        get
        {
            // An instance already in the scene is used first. Only when none exists is one made
            // from the Resources prefab.
            if (instance == null)
            {
                var found = FindObjectOfType<AchievementsUI>();

                if (found != null)
                {
                    instance = found;
                }
                else
                {
                    var prefab = Resources.Load<AchievementsUI>(PREFAB_NAME);
                    instance = Instantiate(prefab);
                }
            }

            return instance;
        }
    }

    private void Awake()
    {
        canvas = GetComponent<Canvas>();
    }

    private void Update()
    {
        if (UIManager.isTopWindow(canvas) && Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }
    }

    public void ShowProfileWindow()
    {
        // The canvas is brought to the front before the window is shown, and Setup runs after the
        // window is activated.
        UIManager.SetToFront(canvas);
        profileWindow.gameObject.SetActive(true);
        profileWindow.Setup();
    }

    public void Close()
    {
        UIManager.Remove(canvas);
        profileWindow.gameObject.SetActive(false);
    }
}
