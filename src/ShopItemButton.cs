/*
 * Fills one shop row from a ShopItem. It sets the icon and localized name, hides the buy button
 * once the item is maxed, and sets the payment badge and cost text by payment type. Clicking
 * passes the stored item to ShopUI.BuyItem.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemButton : MonoBehaviour
{
    private ShopItem item;
    public Image icon;
    public Text itemName;
    public Text costText;
    public Image payTypeImage;
    public Button buyButton;
    public Text buyText;

    public Sprite gold;
    public Sprite ads;
    public Sprite inapp;
    public Sprite share;

    public void Setup(ShopItem item)
    {
        this.item = item;
        icon.sprite = item.icon;
        itemName.text = XLocalization.Get(item.name);

        buyButton.gameObject.SetActive(!item.HasMaxCount);

        // Gold and in-app rows show the numeric cost. Sharing and video rows show a localized
        // action word instead. A NONE type leaves the previous sprite and text unchanged.
        switch (item.paymentType)
        {
            case ShopItemPaymentType.GOLD:
                payTypeImage.sprite = gold;
                costText.text = item.cost.ToString();
                break;
            case ShopItemPaymentType.INAPP:
                payTypeImage.sprite = inapp;
                costText.text = item.cost.ToString();
                break;
            case ShopItemPaymentType.SHARING:
                payTypeImage.sprite = share;
                costText.text = XLocalization.Get("Share");
                break;
            case ShopItemPaymentType.VIDEOADS:
                payTypeImage.sprite = ads;
                costText.text = XLocalization.Get("Watch ADS");
                break;
        }
    }

    public void BuyItem()
    {
        ShopUI.Instance.BuyItem(item);
    }
}
