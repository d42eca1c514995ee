/*
 * Fills one achievement row: the localized name, the formatted description, a background color for
 * the locked or unlocked state, and a progress bar fill. A reward button is shown only when the
 * achievement is unlocked, the reward is unclaimed and the gold reward is positive. Claiming adds
 * the gold and marks the reward as taken. For a repeating formula achievement, or a MANUAL one
 * with levels left, it then clears the flag and advances the level. Afterwards the parent
 * ProfileWindow rebuilds itself. Clicking the row opens sharing with the achievement name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AchievementPanel : MonoBehaviour, IPointerClickHandler
{
	
    //title and description fields
    public Text nameField;
    public Text descriptionField;
    //unlocked state color
    public Color lockedColor;
    public Color unlockedColor;
    //current achievement
    public Achievement achievement;
    public Button rewardButton;
    public Image progressImage;
	
	public void Setup(Achievement ach)
	{
        if (nameField != null)
        {
            nameField.text = XLocalization.Get(ach.name);
        }
		
        if (descriptionField != null)
        {
            descriptionField.text = ach.Description;
        }
		
		GetComponent<Image>().color = ach.Unlocked ? unlockedColor : lockedColor;

        this.achievement = ach;

        if(rewardButton != null)
        {
            if (!ach.rewardReceived && ach.Unlocked && ach.RewardedGold > 0)
            {
                rewardButton.gameObject.SetActive(true);
                rewardButton.GetComponentInChildren<Text>().text = "+" + ach.RewardedGold;
                // AddListener does not remove earlier handlers, so each Setup call on the same
                // panel adds one more.
                rewardButton.onClick.AddListener(delegate ()
                {
                    ach.rewardReceived = true;
				    AchievementsManager.AddGold(ach.RewardedGold);
                    rewardButton.gameObject.SetActive(false);
                    
                    // The MANUAL check uses currentLevel before it is incremented, so claiming the
                    // last row (Count - 1) still advances to Count, where next targets and rewards
                    // read 0.
                    if ((ach.repeated && ach.calculatingMethod == Achievement.CalculatingMethod.FUNCTION || 
                        (ach.calculatingMethod == Achievement.CalculatingMethod.MANUAL && ach.currentLevel < ach.achLevels.Count)))
                    {
                        ach.rewardReceived = false;
                        ach.NextLevel();
                    }
                    
                    // Rebuilds the profile window so every panel reflects the new level and claim
                    // state.
                    GetComponentInParent<ProfileWindow>().Setup();
                    
                });
            }
            else
            {
                rewardButton.gameObject.SetActive(false);
            }
        }
        if(progressImage != null)
        {
            // The float cast avoids integer division; for example, 3 of 10 gives a fill of 0.3.
            progressImage.fillAmount = (float)ach.CurrentProgress / ach.MaxProgress;
        }
	}

    public void OnPointerClick(PointerEventData eventData)
    {
        // Shares the raw name field, not the localized text shown in nameField.
        SharingUI.Instance.Show("Share with friends", string.Empty, string.Empty, string.Format("I got the achievement: {0}", this.achievement.name), null, null);
    }
}
