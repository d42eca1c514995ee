using UnityEngine;

/// <summary>
/// The scene's settings: the reminder texts and the pause, which stops game time while set.
/// </summary>
public class AppInfo : MonoBehaviour
{
    public static AppInfo Instance;

    public string[] notifications;

    private bool pause;

    public bool Pause
    {
        get
        {
            return pause;
        }
        set
        {
            pause = value;
            Time.timeScale = value ? 0 : 1;
        }
    }

    private void Awake()
    {
        Instance = this;
    }
}
