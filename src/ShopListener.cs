/*
 * Grants the effects of a bought item while this component is enabled, by subscribing to
 * Shop.onBuySuccess. The handler is removed in both OnDisable and OnDestroy. Removing a handler
 * that is not subscribed does nothing.
 */
using UnityEngine;

public class ShopListener : MonoBehaviour
{
    protected virtual void OnEnable()
    {
        Shop.onBuySuccess += OnBuySuccess;
    }

    protected virtual void OnDisable()
    {
        Shop.onBuySuccess -= OnBuySuccess;
    }

    protected virtual void OnDestroy()
    {
        Shop.onBuySuccess -= OnBuySuccess;
    }

    protected virtual void OnBuySuccess(ShopItem item)
    {
        // The five gold ids add buyCount as gold. "RemoveADS" turns off all ads permanently. Any
        // other id is only logged.
        switch (item.id)
        {
            case "Gold1":
                AchievementsManager.AddGold(item.buyCount);
                break;
            case "Gold2":
                AchievementsManager.AddGold(item.buyCount);
                break;
            case "Gold3":
                AchievementsManager.AddGold(item.buyCount);
                break;
            case "Gold4":
                AchievementsManager.AddGold(item.buyCount);
                break;
            case "Gold5":
                AchievementsManager.AddGold(item.buyCount);
                break;
            case "RemoveADS":
                AdsManager.Instance.DisableAds(AdsManager.AdType.ALL, AdsManager.PeriodType.Forever);
                break;
        }

        print(string.Format("[ShopListener] Was bought {0} {1}. Current count of {1} - {2} / {3}", item.buyCount, item.name, item.CurrentCount, item.maxCount));
    }
}
