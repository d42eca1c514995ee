using UnityEngine;

/// <summary>
/// The flag is static, so it is shared and lasts for the app session.
/// </summary>
public class UserProfile : MonoBehaviour
{
    // Show video once (no video shows, after video Success showed)
    private static bool rewardedVideoShowed = false;
    public static bool RewardedVideoShowed
    {
        get
        {
            return rewardedVideoShowed;
        }
        set
        {
            rewardedVideoShowed = value;
        }
    }
}
