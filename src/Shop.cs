/*
 * A ScriptableObject singleton, loaded from a Resources asset, that holds the shop feature
 * switches and the list of ShopItems. BuyItem handles a purchase by payment type: gold, in-app
 * purchase, sharing, or rewarded video. On every success path it adds buyCount to the item, raises
 * the static onBuySuccess event, and then calls the caller's success delegate, in that order.
 * Failure paths call only the caller's error delegate.
 */
using System.Collections.Generic;
using UnityEngine;

public class Shop : ScriptableObject
{
    #region Enums

    private const string ShopPath = "Resources";
    private const string ShopAssetName = "Shop";
    private const string ShopAssetExtension = ".asset";

    #endregion

    #region Fields

    public delegate void BuyFailureDelegate();
    public delegate void BuySuccessDelegate(ShopItem item);

    /// <summary>
    /// The event is static, so subscribers such as ShopListener must remove themselves, or a
    /// destroyed listener stays referenced and keeps receiving purchases.
    /// </summary>
    public static event BuySuccessDelegate onBuySuccess; // Buy success event

    private static Shop instance;
    
    public bool useShop = false;

    public bool useAds = false;

    public bool useInApps = false;

    public bool useGold = false;
    
    public bool useSharing = false;

    public List<ShopItem> items = new List<ShopItem>();

    #endregion

    #region Properties

    /// <summary>
    /// Loads the asset named "Shop" from any Resources folder. If no asset exists, a blank instance
    /// is created with every switch false and no items, so ShopUI.Show then does nothing.
    /// </summary>
    public static Shop Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<Shop>(ShopAssetName);

                if (instance == null)
                {
                    instance = CreateInstance<Shop>();
                }
            }

            return instance;
        } 
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns the first item whose id matches. If none matches, it logs a warning and returns
    /// null.
    /// </summary>
    public ShopItem GetItemByID(string id)
    {
        var item = items.Find((x) => { return x.id == id; });

        if (item == null)
        {
            Debug.LogWarningFormat("[Shop] Shop item with the given id : [{0}] not found", id);
        }

        return item;
    }

    public void BuyItem(ShopItem item, BuySuccessDelegate success = null, BuyFailureDelegate error = null)
    {
        // An item that has reached maxCount fails at once, before any payment is attempted.
        if (item.HasMaxCount)
        {
            if (error != null)
            {
                error();
            }
            return;
        }

        switch (item.paymentType)
        {
            case ShopItemPaymentType.GOLD:
                {
                    // Example: with cost 50 and 120 gold, 50 gold is removed and the item count
                    // grows by buyCount. With only 40 gold, only error runs.
                    if (AchievementsManager.CurrentGold >= item.cost)
                    {
                        AchievementsManager.RemoveGold((int)item.cost);
                        item.AddCount();

                        if (onBuySuccess != null)
                        {
                            onBuySuccess(item);
                        }

                        if (success != null)
                        {
                            success(item);
                        }
                    }
                    else
                    {
                        if (error != null)
                        {
                            error();
                        }
                    }
                }
                break;
            case ShopItemPaymentType.INAPP:
                {
                    // Purchaser keeps these lambdas and calls one of them later from its store
                    // callbacks. If in-apps are off, or the store is not initialized, or the
                    // product is unavailable, neither lambda is ever called.
                    Purchaser.Instance.BuyProductID(item, 
                        () => //OnSuccess
                        {
                            item.AddCount();

                            if (onBuySuccess != null)
                            {
                                onBuySuccess(item);
                            }

                            if (success != null)
                            {
                                success(item);
                            }
                        }, 
                        () => //OnError
                        {
                            if (error != null)
                            {
                                error();
                            }
                        });
                }
                break;
            case ShopItemPaymentType.SHARING:
                {
                    // Both share callbacks close the dialog whether or not sharing worked. The
                    // count is added only for a Facebook result that is non-null, not cancelled
                    // and error-free, or for a Twitter result of true.
                    SharingUI.Instance.Show("Share to get this goods!", string.Empty, string.Empty, string.Empty, 
                        ((data) => 
                        {
                            if (data != null && !data.Cancelled && string.IsNullOrEmpty(data.Error))
                            {
                                item.AddCount();

                                if (onBuySuccess != null)
                                {
                                    onBuySuccess(item);
                                }

                                if (success != null)
                                {
                                    success(item);
                                }
                            }
                            SharingUI.Instance.Close();
                        }), 
                        ((s) =>
                        {
                            if (s)
                            {
                                item.AddCount();

                                if (onBuySuccess != null)
                                {
                                    onBuySuccess(item);
                                }

                                if (success != null)
                                {
                                    success(item);
                                }
                            }
                            SharingUI.Instance.Close();
                        }));
                }
                break;
            case ShopItemPaymentType.VIDEOADS:
                {
                    // Only a success callback is passed here, so the caller's error delegate is
                    // never called on the video path.
                    AdsManager.Instance.ShowRewardedVideo(() => //OnSuccess
                    {
                        item.AddCount();

                        if (onBuySuccess != null)
                        {
                            onBuySuccess(item);
                        }

                        if (success != null)
                        {
                            success(item);
                        }
                    });
                }
                break;
        }
    }

    #endregion
}
