/*
 * Describes one purchasable item, serialized as plain data. Its owned count is not a field: it
 * lives in PlayerPrefs under "ShopItemCount_" plus the id, so it persists between runs and items
 * with the same id share one count. AddCount and RemoveCount clamp to the range 0..maxCount only
 * when maxCount is positive. A maxCount of 0 means there is no limit, and with it RemoveCount can
 * push the count below zero.
 */
using UnityEngine;
using UnityEngine.Purchasing;

[System.Serializable]
public class ShopItem
{
    public string id;

    public string name;

    public string description;

    public float cost;

    public ShopItemPaymentType paymentType;

    public InAppIDs inappIDs;

    public Sprite icon;

    public int maxCount;

    public int buyCount;

    public int CurrentCount
    {
        get { return PlayerPrefs.GetInt("ShopItemCount_" + id, 0);  }
        private set { PlayerPrefs.SetInt("ShopItemCount_" + id, value); }
    }

    public void AddCount()
    {
        CurrentCount += buyCount;

        // Clamp by max count
        if (maxCount > 0)
        {
            CurrentCount = Mathf.Clamp(CurrentCount, 0, maxCount);
        }
    }

    public void RemoveCount(int count)
    {
        CurrentCount -= count;

        // Clamp by max count
        if (maxCount > 0)
        {
            CurrentCount = Mathf.Clamp(CurrentCount, 0, maxCount);
        }
    }

    public bool HasMaxCount
    {
        get
        {
            // Example: with maxCount 3, a count of 3 or more is maxed. With maxCount 0, the item
            // is never maxed.
            return maxCount > 0 && !(CurrentCount < maxCount);
        }
    }


}

[System.Serializable]
public class InAppIDs
{
    public string IOSItemID;
    public string IOSItemAppleID;

    public string IOSItemID_PRO;
    public string IOSItemAppleID_PRO;

    public string MacOSItemID;
    public string MacOSItemAppleID;

    public string MacOSItemID_PRO;
    public string MacOSItemAppleID_PRO;

    public ProductType type;

    public string ID
    {
        get { return string.Empty; }
    }

    public string AppleID
    {
        get { return string.Empty; }
    }
}
