using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's profile: the gold and one panel per achievement.
/// </summary>
public class ProfileWindow : MonoBehaviour
{
    public Text goldText;
    public RectTransform achievementsContainer;
    public AchievementPanel achievementPanelPrefab;

    /// <summary>
    /// Rebuilds the window. The old panels are destroyed and new ones made, since a panel is set up
    /// once.
    /// </summary>
    public void Setup()
    {
        goldText.text = AchievementsManager.CurrentGold.ToString();

        foreach (AchievementPanel old in achievementsContainer.GetComponentsInChildren<AchievementPanel>())
        {
            old.transform.SetParent(null);
            Destroy(old.gameObject);
        }

        foreach (Achievement achievement in AchievementsManager.Achievements)
        {
            AchievementPanel panel = Instantiate(achievementPanelPrefab);
            panel.name = achievement.id;
            panel.transform.SetParent(achievementsContainer);
            panel.transform.localScale = Vector3.one;
            panel.Setup(achievement);
        }
    }
}
