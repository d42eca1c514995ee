/// <summary>
/// Payment kinds for a shop item; NONE is the first value, 0, and so the default of a field of this
/// type.
/// </summary>
public enum ShopItemPaymentType
{
    NONE,
    GOLD,
    INAPP,
    SHARING,
    VIDEOADS
}
